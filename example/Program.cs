// The start: does Unity's part for the game's scripts and no more. It builds the scenes, prefabs and
// kept objects in code, turns the commands read from standard input into input frames, and prints
// the screen of the last frame after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Stands in for Unity's scene list, prefabs and player loop, so the game's scripts run from
/// console commands.
/// </summary>
public static class Game {
	/// <summary>The scenes and prefabs, named as the scripts load them.</summary>
	public static void Register() {
		// Loop.Scene numbers scenes in this order, so Menu is index 0 and Player.Die's reload by
		// index finds the right builder; Level and levelEditor share the LevelLoad builder.
		Scene<Menu>("Menu");
		Scene<MenuLevel>("menuLevel");
		Scene<MenuOptions>("options");
		Scene<MenuCredits>("credits");
		Scene<MenuHelp>("help");
		Scene<MenuOnline>("menuOnline");
		Scene<OnlineLevelMenu>("onlineLevelMenu");
		Scene<OnlineLevelSearch>("onlineLevelSearch");
		Scene<MatchMenu>("matchMenu");
		Scene<LevelList>("levelList");
		Scene<LevelLoad>("Level");
		Scene<LevelLoad>("levelEditor");
		Loop.Prefab("Room", go => {});
		Loop.Prefab("Block", go => { go.tag = "Block"; go.AddComponent<BoxCollider>(); go.AddComponent<Block>(); });
		Loop.Prefab("Player", go => { go.tag = "Player"; go.AddComponent<BoxCollider>(); go.AddComponent<Player>(); });
		Loop.Prefab("OverurningBall", go => { go.AddComponent<Rigidbody>(); go.AddComponent<SphereCollider>(); go.AddComponent<OverurningBall>(); });
	}

	/// <summary>
	/// Each scene is one new object named after T and holding a T, built when the scene loads,
	/// after the objects not kept are destroyed.
	/// </summary>
	private static void Scene<T>(string name) where T : Component {
		Loop.Scene(name, () => new GameObject(typeof(T).Name).AddComponent<T>());
	}

	/// <summary>A fresh engine with the kept Global and Music objects, then scene Menu.</summary>
	public static void Start() {
		// Reset must come before Register, because Reset clears the scene and prefab tables.
		Loop.Reset();
		Register();
		// Global's Awake sets Global.global and restores the saved options that Dialog and
		// Language read, so this object has to exist before any scene draws.
		var global = new GameObject("Global") { tag = "Global" };
		global.AddComponent<Global>();
		global.AddComponent<MyGPG>();
		global.AddComponent<Dialog>();
		var music = new GameObject("Music") { tag = "Music" };
		music.AddComponent<AudioSource>();
		// Clip lengths are seconds; isPlaying stays true for that long after Play.
		music.AddComponent<Music>().songs = new[] { new AudioClip { name = "song1", length = 150 }, new AudioClip { name = "song2", length = 180 } };
		// LoadLevel only queues the scene; Settle runs frames until it is loaded.
		Application.LoadLevel("Menu");
		Loop.Settle();
	}

	public static void Main() {
		Start();
		Print();
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Splitting on single spaces means a doubled space gives an empty word, which fails to
			// parse as a number.
			var words = line.Trim().Split(' ');
			// The invariant culture makes a dot the decimal separator in every locale, as in
			// "click 400 250.5".
			Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
			try {
				switch (words[0]) {
					case "click": Loop.Click(number(1), number(2)); break;
					case "drag": Loop.Drag(number(1), number(2), number(3), number(4)); break;
					case "key": Loop.Key(words[1]); break;
					// Substring(5) skips "type " and keeps the spaces that follow, so "type my
					// level" types "my level"; a bare "type" throws and is reported as a bad
					// command.
					case "type": Loop.Type(line.Trim().Substring(5)); break;
					// At the fixed 0.02 s frame, "wait 1" runs 50 frames, and "wait 0.01"
					// truncates to 0 frames.
					case "wait": Loop.Run((int)(number(1) / Time.deltaTime)); break;
					case "scene": Application.LoadLevel(words[1]); break;
					case "quit": return;
					// An empty line also lands here, and no frames are settled or printed.
					default: Console.WriteLine("commands: click X Y | drag X1 Y1 X2 Y2 | key escape | type TEXT | wait SECONDS | scene NAME | quit"); continue;
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException) {
				// The numbers are parsed before the Loop call, so a bad command has run no frames.
				Console.WriteLine("bad command: " + line);
				continue;
			}
			Loop.Settle();
			Print();
			// This check comes after Print, so the screen of the frame that asked to quit is still
			// shown.
			if (Loop.quit) { Console.WriteLine("The game quit."); return; }
		}
	}

	private static void Print() {
		Console.WriteLine("== scene " + Application.loadedLevelName);
		foreach (var d in Loop.drawn) Console.WriteLine("  " + d);
		// This lists the sources still playing, skipping any clip already heard since the last
		// print and any source while the volume is muted.
		var playing = Loop.objects.Select(o => o.GetComponent<AudioSource>())
			.Where(s => s && s.isPlaying && AudioListener.volume > 0 && !Loop.sounds.Contains(s.clip.name)).Select(s => s.clip.name + " (playing)");
		Console.WriteLine("sounds: " + string.Join(", ", Loop.sounds.Concat(playing)));
		if (Loop.urls.Count > 0) Console.WriteLine("opened: " + string.Join(", ", Loop.urls));
		Console.WriteLine("objects:");
		foreach (var o in Loop.objects)
			Console.WriteLine("  " + o.name + (o.active ? "" : " (inactive)") + " at " + o.transform.position + " rotation " + o.transform.rotation.eulerAngles);
		// Clearing these makes each print show only what happened since the previous command.
		Loop.sounds.Clear();
		Loop.urls.Clear();
	}
}
