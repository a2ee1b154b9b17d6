using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On every element of a loaded level; ids follow the order of loading.
/// </summary>
[Serializable]
public class EditorElement : MonoBehaviour {
   [NonSerialized]
   public static int nextId = 0;
   [NonSerialized]
   public static List<EditorElement> elements = new List<EditorElement>();

   public int id;

   public virtual void Awake() {
      id = nextId++;
      elements.Add(this);
   }
}
