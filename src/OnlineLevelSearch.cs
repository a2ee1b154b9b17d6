/*
 * Lets the player choose how the online level list is filtered, then passes that choice to
 * OnlineLevelMenu through its static fields and loads that scene. Every choice sets all four
 * filter fields and resets currentLevel to 0, so an earlier filter or carousel position never
 * carries over. Free text goes in search with an empty order, the preset orderings leave search
 * and crit empty, and favorites and my combine newest with a crit value.
 */
using UnityEngine;

[System.Serializable]
public class OnlineLevelSearch : MonoBehaviour {
	public Texture background;
	public Texture bgBorder;
	public GUIStyle style;
	public string search = string.Empty;
	public GUISkin skin;
	
	private Global global;
	
	/// <summary>
	/// Update and OnGUI rely on this cached reference for the click sound and button textures.
	/// </summary>
	public void Start () { 
		global = Global.global;
	}
	
	public void Update () {	
		if(Input.GetKeyDown("escape")) {
			SoundMan.Play(global.menuClick);
			Back();
		}
	}
	
	public void OnGUI () {
		
		MyUtils.Resize();
		
		GUI.skin = skin;
		
		GUI.DrawTexture(new Rect(-100, 0, MyUtils.w + 200, MyUtils.h), background);		
			
		if(MultitouchButtonUp(new Rect(362, 372, 76, 68), global.backButton,
			global.backButtonPressed)) {
			Back();
		}
		
		// TextField returns the edited text each frame; storing it in search keeps the typing
		// between OnGUI calls.
		search = GUI.TextField(new Rect(100, 110, 295, 35), search);
		// A text search sends no ordering, so the list comes back in whatever order the server
		// chooses.
		if(Button(new Rect(405, 110, 295, 35), Language.localizedText("search"), style)) {
			OnlineLevelMenu.order = string.Empty;
			OnlineLevelMenu.search = search;
			OnlineLevelMenu.crit = string.Empty;
			OnlineLevelMenu.limit = 100;
			OnlineLevelMenu.currentLevel = 0;
			Application.LoadLevel("onlineLevelMenu");
		}
		
		if(Button(new Rect(100, 150, 295, 65), Language.localizedText("newest"), style)) { // newest
			OnlineLevelMenu.order = "newest";
			OnlineLevelMenu.search = string.Empty;
			OnlineLevelMenu.crit = string.Empty;
			OnlineLevelMenu.limit = 100;
			OnlineLevelMenu.currentLevel = 0;
			Application.LoadLevel("onlineLevelMenu");
		}
		
		if(Button(new Rect(405, 150, 295, 65), Language.localizedText("mostpopular"), style)) { // most popular   
			OnlineLevelMenu.order = "mostpopular";
			OnlineLevelMenu.search = string.Empty;
			OnlineLevelMenu.crit = string.Empty;
			OnlineLevelMenu.limit = 100;
			OnlineLevelMenu.currentLevel = 0;
			Application.LoadLevel("onlineLevelMenu");
		}

		if(Button(new Rect(100, 220, 295, 65), Language.localizedText("highrating"), style)) { // high rating
			OnlineLevelMenu.order = "highrating";
			OnlineLevelMenu.search = string.Empty;
			OnlineLevelMenu.crit = string.Empty;
			OnlineLevelMenu.limit = 100;
			OnlineLevelMenu.currentLevel = 0;
			Application.LoadLevel("onlineLevelMenu");
		}
		
		if(Button(new Rect(405, 220, 295, 65), Language.localizedText("mostpopularever"), style)) { // most popular ever
			OnlineLevelMenu.order = "mostpopularever";
			OnlineLevelMenu.search = string.Empty;
			OnlineLevelMenu.crit = string.Empty;
			OnlineLevelMenu.limit = 100;
			OnlineLevelMenu.currentLevel = 0;
			Application.LoadLevel("onlineLevelMenu");
		}

		// Favorites and my levels both use the newest ordering and differ only in crit.
		if(Button(new Rect(100, 290, 295, 65), Language.localizedText("favorites"), style)) { // newest favorites
			OnlineLevelMenu.order = "newest";
			OnlineLevelMenu.search = string.Empty;
			OnlineLevelMenu.crit = "favorites";
			OnlineLevelMenu.limit = 100;
			OnlineLevelMenu.currentLevel = 0;
			Application.LoadLevel("onlineLevelMenu");
		}
		
		if(Button(new Rect(405, 290, 295, 65), Language.localizedText("my"), style)) { // mylevels   
			OnlineLevelMenu.order = "newest";
			OnlineLevelMenu.search = string.Empty;
			OnlineLevelMenu.crit = "my";
			OnlineLevelMenu.limit = 100;
			OnlineLevelMenu.currentLevel = 0;
			Application.LoadLevel("onlineLevelMenu");
		}
	}

	public virtual void Back()
	{
		Application.LoadLevel("menuOnline");
	}
	
	/// <summary>
	/// Draws with the button style of the skin set in OnGUI and plays the click sound on a press.
	/// </summary>
	private bool Button(Rect rect, string text, GUIStyle style)
	{
		if(GUI.Button(rect, text))
		{
			SoundMan.Play(global.menuClick);
			return true;
		}
		else return false;
	}

	private bool MultitouchButtonUp(Rect rect, Texture texture, Texture texturePressed)
	{
		if(MyUtils.MultitouchButtonUp(rect, texture, texturePressed)) {
			SoundMan.Play(global.menuClick);
			return true;
		}
		else return false;
	}
	
	public void Main(){}
}
