using System.Text;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// Play Games sign-in and the turn-based match being played; sits on the Global object.
/// </summary>
[System.Serializable]
public class MyGPG : MonoBehaviour
{

//signed in, the player's id and id token
public static bool ok;
public static string id = "";
public static string myidtoken = "";
//the two server game ids of the match, in the order of its Data
public static string match = "";
public static string match2 = "";
public static TurnBasedMatch myMatch;
//last server reply, for debugging
public static string lastReply = "";

public virtual void  Awake (){
	PlayGamesPlatform.Activate();
}

public virtual void  Login (){
	Social.localUser.Authenticate((bool success) => {
		ok = success;
		if(success) {
			id = Social.localUser.id;
			myidtoken = PlayGamesPlatform.Instance.GetIdToken();
		}
	});
}

public virtual void  Logout (){
	PlayGamesPlatform.Instance.SignOut();
	ok = false;
	id = "";
	myidtoken = "";
}

/// <summary>
/// Match Data holds the two server game ids as "game;game2".
/// </summary>
public static void OnMatchStarted (bool success, TurnBasedMatch match){
	if(!success) return;
	myMatch = match;
	string[] games = Encoding.UTF8.GetString(match.Data).Split(';');
	MyGPG.match = games[0];
	MyGPG.match2 = games[1];
	Application.LoadLevel("matchMenu");
}

}
