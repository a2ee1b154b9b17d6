/*
 * Runs the level select screen, which shows one page of hexagon level buttons per stage and
 * changes page by swipe or, on PC, by arrow buttons. Update turns a horizontal touch drag into the
 * pixel offset field. It then animates a slide and changes Levels.currentStage once the page has
 * moved a full screen width. OnGUI draws the neighbouring pages and the current page shifted by
 * that offset. The stage field is rewritten for each page drawn and is read by LevelButton.
 */
using UnityEngine;

[System.Serializable]
public class MenuLevel : MonoBehaviour
{

// Create a background stretching across entire screen
public Texture background;
//en kare çerçeveyi ekliyorum
public Texture bgBorder;

public GUIStyle style;

public Texture hexagon;
public Texture hexagonPressed;
public Texture @lock;
//Necessary to fix menu positioning
public int offset;
//Necessary to set level number for sides
public bool slideLeft;
public bool slideRight;
public float slideStart;
/// <summary>
/// Slide speed in pixels per second. At 60 frames per second that is about 66 pixels a frame, so an
/// 800-wide slide takes about a dozen frames.
/// </summary>
private float slideSpeed = 4000f;
public int stage = Levels.currentStage;
//For level swiping
public Vector2 touchStartPosition;
/// <summary>
/// A drag must reach this many pixels to change stage, and an offset at or beyond it blocks taps.
/// </summary>
private float swipeMin = 100f;
//online butonu icin
public Texture onlineButton;
public Texture onlineButtonPressed;
public Texture editorButton;
public Texture editorButtonPressed;
private Global global;

public virtual void  Start (){
	Levels.isUserLevel = false;
	Levels.backScene = "menuLevel";
	global = ((Global)(GameObject.FindGameObjectsWithTag("Global")[0].GetComponent(typeof(Global))));
}

public virtual void  Update (){
	if(Input.GetKeyDown("escape")) {
		SoundMan.Play(global.menuClick);
		Back();
	}
	//Touch swiping
	if(Input.touchCount == 1) {
				
		float delta = Input.touches[0].position.x - touchStartPosition.x;
					
		if(Input.touches[0].phase == TouchPhase.Began) {
			touchStartPosition = Input.touches[0].position;
		}
						
		if(Input.touches[0].phase == TouchPhase.Moved) {
			// At the first or last stage, a drag toward the missing neighbour is held at 100
			// pixels, so the page only nudges.
			if((Levels.currentStage <= 1 && delta > swipeMin) || (Levels.currentStage >= Levels.stages && delta < -swipeMin)){
				offset = (int)(swipeMin * Mathf.Sign(delta));
			}else{
				offset = (int)(Input.touches[0].position.x - touchStartPosition.x);
			}
		}
						
		if(Input.touches[0].phase == TouchPhase.Ended) {
			// A release with a delta of 100 or more goes back a stage, and -100 or less goes
			// forward; anything shorter snaps the page back.
			if(delta >= swipeMin && Levels.currentStage > 1) {
				slideLeft = true;
				slideStart = Time.time;
			}
			else if(delta <= -swipeMin && Levels.currentStage < Levels.stages) {
				slideRight = true;
				slideStart = Time.time;
			}
			else {offset = 0;}
		}
	}
			
	if(slideRight) {
		// Moves the page until the next step would reach one screen width. Then it resets offset
		// and advances the stage, so the new current page takes the neighbour's place.
		if(offset - Time.deltaTime * slideSpeed > -MyUtils.w) {
			offset = (int)(offset - Time.deltaTime * slideSpeed);
		}
		else {
			offset = 0;
			slideRight = false;
			Levels.currentStage++;
		}
	}
			
	if(slideLeft) {
		if(offset + Time.deltaTime * slideSpeed < MyUtils.w) {
			offset = (int)(offset + Time.deltaTime * slideSpeed);
		}
		else {
			offset = 0;
			slideLeft = false;
			Levels.currentStage--;
		}
	}
}

public virtual void  OnGUI (){
	MyUtils.Resize();

	GUI.DrawTexture(new Rect(- 100, 0, MyUtils.w + 200, MyUtils.h), background);
			
	if(MultitouchButtonUp (new Rect(362, 372, 76, 68), global.backButton, global.backButtonPressed)) Back();

	// Pass 0 draws the next stage one width to the right, pass 1 draws the previous stage one
	// width to the left, and pass 2 draws the current stage. During passes 0 and 1 the offset is
	// far beyond swipeMin, so only current-page buttons can fire.
	for(int i = 0;i < 3;i++){
		
		stage = Levels.currentStage;
		
		if(i == 0) {
			offset = (int)(offset + MyUtils.w);
			stage++;
		}
		if(i == 1) {
			offset = (int)(offset - MyUtils.w);
			stage--;
		}
		
		GUI.Label(new Rect(325 + offset, 57, 150, 38), Language.localizedGlobalText("stageName"+stage), global.gtScoreStyle);
		
		// Stage 1 has five levels and stages 2 to 4 have ten. Any other number, such as 0 before
		// the first stage, draws only its label.
		switch(stage)	
		{	
		case 1:
			LevelButton(new Rect( 215, 190, 90, 80), 1);
			LevelButton(new Rect( 285, 230, 90, 80), 2);
			LevelButton(new Rect( 355, 190, 90, 80), 3);
			LevelButton(new Rect( 425, 230, 90, 80), 4);
			LevelButton(new Rect( 495, 190, 90, 80), 5);
			break;
		case 2:
		case 3:
		case 4:
			LevelButton(new Rect( 215, 150, 90, 80), 1);
			LevelButton(new Rect( 285, 190, 90, 80), 2);
			LevelButton(new Rect( 355, 150, 90, 80), 3);
			LevelButton(new Rect( 425, 190, 90, 80), 4);
			LevelButton(new Rect( 495, 150, 90, 80), 5);
			LevelButton(new Rect( 215, 230, 90, 80), 6);
			LevelButton(new Rect( 285, 270, 90, 80), 7);
			LevelButton(new Rect( 355, 230, 90, 80), 8);
			LevelButton(new Rect( 425, 270, 90, 80), 9);
			LevelButton(new Rect( 495, 230, 90, 80), 10);		
			break;
		}
		if(i == 0) offset = (int)(offset - MyUtils.w);
		if(i == 1) offset = (int)(offset + MyUtils.w);
	}

	GUI.DrawTexture(new Rect(- 100, 0, MyUtils.w + 200, MyUtils.h), bgBorder);
	
	if(MyUtils.OnPc()) {
		if(Levels.currentStage > 1 && MultitouchButtonUp (new Rect(60, 210, 80, 80), global.leftArrowMenu, global.leftArrowMenuPressed)) {
			slideLeft = true;
			slideStart = Time.time;
		}
		if(Levels.currentStage < Levels.stages && MultitouchButtonUp (new Rect(660, 210, 80, 80), global.rightArrowMenu, global.rightArrowMenuPressed)) {
			slideRight = true;
			slideStart = Time.time;
		}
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

	// Ignores releases while the page is dragged or sliding by swipeMin or more.
	if(MyUtils.MultitouchButtonUp(rect, texture, texturePressed) && Mathf.Abs (offset) < swipeMin) {
		SoundMan.Play(global.menuClick);
		return true;
	}
	return false;
}

//Create button which will restart to curLevel
void LevelButton(Rect rect, int n)
{	
	// Builds the PlayerPrefs key; for example, stage 2 level 7 gives "2x7".
	string name = stage + "x" + n;
	rect.x += offset;
	
	MyUtils.MultitouchButtonUp(rect, hexagon, hexagonPressed);

	
	// Level 1x1 is always open; every other level needs the stored value "Unlocked".
	if(PlayerPrefs.GetString(name, "") == "Unlocked" || (stage == 1 && n == 1))
	{
		if( Button(rect, n.ToString(), style) && Mathf.Abs (offset) < swipeMin )
		{
			Levels.currentLevel = n;
			Levels.currentLevelName = name;
			Levels.fromTheWeb = false;
			Application.LoadLevel("Level");
		}
	}
	else
	{
		GUI.DrawTexture(rect, @lock, ScaleMode.ScaleToFit);
	}
}

}
