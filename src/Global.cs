using System;
using UnityEngine;

/// <summary>
/// The component of the kept object tagged "Global": the options, the shared textures and styles of
/// the menus, and the loading label.
/// </summary>
[Serializable]
public class Global : MonoBehaviour {
   [NonSerialized]
   public static Global global;
   //the game's web server
   [NonSerialized]
   public static string serverUrl = "http://localhost:8090/";

   [NonSerialized]
   public bool loading = false;
   public AudioClip menuClick;

   //options
   [NonSerialized]
   public bool audioOn = true;
   [NonSerialized]
   public string language = "en";
   public string[] langs = new string[] {"en", "it"};

   //shared textures and styles
   public Texture backButton, backButtonPressed, continueButton, continueButtonPressed, searchButton, searchButtonPressed;
   public Texture leftArrowMenu, leftArrowMenuPressed, rightArrowMenu, rightArrowMenuPressed, pauseOpacity;
   public Material whiteMat;
   public GUIStyle gtScoreStyle, whiteScoreStyle, whiteScoreStyleLeft, whiteScoreStyleRight;

   public virtual void Awake() {
      global = this;
      DontDestroyOnLoad(gameObject);
      //saved options
      audioOn = PlayerPrefs.GetInt("audioOn", 1) == 1;
      language = PlayerPrefs.GetString("language", langs[0]);
      ApplyVolume();
   }

   public virtual void ApplyVolume() {
      AudioListener.volume = audioOn ? 1 : 0;
   }

   public virtual void SaveOptions() {
      PlayerPrefs.SetInt("audioOn", audioOn ? 1 : 0);
      PlayerPrefs.SetString("language", language);
      PlayerPrefs.Save();
   }

   public virtual void OnGUI() {
      if ( loading ) {
         GUI.depth = -1;
         MyUtils.Resize();
         GUI.Label( new Rect(325, 230, 150, 38), Language.localizedGlobalText("loading"), gtScoreStyle );
      }
   }
}
