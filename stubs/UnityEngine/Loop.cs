// Stand-in for the Unity engine (UnityEngine): the player loop that the example and the tests drive,
// scene loading, coroutines, the inspector's placeholder assets, input, and the records of what each
// frame drew and played; with Application, Time, Screen, Input, Event, SystemInfo and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine {

/// <summary>One item that a frame's OnGUI drew: its kind, its text or texture name, its rect.</summary>
public class Drawn {
	public string kind, text;
	public Rect rect;
	public override string ToString() { return kind + " \"" + text + "\" " + rect; }
}

public static class Loop {
	public static readonly List<GameObject> objects = new List<GameObject>();
	public static readonly List<Drawn> drawn = new List<Drawn>();
	public static readonly List<string> sounds = new List<string>();
	public static readonly List<string> urls = new List<string>();
	public static bool quit;
	internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	internal static string pendingLevel;
	private static readonly List<string> sceneNames = new List<string>();
	private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	private static readonly List<Coroutine> coroutines = new List<Coroutine>();
	private static int frame;
	private static readonly HashSet<string> reported = new HashSet<string>();

	/// <summary>Back to an empty engine: no objects, scenes, prefabs, records or time.</summary>
	public static void Reset() {
		foreach (var o in objects.ToList()) Object.Destroy(o);
		sceneNames.Clear(); scenes.Clear(); prefabs.Clear(); coroutines.Clear();
		drawn.Clear(); sounds.Clear(); urls.Clear();
		quit = false; pendingLevel = null;
		Time.time = Time.timeSinceLevelLoad = 0;
		Application.loadedLevelName = "";
		AudioListener.volume = 1;
		GUI.color = Color.white;
	}

	/// <summary>Registers the builder of a scene; scenes are numbered in the order registered.</summary>
	public static void Scene(string name, Action build) { sceneNames.Add(name); scenes[name] = build; }

	/// <summary>Registers a prefab that Resources.Load hands out; its components do not wake.</summary>
	public static void Prefab(string name, Action<GameObject> build) {
		GameObject.makingAssets = true;
		try { var go = new GameObject(name); build(go); prefabs[name] = go; }
		finally { GameObject.makingAssets = false; }
	}

	internal static string SceneName(int index) { return sceneNames[index]; }

	public static void Frame() {
		var behaviours = objects.Where(o => o.active).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		foreach (var b in behaviours) if (!b.started && Alive(b)) { b.started = true; Call(b, "Start"); }
		foreach (var b in behaviours) if (Alive(b)) Call(b, "Update");
		// Here FixedUpdate runs once a frame, after Update; Unity runs it before Update on its own
		// fixed timestep.
		foreach (var b in behaviours) if (Alive(b)) Call(b, "FixedUpdate");
		// Only a yield of null, a finished WWW or a finished Coroutine lets a routine go on here;
		// any other yielded value, such as WaitForSeconds, holds it forever, whereas Unity resumes
		// it when the wait ends.
		foreach (var c in coroutines.ToList()) {
			if (c.done || c.steppedAt == frame) continue;
			if (!Alive(c.owner)) c.done = true;
			else if (c.waitFor == null || (c.waitFor as WWW)?.isDone == true || (c.waitFor as Coroutine)?.done == true) Step(c);
		}
		coroutines.RemoveAll(c => c.done);
		drawn.Clear();
		// Each behaviour's OnGUI runs once a frame with a single event, either that frame's input
		// or Repaint; Unity calls OnGUI several times a frame, for layout and for each event.
		Event.current = Input.frameEvent ?? new Event { type = EventType.Repaint };
		var layers = new List<KeyValuePair<int, Drawn[]>>();
		foreach (var b in behaviours) if (Alive(b)) {
			GUI.depth = 0;
			Call(b, "OnGUI");
			layers.Add(new KeyValuePair<int, Drawn[]>(GUI.depth, drawn.ToArray()));
			drawn.Clear();
		}
		drawn.AddRange(layers.OrderByDescending(l => l.Key).SelectMany(l => l.Value));
		Event.current = null;
		Input.keys.Clear();
		Input.down = false;
		Input.frameEvent = null;
		Time.time += Time.deltaTime;
		Time.timeSinceLevelLoad += Time.deltaTime;
		frame++;
		if (pendingLevel != null) LoadLevelNow();
	}

	public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }

	/// <summary>Runs half a second of frames, then on until downloads and level loads have been
	/// done for a few frames.</summary>
	public static void Settle() {
		Run(25);
		var end = DateTime.Now.AddSeconds(10);
		for (int quiet = 0; quiet < 5 && DateTime.Now < end; ) {
			WWW.pending.RemoveAll(w => w.isDone);
			quiet = WWW.pending.Count > 0 || pendingLevel != null ? 0 : quiet + 1;
			if (quiet == 0) Thread.Sleep(1);
			Frame();
		}
	}

	/// <summary>A click at virtual GUI coordinates (800 x 500, y down): press, then release.</summary>
	public static void Click(float x, float y) { Press(x, y, x, y, 0); }

	/// <summary>A one-finger drag from one point to another over several frames.</summary>
	public static void Drag(float x1, float y1, float x2, float y2) { Press(x1, y1, x2, y2, 10); }

	private static void Press(float x1, float y1, float x2, float y2, int moves) {
		Pointer(x1, y1, TouchPhase.Began, EventType.MouseDown);
		for (int i = 1; i <= moves; i++)
			Pointer(x1 + (x2 - x1) * i / moves, y1 + (y2 - y1) * i / moves, TouchPhase.Moved, EventType.MouseDrag);
		Pointer(x2, y2, TouchPhase.Ended, EventType.MouseUp);
		Input.touches = new Touch[0];
	}

	private static void Pointer(float x, float y, TouchPhase phase, EventType type) {
		var pixel = new Vector2(x, Screen.height - y);
		Input.mousePosition = pixel;
		Input.touches = new[] { new Touch { position = pixel, phase = phase } };
		Input.down = phase == TouchPhase.Began;
		Input.held = phase != TouchPhase.Ended;
		Input.frameEvent = new Event { type = type, mousePosition = new Vector2(x, y) };
		Frame();
	}

	public static void Key(string key) { Input.keys.Add(key); Frame(); }

	/// <summary>Text typed into the next frame's text field.</summary>
	public static void Type(string text) { GUI.typed = text; Frame(); }

	internal static void Draw(string kind, string text, Rect rect) { drawn.Add(new Drawn { kind = kind, text = text, rect = rect }); }

	private static void LoadLevelNow() {
		var name = pendingLevel;
		pendingLevel = null;
		// The unkept objects are destroyed and the name is set before the builder is looked up. An
		// unregistered name therefore leaves an empty scene under that name, with loadedLevel -1.
		// Unity instead keeps the current scene and only logs the error.
		foreach (var o in objects.ToList()) if (!o.kept) Object.Destroy(o);
		Application.loadedLevelName = name;
		Application.loadedLevel = sceneNames.IndexOf(name);
		Time.timeSinceLevelLoad = 0;
		reported.Clear();
		Action build;
		if (scenes.TryGetValue(name, out build)) build();
		else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
	}

	private static bool Alive(MonoBehaviour b) { return b && b.enabled && b.gameObject && b.gameObject.active; }

	internal static void Awake(Component c) { Call(c, "Awake"); }

	private static void Call(Component c, string method) {
		var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (m == null) return;
		try {
			var result = m.Invoke(c, null) as IEnumerator;
			if (result != null) StartCoroutine((MonoBehaviour)c, result);
		} catch (TargetInvocationException e) { Report(e.InnerException); }
	}

	internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
		var c = new Coroutine { owner = owner, routine = routine };
		coroutines.Add(c);
		Step(c);
		return c;
	}

	private static void Step(Coroutine c) {
		c.steppedAt = frame;
		try {
			if (c.routine.MoveNext()) c.waitFor = c.routine.Current;
			else c.done = true;
		} catch (Exception e) { c.done = true; Report(e); }
	}

	/// <summary>Prints a script's exception as Unity's console does, once a scene.</summary>
	private static void Report(Exception e) {
		var text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n')[0];
		if (reported.Add(text)) Console.Error.WriteLine(text);
	}

	private static readonly System.Type[] assetTypes = { typeof(Texture), typeof(GUIStyle), typeof(GUISkin), typeof(AudioClip), typeof(Material), typeof(GameObject) };

	/// <summary>The inspector's part: each empty public asset field gets a blank asset named after it.</summary>
	internal static void Placeholders(Component c) {
		foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.GetValue(c) != null || Array.IndexOf(assetTypes, f.FieldType) < 0) continue;
			object asset;
			if (f.FieldType == typeof(GUIStyle)) asset = new GUIStyle { name = f.Name };
			else if (f.FieldType == typeof(GameObject)) asset = new GameObject(f.Name) { active = GameObject.makingAssets };
			else if (f.FieldType == typeof(Material)) asset = new Material { name = f.Name, mainTexture = new Texture { name = f.Name } };
			else { var o = (Object)Activator.CreateInstance(f.FieldType); o.name = f.Name; asset = o; }
			f.SetValue(c, asset);
		}
	}
}

public static class Application {
	public static string loadedLevelName = "";
	public static int loadedLevel;
	public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "game");
	/// <summary>
	/// Here this is always LinuxPlayer, and deviceType is always Desktop, whatever the machine.
	/// </summary>
	public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
	/// <summary>Takes effect at the end of the frame.</summary>
	public static void LoadLevel(string name) { Loop.pendingLevel = name; }
	public static void LoadLevel(int index) { LoadLevel(Loop.SceneName(index)); }
	/// <summary>
	/// Quit only raises a flag for the caller to check, and OpenURL only records the address, where
	/// Unity closes the player and opens the browser.
	/// </summary>
	public static void Quit() { Loop.quit = true; }
	public static void OpenURL(string url) { Loop.urls.Add(url); }
}

public enum RuntimePlatform { OSXWebPlayer, WindowsWebPlayer, LinuxPlayer }
public enum DeviceType { Unknown, Handheld, Console, Desktop }

public static class SystemInfo {
	public static DeviceType deviceType { get { return DeviceType.Desktop; } }
}

public static class Time {
	/// <summary>
	/// Fixed at 0.02 s here; in Unity deltaTime is the measured length of the last frame.
	/// </summary>
	public static float deltaTime { get { return 0.02f; } }
	public static float time { get; internal set; }
	public static float timeSinceLevelLoad { get; internal set; }
}

public static class Screen {
	/// <summary>
	/// The screen is always 800 x 500 here, where Unity reports the real window size.
	/// </summary>
	public static int width { get { return 800; } }
	public static int height { get { return 500; } }
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch {
	public Vector2 position;
	public TouchPhase phase;
}

/// <summary>Pixel coordinates with y upward.</summary>
public static class Input {
	public static Vector3 mousePosition { get; internal set; }
	public static Touch[] touches { get; internal set; } = new Touch[0];
	public static int touchCount { get { return touches.Length; } }
	internal static bool held, down;
	internal static Event frameEvent;
	internal static readonly HashSet<string> keys = new HashSet<string>();
	public static bool GetMouseButton(int button) { return button == 0 && held; }
	public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
	public static bool GetKeyDown(string key) { return keys.Contains(key); }
}

public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint }

public class Event {
	public static Event current;
	public EventType type;
	public int button;
	/// <summary>GUI coordinates, y downward.</summary>
	public Vector2 mousePosition;
	public bool isMouse { get { return type != EventType.Repaint; } }
}

public static class Debug {
	public static void Log(object message) { Console.Error.WriteLine(message); }
	public static void LogError(object message) { Console.Error.WriteLine(message); }
}
}
