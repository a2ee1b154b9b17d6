/*
 * Shows a help screen with a background, a localized title and body text, and a back button. The
 * back button and the Escape key both play the menu click and load the "Menu" scene. Start must
 * run before Update or OnGUI, because both read the Global component it looks up.
 */
using UnityEngine;

[System.Serializable]
public class MenuHelp : MonoBehaviour
{

public Texture background;

public GUIStyle style;

private Global global;

public virtual void  Start (){
	// Takes the first object tagged Global, so the scene must contain at least one.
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

	GUI.Label(new Rect(50, 150, 700, 250), Language.localizedText("text"), style);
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
