// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI, which records what it draws,
// the asset types, and audio, which records each sound heard.
namespace UnityEngine {

public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

public static class GUI {
	public static Matrix4x4 matrix;
	public static Color color = Color.white;
	public static GUISkin skin;
	/// <summary>The running script's depth: lower depths are drawn on top.</summary>
	public static int depth;
	internal static string typed;

	public static void DrawTexture(Rect rect, Texture image) { Loop.Draw("Texture", image ? image.name : "", rect); }
	public static void DrawTexture(Rect rect, Texture image, ScaleMode mode) { DrawTexture(rect, image); }
	public static void Label(Rect rect, string text, GUIStyle style) { Loop.Draw("Label", text, rect); }

	/// <summary>True on the MouseUp of a click inside the rect.</summary>
	public static bool Button(Rect rect, string text, GUIStyle style) {
		Loop.Draw("Button", text, rect);
		var e = Event.current;
		return e != null && e.type == EventType.MouseUp && rect.Contains(e.mousePosition);
	}
	public static bool Button(Rect rect, string text) { return Button(rect, text, null); }

	/// <summary>Returns the text with what was typed this frame added.</summary>
	public static string TextField(Rect rect, string text) {
		text += typed;
		typed = null;
		Loop.Draw("TextField", text, rect);
		return text;
	}
}

public class GUIStyle {
	public string name = "";
}

public class GUISkin : Object {}

public class Texture : Object {
	public int width, height;
}

public class Texture2D : Texture {
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
	public Texture2D() {}
}

public class Material : Object {
	public Texture mainTexture;
}

public class TextAsset : Object {
	public string text;
}

public class AudioClip : Object {
	/// <summary>Seconds.</summary>
	public float length = 1;
}

public static class AudioListener {
	public static float volume = 1;
}

public class AudioSource : Behaviour {
	private float end = -1;
	public AudioClip clip { get; set; }
	public bool isPlaying { get { return Time.time < end; } }

	public void Play() {
		end = Time.time + clip.length;
		Heard(clip);
	}
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Heard(clip); }

	private static void Heard(AudioClip clip) { if (AudioListener.volume > 0) Loop.sounds.Add(clip.name); }
}
}
