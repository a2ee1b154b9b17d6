using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The texts of the chosen language, one XML file for each under Resources/Languages: a global
/// element for the texts every scene shares and one element for each scene, named after it.
/// </summary>
public class Language {
	private static Dictionary<string, XmlElement> loaded = new Dictionary<string, XmlElement>();

	private static XmlElement Texts() {
		string lang = Global.global.language;
		if(!loaded.ContainsKey(lang)) {
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(((TextAsset)Resources.Load("Languages/" + lang)).text);
			loaded[lang] = xmlDoc.DocumentElement;
		}
		return loaded[lang];
	}

	private static string Text(string section, string key) {
		XmlNode node = Texts().SelectSingleNode(section + "/" + key);
		return node == null ? "" : node.InnerText;
	}

	//text of the current scene
	public static string localizedText(string key) {
		return Text(Application.loadedLevelName, key);
	}

	//text shared by every scene
	public static string localizedGlobalText(string key) {
		return Text("global", key);
	}

	public static string languageName() {
		return Texts().GetAttribute("name");
	}
}
