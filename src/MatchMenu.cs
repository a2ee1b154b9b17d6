/*
 * Shows one turn-based match: its level, the opponents' times and, once the match is complete,
 * whether the player won. Start is a coroutine that checks the connection and the login, then
 * posts to getGame.php for the player's game. It fills c_level and the first opponent's time from
 * the reply. For a completed match it fetches a second game and compares the two times. Because
 * Start yields on the web requests, Update and OnGUI keep running before the data arrives. Back
 * resigns an unfinished match before returning to Menu, and errMan turns a failure into a dialog
 * followed by the Menu scene.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Xml;
using GooglePlayGames.BasicApi.Multiplayer;

[Serializable]
public class MatchMenu : MonoBehaviour {
   //graphics
   public Texture background, bgBorder;
   public GUIStyle style, descStyle;
   public Texture hexagon, hexagonPressed, @lock;

   //click stage
   public int offset;
   public bool slideLeft, slideRight;
   public float slideStart;
   private float slideSpeed = 4000f;
   /// <summary>
   /// Set from Levels.currentStage when the component is created, not read again later.
   /// </summary>
   public int stage = Levels.currentStage;
   public Vector2 touchStartPosition;
   /// <summary>
   /// MultitouchButtonUp refuses presses while the absolute value of offset is 100 or more.
   /// </summary>
   private float swipeMin = 100;

   //web
   private string order = "newer"; // order by
   private string search = String.Empty; // search by
   private int limit = 10;
   //get
   private UnityScript.Lang.Array levels = new UnityScript.Lang.Array(); //xml
   public int currentLevel = 1;

   //connectivity
   private bool internet_ok;
   private bool noLevels;

   //menuExit
   public Texture menuExitBG, menuExitYes, menuExitNo, menuExitYesPressed, menuExitNoPressed;
   /// <summary>
   /// Set to true to draw the resign confirmation overlay; its No button clears it.
   /// </summary>
   private bool inExit;

   //global component
   private Global global;

   //OnlineLevel object
   public OnlineLevel c_level;

   //opponent players data
   public string opponent = String.Empty;
   public float opponentTime;
   public string opponent2 = String.Empty;
   public float opponentTime2;
   /// <summary>
   /// Computed only for a completed match, from the second game's reply.
   /// </summary>
   public bool winner = false;

   //start
   public virtual IEnumerator Start () {

      //back to menu because won a match
      if ( Levels.matchWon ) {
         // Both flags are cleared before leaving. There is no yield break here, so the rest of
         // Start still runs.
         Levels.match = false;
         Levels.matchWon = false;
         Application.LoadLevel("Menu");
      }

      //connectivity
   	internet_ok = MyUtils.CheckForInternetConnection();

      //typeof level
      Levels.isUserLevel = false;

      //back
      Levels.backScene = "Menu";

      //global
      global = (Global)GameObject.FindGameObjectsWithTag("Global")[0].GetComponent(typeof(Global));

      //prepare xml
      XmlDocument xmlDoc = null;
      XmlNode root = null;

      //if internet ok...
      if ( !internet_ok ) {
         // yield break ends Start at this point, so no request is sent without a connection.
         StartCoroutine(errMan());
         yield break;
      }

      //login
      ((MyGPG)Global.global.GetComponent(typeof(MyGPG))).Login();
      // MyGPG.ok is read straight after Login, with no wait in between.
      if ( MyGPG.ok == false ) {
         StartCoroutine(errMan());
         yield break;
      }
      else {
         //get my matches
         if ( MyGPG.ok == true ) {
            //prepare
            xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities in the reply are not fetched while it
            // is parsed.
            xmlDoc.XmlResolver = null;

            //get levels
            var form = new WWWForm();
            // The request sends the player's id, the match's game id and the encrypted id token.
            form.AddField( "userid", MyGPG.id );
            form.AddField( "game", MyGPG.match );
            form.AddField( "token", Encryptation.Encrypt(MyGPG.myidtoken) );
            var www = new WWW( Global.serverUrl + "getGame.php", form );
            // Suspends Start until the request finishes; OnGUI keeps drawing in the meantime.
            yield return www;

            //debug
            MyGPG.lastReply = www.text;
            Debug.Log(www.text);

            //xmlLoad
            // A failed request or an error page that is not XML is reported as no connection.
            try { xmlDoc.LoadXml(www.text); } catch (XmlException) { internet_ok = false; }
            // internet_ok is false here only because the reply could not be parsed as XML.
            if ( !internet_ok ) {
               StartCoroutine(errMan());
               yield break;
            }

            // Create a new node.
            XmlNodeList node = null;

            // Store the root node.
            root = xmlDoc.DocumentElement;

            //first opponent
            string query =  "descendant::level";
            // Every level element at any depth is visited, and each one overwrites c_level and the
            // opponent fields, so the last one wins.
            node = root.SelectNodes(query);
            foreach ( XmlNode n in node ) {
               // id must be numeric or Parse throws, whereas rating and liked fall back to 0 when
               // they do not parse.
               var id = Int32.Parse(n.Attributes["id"].Value);

               int rating;
               if ( !Int32.TryParse( n.Attributes["rating"].Value, out rating ) )
                  rating = 0;
               int liked;
               if ( !Int32.TryParse( n.Attributes["liked"].Value, out liked ) )
                  liked = 0;

               c_level = new OnlineLevel(
                  n.Attributes["name"].Value,
                  id,
                  n.Attributes["description"].Value,
                  n.Attributes["author"].Value,
                  n.Attributes["levelurl"].Value,
                  n.Attributes["imageurl"].Value,
                  rating,
                  liked,
                  0,
                  0
               );
               opponent = n.Attributes["opponent"].Value;
               // Invariant culture makes "12.5" parse the same on any device locale; text that
               // does not parse gives a time of 0.
               if ( !Single.TryParse( n.Attributes["time"].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out opponentTime )   )
                  opponentTime = 0;
            }

            //second opponent
            if ( MyGPG.myMatch.Status == TurnBasedMatch.MatchStatus.Complete ) {
               //prepare
               xmlDoc = new XmlDocument();
               xmlDoc.XmlResolver = null;

               //get levels
               form = new WWWForm();
               form.AddField( "userid", MyGPG.id );
               // Only for a completed match: the second game id is fetched with the same request,
               // parse and error steps as the first.
               form.AddField( "game", MyGPG.match2 );
               form.AddField( "token", Encryptation.Encrypt(MyGPG.myidtoken) );
               www = new WWW( Global.serverUrl + "getGame.php", form );
               yield return www;

               //debug
               MyGPG.lastReply = www.text;
               Debug.Log(www.text);

               //xmlLoad
               try { xmlDoc.LoadXml(www.text); } catch (XmlException) { internet_ok = false; }
               if ( !internet_ok ) {
                  StartCoroutine(errMan());
                  yield break;
               }

               // Create a new node.
               node = null;

               // Store the root node.
               root = xmlDoc.DocumentElement;

               query =  "descendant::level";
               node = root.SelectNodes(query);
               foreach ( XmlNode n2 in node ) {
                  opponent2 = n2.Attributes["opponent"].Value;
                  if ( !Single.TryParse( n2.Attributes["time"].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out opponentTime2 )   )
                     opponentTime2 = 0;

                  // && binds tighter than ||, so there are two cases. If opponentid is the
                  // player's own id, winner needs opponentTime2 < opponentTime (e.g. 40 < 45 is a
                  // win); otherwise it needs opponentTime < opponentTime2. Each level element in
                  // the loop recomputes winner.
                  if (
                     n2.Attributes["opponentid"].Value == MyGPG.id &&
                     opponentTime2 < opponentTime
                     ||
                     n2.Attributes["opponentid"].Value != MyGPG.id &&
                     opponentTime < opponentTime2
                  ) {
                     winner = true;
                  }
                  else {
                     winner = false;
                  }
               }
            }
         }
      }
   }
	public virtual void Update() {

      //get image
      c_level.urlToImage();

      // Keys are ignored until the connection and the login have both succeeded.
      if ( !internet_ok || MyGPG.ok == false ) return;

      //escape
      if ( Input.GetKeyDown("escape") ) {
         SoundMan.Play( global.menuClick );
         // A completed match has nothing to resign, so Escape leaves at once; otherwise it asks
         // for confirmation first.
         if ( MyGPG.myMatch.Status == TurnBasedMatch.MatchStatus.Complete ) Back();
         else inExit = true;
      }

   }
   public virtual void OnGUI() {
      //resize
      MyUtils.Resize();

      //background
      GUI.DrawTexture( new Rect(-100, 0, MyUtils.w + 200, MyUtils.h), background );

      // The match view is drawn only after both checks pass; the resign overlay below is drawn
      // either way.
      if ( internet_ok && MyGPG.ok ) {

         //back
         if ( MultitouchButtonUp( new Rect(212, 372, 76, 68), global.backButton, global.backButtonPressed ) ) {
            if ( MyGPG.myMatch.Status == TurnBasedMatch.MatchStatus.Complete ) Back();
            else inExit = true;
         }

         //title
         GUI.Label( new Rect(325, 57, 150, 38), c_level.levelName, global.gtScoreStyle );

         //author
         GUI.Label( new Rect(400, 115, 200, 25), ("by "+c_level.author), descStyle );

         //border
         GUI.DrawTexture( new Rect(118, 148, 204, 204), global.whiteMat.mainTexture, ScaleMode.ScaleAndCrop );

         //image
         if ( MultitouchButtonUp( new Rect(120, 150, 200, 200), c_level.image, c_level.image ) && MyGPG.myMatch.Status != TurnBasedMatch.MatchStatus.Complete ) PlayLevel();

         //description
         if ( MyGPG.myMatch.Status == TurnBasedMatch.MatchStatus.Complete ) {
            // A completed match shows the localized winner or loser text, then both opponents'
            // times.
            var txt = String.Empty;
            if ( winner ) txt = "winner";
            else txt = "loser";
            GUI.Label( new Rect(360, 145, 200, 25), Language.localizedGlobalText(txt), descStyle );
            GUI.Label( new Rect(360, 170, 200, 25), opponent + " " + MyUtils.TimeToString(opponentTime), descStyle );
            GUI.Label( new Rect(360, 195, 200, 25), opponent2 + " " + MyUtils.TimeToString(opponentTime2), descStyle );
            GUI.Label( new Rect(360, 220, 200, 100), c_level.description, descStyle );
         }
         else {
            // While the match is open, only the first opponent's time is shown, and the play
            // button is offered.
            GUI.Label( new Rect(360, 145, 200, 25), opponent + " " + MyUtils.TimeToString(opponentTime), descStyle );
            GUI.Label( new Rect(360, 170, 200, 150), c_level.description, descStyle );

            //play
            if ( MultitouchButtonUp(new Rect(355, 366, 90, 80), global.continueButton, global.continueButtonPressed) )
               PlayLevel();
         }

         //border
         GUI.DrawTexture( new Rect(-100, 0, MyUtils.w + 200, MyUtils.h), bgBorder );
      }

      //menuExit
      if ( inExit ) {
         GUI.DrawTexture( new Rect(-100, 0, MyUtils.w + 200, MyUtils.h), Global.global.pauseOpacity );
         GUI.DrawTexture( new Rect(200, 191.6f, 400, 116.8f), menuExitBG );
         GUI.Label( new Rect( (MyUtils.w/2) - 125, 215.6f, 250, 38 ), Language.localizedGlobalText("resign"), Global.global.gtScoreStyle );
         // The two buttons are 98 wide and centred 83 units left and right of the screen middle;
         // subtracting 98/2 gives each one's left edge.
         if ( MultitouchButtonUp( new Rect((MyUtils.w/2) - 83 - (98/2), 261.6f, 98, 90), menuExitNo, menuExitNoPressed ) )
            inExit = false;
         if ( MultitouchButtonUp( new Rect((MyUtils.w/2) + 83 - (98/2), 261.6f, 98, 90), menuExitYes, menuExitYesPressed ) )
            Back();
      }
   }

   //selectLevel
   public virtual void PlayLevel() {
      // The current scene becomes the return scene, and the level is loaded from its URL, flagged
      // as web content and as a match.
      Levels.backScene = Application.loadedLevelName;
      Levels.fromTheWeb = true;
      Levels.oldCurrentLevelName = String.Empty;
      Levels.currentLevelName = c_level.url;
      Levels.onlineId = c_level.id;
      Levels.liked = c_level.liked;
      Levels.match = true;
      Levels.opponentTime = opponentTime;
      Debug.Log("id="+Levels.onlineId);
      Application.LoadLevel("Level");
   }

   //loadLevel
   public virtual void Back() {
      // Leaving an unfinished match counts as resigning: every other participant is given a Win
      // and the player a Loss, all with placing 0.
      if ( MyGPG.myMatch.Status != TurnBasedMatch.MatchStatus.Complete ) {
         var outcome = new MatchOutcome();
         foreach (Participant p in MyGPG.myMatch.Participants) {
            MatchOutcome.ParticipantResult pr;
            int placing = 0;

            // every other participant wins
            if (!p.ParticipantId.Equals(MyGPG.myMatch.SelfParticipantId)) {
                    pr = MatchOutcome.ParticipantResult.Win;
                    outcome.SetParticipantResult(p.ParticipantId, pr, (uint)placing);
            }
            else {
                    // resigning: we lose
                    pr = MatchOutcome.ParticipantResult.Loss;
                    outcome.SetParticipantResult(p.ParticipantId, pr, (uint)placing);
            }
         }
         // Finish reports through OnFinishingMatch, which does nothing with the result; the Menu
         // load below does not wait for it.
         GooglePlayGames.PlayGamesPlatform.Instance.TurnBased.Finish(MyGPG.myMatch, MyGPG.myMatch.Data, outcome,
                                        OnFinishingMatch);
      }
      Application.LoadLevel("Menu");
   }
   public virtual void OnFinishingMatch(bool success) {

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
      // Besides the pressed-state check, the swipe distance in offset must stay under swipeMin.
      if ( MyUtils.MultitouchButtonUp(rect, texture, texturePressed) && Mathf.Abs(offset) < swipeMin ) {
         SoundMan.Play( global.menuClick );
         return true;
      }
      else return false;
   }
   /// <summary>
   /// Each failed condition shows its own dialog and then loads Menu; the checks run in order:
   /// connection, login, levels.
   /// </summary>
   private IEnumerator errMan() {
      if ( internet_ok == false ) {
         yield return StartCoroutine(Dialog.ShowDialog("NoConnection"));
         Application.LoadLevel("Menu");
      }
      if ( MyGPG.ok == false ) {
         yield return StartCoroutine(Dialog.ShowDialog("NoLogin"));
         Application.LoadLevel("Menu");
      }
      if ( noLevels == true ) {
         yield return StartCoroutine(Dialog.ShowDialog("NoLevels"));
         Application.LoadLevel("Menu");
      }
   }

   public virtual void Main() {}
}
