using System.Collections;
using UnityEngine;

/// <summary>
/// A message with an OK button, drawn by the Dialog component of the Global object. ShowDialog is a
/// coroutine that ends when OK is pressed.
/// </summary>
[System.Serializable]
public class Dialog : MonoBehaviour {
	//name of the message shown, null when none, and the scene that shows it
	private static string current;
	private static string scene;

	public static IEnumerator ShowDialog(string name) {
		current = name;
		scene = Application.loadedLevelName;
		while(current != null) yield return null;
	}

	public virtual void OnGUI() {
		//a dialog asked for by a scene that has been left is dropped
		if(scene != Application.loadedLevelName) current = null;
		if(current == null) return;
		GUI.depth = -1;
		MyUtils.Resize();
		GUI.DrawTexture(new Rect(-100, 0, MyUtils.w + 200, MyUtils.h), Global.global.pauseOpacity);
		GUI.Label(new Rect(200, 191.6f, 400, 38), Language.localizedGlobalText(current), Global.global.gtScoreStyle);
		if(GUI.Button(new Rect(351, 261.6f, 98, 60), "OK", Global.global.whiteScoreStyle)) {
			SoundMan.Play(Global.global.menuClick);
			current = null;
		}
	}
}
