using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelLoad : MonoBehaviour {
   //load old level (only by designer stage)
   [NonSerialized]
   public static bool loadOld = false;

   //start
   public virtual void Awake() {
      StartCoroutine(MyAwake());
   }
   /// <summary>
   /// Ids and elements are reset before loading so the new level's elements are numbered from 0.
   /// ready stays false and loading stays true until XmlLevelLoad finishes.
   /// </summary>
   public virtual IEnumerator MyAwake() {

      //not loaded yet
      Levels.ready = false;
      Global.global.loading = true;

      //clear old elements
      EditorElement.nextId = 0;
      EditorElement.elements.Clear();

      //set name
      string levelname = Levels.currentLevelName;

      //load old level
      if ( loadOld == true ) {
         levelname = "TestTrial";
         // loadOld is one-shot. Clearing it makes the next load use currentLevelName again.
         loadOld = false;
      }

      //load level
      yield return StartCoroutine(XmlLevelHandler.XmlLevelLoad(levelname, Levels.isUserLevel));

      //loaded
      Global.global.loading = false;
      Levels.ready = true;
   }
   public virtual void Start() {
   }

   public virtual void Main() {}
}
