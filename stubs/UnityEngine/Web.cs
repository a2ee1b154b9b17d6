// Stand-in for the Unity engine (UnityEngine): real HTTP requests (WWW, WWWForm), PlayerPrefs kept in a
// file under Application.persistentDataPath, Resources, and the Social API's signed-in user.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

public class WWWForm {
	internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
	public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
}

/// <summary>A GET, or a POST of a form, that runs while the frames go on.</summary>
public class WWW : IDisposable {
	private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
	internal static readonly List<WWW> pending = new List<WWW>();
	private readonly Task<byte[]> task;
	public readonly string url;
	public string error { get; private set; }

	public WWW(string url) : this(url, null) {}
	public WWW(string url, WWWForm form) {
		this.url = url;
		task = Fetch(form);
		pending.Add(this);
	}

	private async Task<byte[]> Fetch(WWWForm form) {
		try {
			var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
			if (!response.IsSuccessStatusCode) error = ((int)response.StatusCode).ToString();
			return await response.Content.ReadAsByteArrayAsync();
		} catch (Exception e) {
			error = e.Message;
			return new byte[0];
		}
	}

	public bool isDone { get { return task.IsCompleted; } }
	public byte[] bytes { get { return task.Result; } }
	public string text { get { return Encoding.UTF8.GetString(bytes); } }

	/// <summary>The picture itself is not decoded; the texture takes the image's file name.</summary>
	public void LoadImageIntoTexture(Texture2D texture) { texture.name = Path.GetFileName(new Uri(url).AbsolutePath); }

	/// <summary>The reply is already read into memory; nothing else is held.</summary>
	public void Dispose() {}
}

public static class PlayerPrefs {
	private static Dictionary<string, string> prefs;
	private static string loadedFrom;

	private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

	private static Dictionary<string, string> All() {
		if (prefs == null || loadedFrom != FilePath) {
			loadedFrom = FilePath;
			prefs = File.Exists(FilePath)
				? File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1])
				: new Dictionary<string, string>();
		}
		return prefs;
	}

	public static string GetString(string key, string defaultValue = "") {
		string value;
		return All().TryGetValue(key, out value) ? value : defaultValue;
	}
	public static int GetInt(string key, int defaultValue = 0) {
		string value;
		// The stored text is parsed, so a key set with SetString gives its number or throws; Unity
		// returns the default when the key holds a string.
		return All().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
	}
	/// <summary>
	/// Every set writes the file at once here; Unity keeps changes in memory until Save or quit.
	/// </summary>
	public static void SetString(string key, string value) { All()[key] = value; Save(); }
	public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

	public static void Save() {
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllLines(FilePath, All().Select(p => p.Key + "=" + p.Value));
	}
}

public static class Resources {
	/// <summary>A prefab registered by the start, else a TextAsset from the Resources folder.</summary>
	public static Object Load(string path) {
		GameObject prefab;
		if (Loop.prefabs.TryGetValue(path, out prefab)) return prefab;
		var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
		var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
		return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
	}
}

public static class Social {
	public static ISocialPlatform Active;
	/// <summary>
	/// Null until something sets Active, so this throws; Unity supplies a default platform.
	/// </summary>
	public static ILocalUser localUser { get { return Active.localUser; } }
}
}

namespace UnityEngine.SocialPlatforms {
public interface ILocalUser {
	bool authenticated { get; }
	string id { get; }
	string userName { get; }
	void Authenticate(Action<bool> callback);
}

public interface ISocialPlatform {
	ILocalUser localUser { get; }
}
}
