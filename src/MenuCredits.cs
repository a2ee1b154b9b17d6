/*
 * Credits screen: shows a localized title and text, and a text button that opens the studio's web
 * address in the browser. The back button and the Escape key both load the Menu scene, and each
 * plays the click sound first.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuCredits : MonoBehaviour {
	//graphics
	public Texture background;
	public GUIStyle style;

   /// <summary>
   /// Found by tag in Start; the click sound and the title style come from it.
   /// </summary>
   private Global global;
   public virtual void Start() {
      global = (Global)GameObject.FindGameObjectsWithTag("Global")[0].GetComponent(typeof(Global));
   }
   public virtual void Update() {
      //escape
      if ( Input.GetKeyDown("escape") ) {
         SoundMan.Play( global.menuClick );
         Back();
      }
   }
   public virtual void OnGUI() {
      //resize
      MyUtils.Resize();

      //background
      GUI.DrawTexture( new Rect(-100, 0, MyUtils.w + 200, MyUtils.h), background );

      //top
      GUI.Label( new Rect(325, 57, 150, 38), Language.localizedText("title"), global.gtScoreStyle );

      //back
      if ( MultitouchButtonUp( new Rect(362, 372, 76, 68), global.backButton, global.backButtonPressed ) )
         Back();

      GUI.Label( new Rect(50, 120, 700, 200), Language.localizedText("text"), style );
      // The button's text is the address it opens through Application.OpenURL, and it plays the
      // click sound when pressed.
      if ( Button( new Rect(50, 320, 700, 50), "www.studio.example", style ) )
         Application.OpenURL("http://www.studio.example");
   }

   //back
   public virtual void Back() {
      // Always returns to the main menu scene, whether reached by Escape or by the back button.
      Application.LoadLevel("Menu");
   }

   //usual button
   private bool Button( Rect rect, string text, GUIStyle style ) {
      if ( GUI.Button( rect, text, style ) ) {
         SoundMan.Play( global.menuClick );
         return true;
      }
      else return false;
   }
   private bool MultitouchButtonUp( Rect rect, Texture texture, Texture texturePressed ) {
      if ( MyUtils.MultitouchButtonUp(rect, texture, texturePressed) ) {
         SoundMan.Play( global.menuClick );
         return true;
      }
      else return false;
   }

   public virtual void Main() {}
}
