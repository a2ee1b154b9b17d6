/*
 * Main menu: fades the GUI in over dissolveTime, then offers five image buttons that load the
 * play, online, options and credits scenes or open an exit confirmation. Start counts launches in
 * PlayerPrefs to show a rate-us panel. Escape and the exit button both open the confirmation, and
 * Escape again closes it. While the confirmation is open the other buttons are drawn but do not
 * respond.
 */
using System;
using UnityEngine;

[Serializable]
public class Menu : MonoBehaviour {
   //texture and style
   public Texture background;
	public GUIStyle style;
   public Global global;
   public float dissolveTime = 0.3f;

   //texture
   public Texture playButton, optionButton, helpButton, creditsButton, exitButton;
   public Texture playButtonPressed, optionButtonPressed, helpButtonPressed, creditsButtonPressed, exitButtonPressed;
   public Texture menuExitBG, menuExitYes, menuExitNo, menuExitYesPressed, menuExitNoPressed;
   public GameObject rateUsGUI;
   private bool inExit = false;
	public virtual void Start () {
      //global
      global = (Global)GameObject.FindGameObjectsWithTag("Global")[0].GetComponent(typeof(Global));

      //alpha
      var c = GUI.color;
      // Starts fully transparent; OnGUI then sets the alpha every frame as the fade goes on.
      c.a = 0;
      GUI.color = c;

      //rate show alert first time
      if ( PlayerPrefs.GetInt( "noMoreRateUs", 0 ) == 0 ) {
         Debug.Log("Inizio");
         // The launch count persists in PlayerPrefs; e.g. the 3rd, 6th and 9th launch give n % 3
         // == 0 and show the panel. Counting stops once noMoreRateUs is non-zero.
         var n = PlayerPrefs.GetInt( "numberOfAccess", 0 );
         n++;
         Debug.Log("n="+n);
         if ( n % 3 == 0 ) rateUsGUI.active = true;
         PlayerPrefs.SetInt( "numberOfAccess", n );
      }
   }
	public virtual void Update() {
		//escape
		if ( Input.GetKeyDown("escape") )
			 if ( !inExit ) {
              SoundMan.Play( global.menuClick );
				  Exit();
          }
			 else {
              SoundMan.Play( global.menuClick );
				  inExit = false;
			 }
	}
   public virtual void OnGUI() {
      //resize
      MyUtils.Resize();

      //alpha
      if ( Time.timeSinceLevelLoad < dissolveTime ) {
         var cc = GUI.color;
         // Alpha rises linearly; e.g. at 0.15 s with dissolveTime 0.3 it is 0.15 / 0.3 = 0.5.
         cc.a = Time.timeSinceLevelLoad / dissolveTime;
         GUI.color = cc;
      }
      else {
         var c = GUI.color;
         c.a = 1;
         GUI.color = c;
      }
       //backgroundMenu
       GUI.DrawTexture( new Rect(-100, 0, MyUtils.w + 200, MyUtils.h), background );

       //play
       if ( Button( new Rect( 276, 148,248, 248 ), playButton, playButtonPressed, style, !inExit ) ) {
          Application.LoadLevel("menuLevel");
       }

       //help
       if ( Button( new Rect( 477, 250,160,160 ), helpButton, helpButtonPressed, style, !inExit ) ) {
          Application.LoadLevel("menuOnline");
       }
       //options
       if ( Button( new Rect( 163, 250,160,160 ), optionButton, optionButtonPressed, style, !inExit ) ) {
          Application.LoadLevel("options");
       }
       //credits
       if ( Button( new Rect( 76, 210,124,124 ), creditsButton, creditsButtonPressed, style, !inExit ) ) {
          Application.LoadLevel("credits");
       }
       //exit
       if ( Button( new Rect( 600, 210,124,124 ), exitButton, exitButtonPressed, style, !inExit ) ) {
          Exit();
       }

       //menuExit
       if ( inExit ) {
          GUI.DrawTexture( new Rect(-100, 0, MyUtils.w + 200, MyUtils.h), Global.global.pauseOpacity );
          GUI.DrawTexture( new Rect(200, 191.6f, 400, 116.8f), menuExitBG );
          GUI.Label( new Rect( (MyUtils.w/2) - 125, 215.6f, 250, 38 ), Language.localizedGlobalText("suretoexit"), Global.global.gtScoreStyle );
          // These dialog buttons pass true, so they respond even while inExit is set.
          if ( Button( new Rect((MyUtils.w/2) - 83 - (98/2), 261.6f, 98, 90), menuExitNo, menuExitNoPressed, style, true ) )
             inExit = false;
          if ( Button( new Rect((MyUtils.w/2) + 83 - (98/2), 261.6f, 98, 90), menuExitYes, menuExitYesPressed, style, true ) )
             Application.Quit();
       }
   }

	public virtual void Exit() {
		inExit = true;
	}
   private bool Button( Rect rect, Texture texture, Texture texturePressed, GUIStyle style, bool enabled ) {
      // During the fade, or when disabled, the button is only drawn as its texture and never
      // reports a press.
      if ( enabled && Time.timeSinceLevelLoad >= dissolveTime ) {
         if ( MyUtils.MultitouchButtonUp(rect, texture, texturePressed) ) {
             SoundMan.Play( global.menuClick );
             return true;
          }
          else return false;
      }
      else {
         GUI.DrawTexture( rect, texture );
         return false;
      }
   }

	public virtual void Main() {}
}
