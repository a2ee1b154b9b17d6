/*
 * Static values that outlive scene loads and carry state between menus, editor and game;
 * NonSerialized keeps them out of the inspector. stages is 4 and levels has four entries, one
 * count per stage.
 */
using System;
using UnityEngine;

[Serializable]
public class Levels : MonoBehaviour {
	//all stages
	[NonSerialized]
   public static int stages = 4;
	//levels for each stage
	[NonSerialized]
   public static int[] levels = new int[] {5,10,10,10};
	//the current
	[NonSerialized]
   public static int currentStage = 1;
	[NonSerialized]
   public static int currentLevel = 1;
	/// <summary>
	/// LevelList sets this to a file name and MatchMenu to a level URL; LevelLoad reads it when
	/// loading.
	/// </summary>
	[NonSerialized]
   public static string currentLevelName = String.Empty;
	[NonSerialized]
   public static string oldCurrentLevelName = String.Empty;

   [NonSerialized]
	public static bool isUserLevel = false;
   [NonSerialized]
	public static bool inEditor = false;

   /// <summary>
   /// LevelLoad sets ready to false while its loading coroutine runs and to true once the level is
   /// in.
   /// </summary>
   [NonSerialized]
   public static bool ready = false;

   [NonSerialized]
   public static string backScene = "menuLevel";

   //web level
   [NonSerialized]
   public static bool fromTheWeb = false;
   [NonSerialized]
   public static int onlineId;
   [NonSerialized]
   public static int liked;
   [NonSerialized]
   public static int gameid;
   /// <summary>
   /// PlayLevel sets match; when matchWon is set, MatchMenu clears both flags and returns to Menu.
   /// </summary>
   [NonSerialized]
   public static bool match = false;
   [NonSerialized]
   public static float opponentTime;
   [NonSerialized]
   public static float bestTime;
   [NonSerialized]
   public static bool matchWon = false;

   public virtual void Main() {}
}
