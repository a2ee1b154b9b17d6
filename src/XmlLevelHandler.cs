using System;
using System.Collections;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Loads a level XML: each element carries its prefab type, position and rotation, and an element
/// inside another becomes its child.
/// </summary>
[Serializable]
public class XmlLevelHandler : MonoBehaviour {
   /// <summary>
   /// Reads the level from its url for a web level, from persistentDataPath/Levels for a user level
   /// or a saved one (TestTrial), else the built-in level from Resources.
   /// </summary>
   public static IEnumerator XmlLevelLoad(string name, bool isUserLevel) {
      XmlDocument xmlDoc = new XmlDocument();
      xmlDoc.XmlResolver = null;
      string path = Application.persistentDataPath + "/Levels/" + name + ".xml";

      if ( Levels.fromTheWeb ) {
         WWW www = new WWW(name);
         yield return www;
         xmlDoc.LoadXml(www.text);
      }
      else if ( isUserLevel || File.Exists(path) ) {
         xmlDoc.Load(path);
      }
      else {
         //a new, empty level when there is none by that name
         TextAsset asset = (TextAsset)Resources.Load("Levels/" + name);
         if ( !asset ) yield break;
         xmlDoc.LoadXml(asset.text);
      }

      LoadElements(xmlDoc.DocumentElement, null);
   }

   private static void LoadElements(XmlNode node, Transform parent) {
      foreach ( XmlElement e in node.SelectNodes("element") ) {
         Vector3 position = new Vector3(Number(e, "x"), Number(e, "y"), Number(e, "z"));
         Quaternion rotation = Quaternion.Euler(Number(e, "rx"), Number(e, "ry"), Number(e, "rz"));
         GameObject element = (GameObject)Instantiate(Resources.Load(e.GetAttribute("type")), position, rotation);
         element.AddComponent<EditorElement>();
         element.transform.parent = parent;
         LoadElements(e, element.transform);
      }
   }

   private static float Number(XmlElement e, string attribute) {
      float value;
      float.TryParse(e.GetAttribute(attribute), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
      return value;
   }
}
