/*
 * Lists the saved level files found in the app's persistent "Levels" folder as a vertically
 * scrolling column of names, and opens the tapped one in the level editor. Start gathers the names
 * once and derives how far the list may scroll. Update turns a mouse or touch drag into offset,
 * clamped to 0..maxOffset. OnGUI lays the rows out from offset, and it accepts a press only when
 * the last drag moved less than 5 units, so that a swipe does not open a level. Back picks the
 * return scene from the web flag.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class LevelList : MonoBehaviour {
   //variables
   public bool web;
   public Texture background, bgBorder;
   public float offset, startOffset;
   public float startY, currentOffset;
   /// <summary>
   /// Names without their extension, in the order GetFiles returns them; "TestTrial" is left out.
   /// </summary>
   private UnityScript.Lang.Array fileNames = new UnityScript.Lang.Array();

   //maxOffset
   private float maxOffset;

   //global component
   private Global global;

   //start
   public virtual void Start() {
      //global
      global = (Global)GameObject.FindGameObjectsWithTag("Global")[0].GetComponent(typeof(Global));

      //get files
      var info = new DirectoryInfo(Application.persistentDataPath + "/Levels/");
      // Only .xml files directly inside the folder are listed; subfolders are not searched.
      var fileInfo = info.GetFiles("*.xml");

      //load array
      foreach (var f in fileInfo ) {
         // "TestTrial" is the name LevelLoad loads when loadOld is set, so it is kept out of the
         // user's list.
         if ( RemoveExtension(f.Name) != "TestTrial" )
            fileNames.Push(RemoveExtension(f.Name));
      }

      // Each row is 50 units tall and about 250 units of rows fit between y 100 and 350; e.g. 8
      // files give 400 - 250 = 150 units of scroll, while 3 files give -100, which is clamped to 0
      // below.
      maxOffset = (fileNames.length * 50) - 250;
      if ( maxOffset < 0 ) maxOffset = 0;

   }
   public virtual void Update() {
      //escape
      if ( Input.GetKeyDown("escape") ) {
         SoundMan.Play( global.menuClick );
         Back();
      }
      //swipe
      if ( Input.GetMouseButtonDown(0) ) {
         // The press records the starting offset and the starting y, converted to the virtual
         // height MyUtils.h so that drag distance does not depend on screen resolution.
         startOffset = offset;
         startY = Input.mousePosition.y * MyUtils.h / Screen.height;
      }
      if ( Input.GetMouseButton(0) ) {
         // The press frame also reports the button as held, so currentOffset restarts at 0; after
         // release it keeps the last drag distance for OnGUI's tap test.
         currentOffset = Input.mousePosition.y * MyUtils.h / Screen.height - startY;
         offset = startOffset + currentOffset;
      }
      //max offset
      if ( offset < 0 ) offset = 0;
      // Clamping after the drag keeps the first row from moving below its start and the last row
      // from scrolling past the bottom.
      if ( offset > maxOffset ) offset = maxOffset;
   }
   public virtual void OnGUI() {
      //resize
      MyUtils.Resize();

      //background
      GUI.DrawTexture( new Rect(-100, 0, MyUtils.w + 200, MyUtils.h), background );

      for ( int i = 0; i < fileNames.length; i++ ) {
         // Rows start at y 130 and sit 50 apart, moved up by offset; e.g. i = 2 with offset 40
         // gives 130 + 100 - 40 = 190.
         float rectY = 130 + (50 * i) - offset;
         if ( rectY > 100 && rectY < 350 ) {
            //touch.
            if (
            Button(
               new Rect( (MyUtils.w / 2) - 150, rectY, 300, 50 ),
               (fileNames[i] as string),
               global.whiteScoreStyle
               )
               &&
               Mathf.Abs( currentOffset ) < 5
            )
            {
               //fromTheWeb = false
               Levels.fromTheWeb = false;
               //Old Name
               Levels.oldCurrentLevelName = String.Empty;
               //Current name
               Levels.currentLevelName = (fileNames[i] as string);
               //Load Level
               Application.LoadLevel("levelEditor");
            }
         }
         else {
            // Rows outside the 100..350 band are drawn only as labels, and the border texture
            // drawn after the loop goes over them.
            GUI.Label( new Rect( (MyUtils.w / 2) - 150, rectY, 300, 50 ), fileNames[i].ToString(), global.whiteScoreStyle );
         }
      }

      //border
      GUI.DrawTexture( new Rect(-100, 0, MyUtils.w + 200, MyUtils.h), bgBorder );

      //label
      GUI.Label( new Rect(325, 57, 150, 38), Language.localizedGlobalText("loadlevel"), global.gtScoreStyle );

      //back
      if ( MultitouchButtonUp( new Rect(362, 372, 76, 68), global.backButton, global.backButtonPressed ) )
         Back();
   }
   //loadLevel
   public virtual void Back() {
      // web is set per scene in the inspector, and it decides whether Back returns to the level
      // menu or to the editor.
      if ( web )
         Application.LoadLevel("menuLevel");
      else
         Application.LoadLevel("levelEditor");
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

   //remove naming in name
   private string RemoveExtension (string name) {
     // Only the last extension is cut, so "a.b.xml" becomes "a.b"; a name without a period comes
     // back unchanged.
     int lastPeriod = name.LastIndexOf(".");
     return lastPeriod < 0 ? name : name.Substring(0, lastPeriod);
   }

   public virtual void Main() {}
}
