/*
 * Fetches a list of user-made levels from the server, filtered by the static order, search and
 * crit fields, and shows them as a horizontally swipeable carousel with one level card per screen
 * width. Start checks the connection and login, posts the filters, and turns each level element of
 * the XML reply into an OnlineLevel in levels; any failure goes to errMan, which shows a dialog
 * and leaves the scene. Update turns drags and slide flags into offset, and OnGUI reads offset and
 * currentLevel to draw the current card and its two neighbours. Choosing a card copies its data
 * into Levels static fields and loads the play scene.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using UnityScript.Lang;

[System.Serializable]
public class OnlineLevelMenu : MonoBehaviour {
	public Texture background;
	public Texture bgBorder;
	public GUIStyle style;
	public GUIStyle descStyle;
	public Texture hexagon;
	public Texture hexagonPressed;
	
	public Texture @lock;
	
	/// <summary>
	/// Horizontal pixel shift applied to every card: nonzero while dragging or sliding, 0 at rest.
	/// </summary>
	public int offset;
	public bool slideLeft;
	public bool slideRight;
	public float slideStart;
	/// <summary>
	/// Pixels per second during a slide; with a screen width of 800, a slide takes about 0.2 s.
	/// </summary>
	private float slideSpeed = 4000.0f;
	public int stage;
	public Vector2 touchStartPosition;
	/// <summary>
	/// Minimum drag in pixels that counts as a swipe; also the limit for dragging past either end
	/// of the list, and the offset above which taps are ignored.
	/// </summary>
	private float swipeMin = 100.0f;
	
	private Array levels;
	public static int currentLevel;
	
	/// <summary>
	/// Set by OnlineLevelSearch before it loads this scene; limit is not sent with the request
	/// here.
	/// </summary>
	public static string order = string.Empty;
	public static string search = string.Empty;
	public static string crit = string.Empty;
	public static int limit = 100;
	
	private bool internet_ok;
	private bool noLevels;
	
	public Texture deleteButton;
	
	private Global global;
	
	public OnlineLevelMenu() {
		stage = Levels.currentStage;
		levels = new Array();
	}
	
	public IEnumerator Start () { 
		internet_ok = MyUtils.CheckForInternetConnection ();
		Levels.isUserLevel = false;
		Levels.backScene = "menuOnline";
		
		// Takes the first object tagged Global; this throws if there is none.
		global = (Global)GameObject.FindGameObjectsWithTag("Global")[0].GetComponent(typeof(Global));
			
		XmlDocument xmlDoc = null;
		if(!internet_ok) {
			StartCoroutine( errMan() );
			yield break;
		}
		((MyGPG)Global.global.GetComponent(typeof(MyGPG))).Login();
		// The request goes ahead only if MyGPG.ok is true right after Login returns.
		if(!MyGPG.ok) {
			StartCoroutine( errMan() );
			yield break;
		}
		// The loading indicator stays on until the list is built, or until errMan clears it.
		Global.global.loading = true;
		XmlNode root = null;
			xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			if(MyGPG.ok) {
				WWWForm form = new WWWForm();
				form.AddField("userid", MyGPG.id);
				form.AddField("order", order);
				form.AddField("search", search);
				form.AddField("crit", crit);
				form.AddField("token", Encryptation.Encrypt(MyGPG.myidtoken));
				WWW www = new WWW(Global.serverUrl+"levelList.php", form);
				yield return www;
				MyGPG.lastReply = www.text;
				Debug.Log(www.text);
				// A failed request or an error page that is not XML is reported as no connection.
				try { xmlDoc.LoadXml(www.text); } catch (XmlException) { internet_ok = false; }
				if(!internet_ok) {
					StartCoroutine( errMan() );
					yield break;
				}
				XmlNodeList node = null;
				root = xmlDoc.DocumentElement;
				string query = "descendant::level";
				node = root.SelectNodes(query);
				foreach (XmlNode n in node) {
					// The id goes through int.Parse, so a bad id throws and stops Start, while bad
					// rating, liked and mine values fall back to 0; a missing attribute throws in
					// every case.
					int id = int.Parse(n.Attributes["id"].Value);
					int rating;
					if(!int.TryParse(n.Attributes["rating"].Value, out rating))
						rating = 0;
					int liked;
					if(!int.TryParse(n.Attributes["liked"].Value, out liked))
						liked = 0;
					float bt;
					// Parsed with the invariant culture so that "12.5" reads the same under any
					// device locale.
					if(!float.TryParse(n.Attributes["besttime"].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out bt))
						bt = 0;
					int mine;
					if(!int.TryParse(n.Attributes["mine"].Value, out mine))
						mine = 0;
					OnlineLevel level = new OnlineLevel(n.Attributes["name"].Value, id, n.Attributes["description"].Value, n.Attributes["author"].Value, n.Attributes["levelurl"].Value, n.Attributes["imageurl"].Value, rating, liked, bt, mine);		
					Debug.Log( level.levelName + "("+ id +") - " + level.imageurl );				
					levels.Push(level);
				}
				if(levels.length==0) {
					noLevels=true;
					StartCoroutine( errMan() );
					yield break;
				}
			}
		Global.global.loading = false;
	}
	
	public void Update () {
		if(!internet_ok || !MyGPG.ok)
			return;
		
		if(Input.GetKeyDown("escape")) {
			SoundMan.Play(global.menuClick);
			Back();
		}
		
		if(Input.touchCount==1) {
			// offsetX is computed before a Began touch resets touchStartPosition, so only the
			// Moved and Ended phases get a meaningful value.
			float offsetX = Input.touches[0].position.x-touchStartPosition.x;
			if(Input.touches[0].phase == TouchPhase.Began)
				touchStartPosition=Input.touches[0].position;
			if(Input.touches[0].phase == TouchPhase.Moved) {
				// At the first card a rightward drag, or at the last card a leftward one, is
				// capped at plus or minus swipeMin: at card 0 a drag of +300 gives offset 100.
				if((currentLevel>0 || offsetX<=swipeMin) && (currentLevel<levels.length-1 || offsetX>=-swipeMin))
					offset = (int)(Input.touches[0].position.x-touchStartPosition.x);
				else
					offset = (int)(swipeMin*Mathf.Sign(offsetX));
			}
			// A release at least swipeMin to the right slides back to the previous card, and one
			// at least swipeMin to the left slides to the next card; anything else snaps back to
			// 0.
			if(Input.touches[0].phase == TouchPhase.Ended) {
				if(offsetX>=swipeMin && currentLevel>0) {
					slideLeft = true;
					slideStart = Time.time;
				}
				else if(	offsetX<=-swipeMin && currentLevel<levels.length-1) {
					slideRight = true;
					slideStart = Time.time;
				}
				else offset = 0;
			}
		}
		
		if(slideRight) {
			// Moves toward -w each frame; once the next step would pass -w, offset resets to 0 and
			// currentLevel advances, so the next card is centred: -700 minus a step of 133 gives
			// -833, which ends the slide.
			if(offset - Time.deltaTime * slideSpeed > -MyUtils.w) {
				offset = (int)(offset - Time.deltaTime * slideSpeed);
			} else {
					offset = 0;
					slideRight = false;
					currentLevel++;
			}
		}
		if(slideLeft) {
			if(offset + Time.deltaTime * slideSpeed < MyUtils.w) {
				offset = (int)(offset + Time.deltaTime * slideSpeed);
			} else {
					offset = 0;
					slideLeft = false;
					currentLevel--;
			}
		}
	}
	
	public void OnGUI () {
		
		MyUtils.Resize();
		
		GUI.DrawTexture(new Rect(-100, 0, MyUtils.w + 200, MyUtils.h), background);
		
		if(internet_ok && MyGPG.ok) {
			//back
			if(MultitouchButtonUp(new Rect(212, 372, 76, 68), global.backButton, global.backButtonPressed)) {
				Back();
			}			
					
			//search
			if(MultitouchButtonUp(new Rect(512, 372, 76, 68),
				global.searchButton, global.searchButtonPressed)) {
				Application.LoadLevel("onlineLevelSearch");
			}			
			
			// Pass 0 draws the next card one width to the right, pass 1 draws the previous card
			// one width to the left, and pass 2 draws the current card; each shift is undone
			// afterwards, so offset leaves OnGUI unchanged.
			for(int j=0; j<3; j++) {
				stage = currentLevel;
				if(j==0) {
					offset += (int)MyUtils.w;
					stage++;
				}
				if(j==1) {
					offset -= (int)MyUtils.w;
					stage--;
				}
				// A neighbour outside the list is not drawn, and its shift is undone first.
				if(stage < 0 || stage >= levels.length) {
					if(j==0) offset -= (int)MyUtils.w;
					if(j==1) offset += (int)MyUtils.w;
					continue;
				}
				OnlineLevel c_level = (OnlineLevel)levels[stage];
				// Only cards drawn this frame start or poll their image download.
				c_level.urlToImage();
				GUI.Label(new Rect(325+offset, 57, 150, 38), c_level.levelName.ToUpper(), global.gtScoreStyle);
				GUI.Label(new Rect(400+offset, 115, 200, 25), "by "+c_level.author, descStyle);
				
				GUI.DrawTexture(new Rect(118+offset, 148, 204, 204), global.whiteMat.mainTexture, ScaleMode.ScaleAndCrop);
				// Neighbour passes carry an offset of about one width, so their buttons fail the
				// swipeMin check and only the centred card responds.
				if(MultitouchButtonUp(new Rect(120+offset, 150, 200, 200), c_level.image,
					c_level.image)) {
					PlayLevel(c_level);
				}

				GUI.Label(new Rect(360+offset, 145, 200, 175), c_level.description+"\n"+c_level.rating+" likes", descStyle);
				
				if(c_level.mine!=0) {
					if(MultitouchButtonUp(new Rect(520+offset, 320, 40, 40), 
						deleteButton,
						deleteButton)) {
						StartCoroutine ( DeleteLevel(c_level) );
					}			
				}
					
						
				// This rectangle has no offset, so it is drawn in every pass, but only the centred
				// pass at rest passes the swipeMin check.
				if(MultitouchButtonUp(new Rect(355, 366, 90, 80), 
					global.continueButton,
					global.continueButtonPressed)) {
					PlayLevel(c_level);
				}
						
				if(j==0) offset -= (int)MyUtils.w;
				if(j==1) offset += (int)MyUtils.w;
			}
		}
		
		GUI.DrawTexture(new Rect(-100, 0, MyUtils.w + 200, MyUtils.h), bgBorder);
		if(MyUtils.OnPc()) {
			if(currentLevel > 0 && MultitouchButtonUp(new Rect(60, 210, 80, 80),
				 global.leftArrowMenu,  global.leftArrowMenuPressed)) {
				slideLeft = true;
				slideStart = Time.time;
			}
			if(currentLevel < levels.length-1 && MultitouchButtonUp(new Rect(660, 210, 80, 80),
				 global.rightArrowMenu,  global.rightArrowMenuPressed)) {
				slideRight = true;
				slideStart = Time.time;
			}
		}
	}

	/// <summary>
	/// Hands the level to the play scene through Levels; backScene points back here, and the static
	/// currentLevel keeps the carousel position.
	/// </summary>
	public virtual void PlayLevel(OnlineLevel c_level) {
		Levels.backScene = Application.loadedLevelName;
		Levels.fromTheWeb = true;
		Levels.oldCurrentLevelName = string.Empty;
		Levels.currentLevelName = c_level.url;
		Levels.onlineId = c_level.id;
		Levels.liked = c_level.liked;
		Levels.bestTime = c_level.bestTime;
		Debug.Log("id="+Levels.onlineId);
		Application.LoadLevel("Level");
	}
	
	/// <summary>
	/// Reloads the scene whatever the reply, which fetches the list again.
	/// </summary>
	public virtual IEnumerator DeleteLevel( OnlineLevel c_level ) {
		WWWForm form = new WWWForm();
		form.AddField("userid", MyGPG.id);
		form.AddField("token", Encryptation.Encrypt(MyGPG.myidtoken));
		form.AddField("levelid", c_level.id);
		WWW www = new WWW(Global.serverUrl+"deleteLevel.php", form);
		yield return www;
		Application.LoadLevel(Application.loadedLevel);
	}
		
	public virtual void Back()
	{
		Application.LoadLevel("menuOnline");
	}
	
	private bool Button(Rect rect, string text, GUIStyle style)
	{
		if(GUI.Button(rect, text, style))
		{
			SoundMan.Play(global.menuClick);
			return true;
		}
		else return false;
	}

	/// <summary>
	/// Ignores taps while a drag or slide has moved the cards swipeMin or more.
	/// </summary>
	private bool MultitouchButtonUp(Rect rect, Texture texture, Texture texturePressed)
	{
		if(MyUtils.MultitouchButtonUp(rect, texture, texturePressed) 
		&& Mathf.Abs(offset)<swipeMin) {
			SoundMan.Play(global.menuClick);
			return true;
		}
		else return false;
	}
	
	/// <summary>
	/// Each failing case waits for its dialog to close before it leaves the scene; with no levels,
	/// a search or criterion returns to the search screen and a plain ordering goes back.
	/// </summary>
	private IEnumerator errMan() {
		Global.global.loading = false;
		if(!internet_ok) {
			yield return StartCoroutine(Dialog.ShowDialog("NoConnection"));
			Back();
		}
		if(!MyGPG.ok) {
			yield return StartCoroutine(Dialog.ShowDialog("NoLogin"));
			Back();
		}
		if(noLevels) {
			yield return StartCoroutine(Dialog.ShowDialog("NoLevels"));
			if(!string.IsNullOrEmpty(search) || !string.IsNullOrEmpty(crit))
				Application.LoadLevel("onlineLevelSearch");
			else
				Back();
		}
	}
	
	public void Main(){}
}
