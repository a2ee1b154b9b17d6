/*
 * Shows the custom levels hub, with buttons for the online level browser, the level editor and the
 * Google Play Games turn-based inbox. Start records this scene in Levels.backScene and finds the
 * Global component that supplies the click sound and back button textures. Escape or the back
 * button loads the "Menu" scene.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

[System.Serializable]
public class MenuOnline : MonoBehaviour
{

// Create a background stretching across entire screen
public Texture background;
//en kare çerçeveyi ekliyorum
public Texture bgBorder;

public GUIStyle style;

//online buton için gerekli özellikler
public Texture onlineButton;
public Texture onlineButtonPressed;
public Texture editorButton;
public Texture editorButtonPressed;
public Texture matchButton;
public Texture matchButtonPressed;

private Global global;

public virtual void  Start (){
	Levels.backScene = "menuOnline";
	global = ((Global)(GameObject.FindGameObjectsWithTag("Global")[0].GetComponent(typeof(Global))));
}

public virtual void  Update (){
	if(Input.GetKeyDown("escape")) {
		SoundMan.Play(global.menuClick);
		Back();
	}
}

public virtual void  OnGUI (){
	MyUtils.Resize();
	GUI.DrawTexture(new Rect(- 100, 0, MyUtils.w + 200, MyUtils.h), background);
			
	if(MultitouchButtonUp (new Rect(362, 372, 76, 68), global.backButton, global.backButtonPressed)) Back();
	
	GUI.Label(new Rect(325, 57, 150, 38), Language.localizedGlobalText("customlevels"), global.gtScoreStyle);
	
	if(MultitouchButtonUp (new Rect(290, 140, 220, 220), onlineButton, onlineButtonPressed)) {
		// Resets the browser's shared query before loading it: highest-rated order, no search or
		// criterion, up to 100 results, starting from index 0.
		OnlineLevelMenu.order = "highrating";
		OnlineLevelMenu.search = "";
		OnlineLevelMenu.crit = "";
		OnlineLevelMenu.limit = 100;
		OnlineLevelMenu.currentLevel = 0;
		Application.LoadLevel("onlineLevelMenu");
	}
	if(MultitouchButtonUp (new Rect(100, 160, 180, 180), editorButton, editorButtonPressed)) {
		Application.LoadLevel("levelEditor");
	}
	if(MultitouchButtonUp (new Rect(520, 160, 180, 180), matchButton, matchButtonPressed)) {
		// Opens the turn-based inbox with MyGPG.OnMatchStarted as the callback for the match the
		// player accepts.
		PlayGamesPlatform.Instance.TurnBased.AcceptFromInbox(MyGPG.OnMatchStarted);
	}
	
	// Drawn last so the border frame sits over the buttons.
	GUI.DrawTexture(new Rect(- 100, 0, MyUtils.w + 200, MyUtils.h), bgBorder);
}

public virtual void  Back (){
	Application.LoadLevel("Menu");
}

bool Button( Rect rect,  string text,  GUIStyle style ){
	if(GUI.Button(rect, text, style)) {
		SoundMan.Play(global.menuClick);
		return true;
	}
	return false;
}

bool MultitouchButtonUp (Rect rect, Texture texture, Texture texturePressed){

	if(MyUtils.MultitouchButtonUp(rect, texture, texturePressed)) {
		SoundMan.Play(global.menuClick);
		return true;
	}
	return false;
}

}
