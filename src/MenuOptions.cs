/*
 * Shows the options screen, with an audio on/off toggle, a language switch and a Google Play Games
 * login or logout button. Each setting applies at once through the shared Global object, and the
 * audio and language changes are saved with SaveOptions.
 */
using UnityEngine;

[System.Serializable]
public class MenuOptions : MonoBehaviour
{

public Texture background;

public GUIStyle style;

private Global global;

public virtual void  Start (){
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
	
	GUI.Label(new Rect(325, 57, 150, 38), Language.localizedText("title"), global.gtScoreStyle);
	
	if(MultitouchButtonUp (new Rect(362, 372, 76, 68), global.backButton, global.backButtonPressed)) Back();

	GUI.Label(new Rect(175, 150, 150, 38), Language.localizedGlobalText("audio"), global.whiteScoreStyleLeft);
	
	var audioStr = "";
	if(global.audioOn) audioStr = "ON"; else audioStr = "OFF";
	if(Button (new Rect(475, 150, 150, 38), audioStr, global.whiteScoreStyleRight)) {
		global.audioOn = !global.audioOn;
		global.ApplyVolume();
		global.SaveOptions();
	}
	
	GUI.Label(new Rect(175, 225, 150, 38), Language.localizedText("lang"), global.whiteScoreStyleLeft);
	
	if(Button (new Rect(475, 225, 150, 38), Language.languageName(), global.whiteScoreStyleRight)) {
		// Steps to the next entry of langs and wraps around; with three languages, for example,
		// index 2 goes to 0. If the current language is not in langs, nothing changes and nothing
		// is saved.
		for(var i = 0;i < global.langs.Length;i++) if(global.langs[i] == global.language) {
			i++;
			if(i >= global.langs.Length) i = 0;
			global.language = global.langs[i];
			global.SaveOptions();
			break;
		}
	}

	var loginLogoutStr = "";
	if(Social.localUser.authenticated) loginLogoutStr = "LOGOUT"; else  loginLogoutStr = "LOGIN";
	
	if(Button (new Rect(325, 300, 150, 38), loginLogoutStr, global.whiteScoreStyle)) {
		// The label and the action both read the authentication state, so a tap calls whichever of
		// Login or Logout the button showed. The call goes to the MyGPG component on the Global
		// object.
		if(Social.localUser.authenticated) ((MyGPG)global.GetComponent(typeof(MyGPG))).Logout(); else ((MyGPG)global.GetComponent(typeof(MyGPG))).Login();
	}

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
