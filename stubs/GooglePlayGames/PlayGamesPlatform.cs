// Stand-in for Google Play Games (GooglePlayGames): sign-in of the one local player of inbox.xml, the
// id token, and the turn-based client over the matches of that file.
using System;
using System.IO;
using System.Xml;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {

public class PlayGamesPlatform : ISocialPlatform {
	/// <summary>A test may put a new one in place to start again from the file.</summary>
	public static PlayGamesPlatform Instance { get; set; } = new PlayGamesPlatform();
	private readonly PlayGamesLocalUser user;

	public PlayGamesPlatform() {
		var data = new XmlDocument();
		data.Load(Path.Combine(AppContext.BaseDirectory, "inbox.xml"));
		user = new PlayGamesLocalUser { id = data.DocumentElement.GetAttribute("id"), userName = data.DocumentElement.GetAttribute("name") };
		TurnBased = new TurnBasedClient(data.DocumentElement);
	}

	public static PlayGamesPlatform Activate() {
		Social.Active = Instance;
		return Instance;
	}

	public ILocalUser localUser { get { return user; } }
	public TurnBasedClient TurnBased { get; private set; }
	public void SignOut() { user.authenticated = false; }
	public string GetIdToken() { return user.authenticated ? "idtoken-" + user.id : ""; }
}

public class PlayGamesLocalUser : ILocalUser {
	public bool authenticated { get; internal set; }
	public string id { get; internal set; }
	public string userName { get; internal set; }
	/// <summary>Sign-in always succeeds, at once.</summary>
	public void Authenticate(Action<bool> callback) {
		authenticated = true;
		callback(true);
	}
}
}
