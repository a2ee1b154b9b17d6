/*
 * Base class for the xUnit tests. Its constructor points persistentDataPath at a new temporary
 * folder with a Levels subfolder, resets the static game state the tests change, and sets the
 * server URL to port 1. StartServer takes the next port from a shared counter and points
 * Global.serverUrl at it. Dispose stops any server, puts back the culture and deletes the folder.
 * Parallel runs are turned off because all of this state is static.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game for each test, with its own saved data and, when asked, its own server.</summary>
public abstract class GameTest : IDisposable {
	private static int nextPort = 18090;
	private GameServer server;
	/// <summary>
	/// Captured when the test is built, so Dispose can put back whatever culture the test switches
	/// to.
	/// </summary>
	private readonly CultureInfo culture = CultureInfo.CurrentCulture;

	protected GameTest() {
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid());
		Directory.CreateDirectory(Application.persistentDataPath + "/Levels");
		Levels.currentStage = 1;
		Levels.currentLevelName = "";
		Levels.fromTheWeb = false;
		Levels.isUserLevel = false;
		LevelLoad.loadOld = false;
		MyGPG.ok = false;
		PlayGamesPlatform.Instance = new PlayGamesPlatform();
		// Port 1 on localhost until StartServer is called, so a test without a server never
		// reaches another test's server.
		Global.serverUrl = "http://localhost:1/";
	}

	protected void StartServer(string dataFile = null) {
		int port = nextPort++;
		server = new GameServer(port, dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.xml"));
		Global.serverUrl = "http://localhost:" + port + "/";
	}

	protected static void Open(string scene) {
		Application.LoadLevel(scene);
		Loop.Settle();
	}

	protected static void Click(float x, float y) {
		Loop.Click(x, y);
		Loop.Settle();
	}

	protected static bool Shows(string text) { return Loop.drawn.Any(d => d.text == text); }

	protected static void SaveLevel(string name, string elements) {
		File.WriteAllText(Application.persistentDataPath + "/Levels/" + name + ".xml", "<level>" + elements + "</level>");
	}

	protected static GameObject Find(string name) { return Loop.objects.FirstOrDefault(o => o.name == name); }

	public void Dispose() {
		if (server != null) server.Stop();
		CultureInfo.CurrentCulture = culture;
		Directory.Delete(Application.persistentDataPath, true);
	}
}
