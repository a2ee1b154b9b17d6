// Stand-in for Google Play Games (GooglePlayGames.BasicApi.Multiplayer): turn-based matches taken from
// the inbox in turn, and their outcomes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace GooglePlayGames.BasicApi.Multiplayer {

public class TurnBasedClient {
	private readonly List<TurnBasedMatch> inbox;
	private int next;
	/// <summary>The outcome that Finish recorded, by match id.</summary>
	public readonly Dictionary<string, MatchOutcome> outcomes = new Dictionary<string, MatchOutcome>();

	internal TurnBasedClient(XmlElement data) {
		inbox = data.SelectNodes("match").Cast<XmlElement>().Select(m => new TurnBasedMatch {
			MatchId = m.GetAttribute("id"),
			Status = (TurnBasedMatch.MatchStatus)Enum.Parse(typeof(TurnBasedMatch.MatchStatus), m.GetAttribute("status")),
			Data = Encoding.UTF8.GetBytes(m.GetAttribute("data")),
			SelfParticipantId = data.GetAttribute("id"),
			Participants = m.SelectNodes("participant").Cast<XmlElement>()
				.Select(p => new Participant { ParticipantId = p.GetAttribute("id"), DisplayName = p.GetAttribute("name") }).ToList()
		}).ToList();
	}

	/// <summary>Hands the inbox's matches one after another, as if the player picked each in turn.</summary>
	public void AcceptFromInbox(Action<bool, TurnBasedMatch> callback) {
		// The match is chosen here by rotation, with no inbox shown, where Play Games lets the
		// player pick one.
		callback(true, inbox[next++ % inbox.Count]);
	}

	public void Finish(TurnBasedMatch match, byte[] data, MatchOutcome outcome, Action<bool> callback) {
		match.Data = data;
		match.Status = TurnBasedMatch.MatchStatus.Complete;
		outcomes[match.MatchId] = outcome;
		// Finish succeeds here at once; in Play Games the callback comes after the server answers.
		callback(true);
	}
}

public class TurnBasedMatch {
	public enum MatchStatus { Active, AutoMatching, Cancelled, Complete, Expired, Unknown, Deleted }
	public string MatchId { get; internal set; }
	public byte[] Data { get; internal set; }
	public MatchStatus Status { get; internal set; }
	public string SelfParticipantId { get; internal set; }
	public List<Participant> Participants { get; internal set; }
}

public class Participant {
	public string ParticipantId { get; internal set; }
	public string DisplayName { get; internal set; }
}

public class MatchOutcome {
	public enum ParticipantResult { Unset, None, Win, Loss, Tie }
	private readonly Dictionary<string, ParticipantResult> results = new Dictionary<string, ParticipantResult>();

	public void SetParticipantResult(string participantId, ParticipantResult result, uint placement) { results[participantId] = result; }
	public ParticipantResult GetResultFor(string participantId) {
		ParticipantResult result;
		return results.TryGetValue(participantId, out result) ? result : ParticipantResult.Unset;
	}
}
}
