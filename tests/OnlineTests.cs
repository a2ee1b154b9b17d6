/*
 * Drives the game through simulated clicks, key presses, drags and typing to check the online
 * level browser, search filters, login from the options, connection errors and turn-based matches.
 * Each test starts a stubbed server (or none), starts the game and reads results from what was
 * drawn, the loaded scene and the static state of the menus and the Play Games layer. Card reads
 * the title of the card currently shown. OpenOnlineLevels opens the online menu, which later tests
 * reach again through Open("menuOnline"), and then the browser.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using Xunit;

public class OnlineTests : GameTest {
	private void OpenOnlineLevels() {
		Game.Start();
		Click(557, 330);
		Click(400, 250);
	}

	/// <summary>
	/// The current card title is the first drawn label at x 325; First throws if no card is shown,
	/// so a missing card fails the test.
	/// </summary>
	private static string Card() { return Loop.drawn.First(d => d.kind == "Label" && d.rect.x == 325).text; }

	[Fact]
	public void LoginAndLogoutFromTheOptions() {
		Game.Start();
		Open("options");
		Click(400, 319);
		Assert.True(MyGPG.ok);
		// "p1" is the local player id that the match tests later look up in the match outcome.
		Assert.Equal("p1", MyGPG.id);
		Assert.True(Shows("LOGOUT"));
		Click(400, 319);
		Assert.False(MyGPG.ok);
		Assert.True(Shows("LOGIN"));
	}

	[Fact]
	public void TheFirstCardPlaysAsAWebLevel() {
		StartServer();
		OpenOnlineLevels();
		Assert.Equal("TOWER", Card());
		Assert.True(Shows("by Ada"));
		Assert.True(Shows("Blocks piled high.\n30 likes"));
		Click(400, 406);
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.True(Levels.fromTheWeb);
		Assert.Equal(2, Levels.onlineId);
		// Four block or player clones in the editor show that the web level's contents were
		// loaded, not just its scene.
		Assert.Equal(4, EditorElement.elements.Count(e => e.name == "Block(Clone)" || e.name == "Player(Clone)"));
	}

	[Fact]
	public void ArrowsAndSwipesMoveBetweenCards() {
		StartServer();
		OpenOnlineLevels();
		Click(700, 250);
		Assert.Equal("TWIN ROOMS", Card());
		Loop.Drag(200, 250, 600, 250);
		Loop.Settle();
		Assert.Equal("TOWER", Card());
		// The left arrow on the first card leaves it in place.
		Click(100, 250);
		Assert.Equal("TOWER", Card());
	}

	[Fact]
	public void DeleteShowsOnOwnLevelsAndRemovesTheLevel() {
		StartServer();
		OpenOnlineLevels();
		// The delete button at x 520 is drawn for TOWER, the first card, which belongs to the
		// player.
		Assert.Contains(Loop.drawn, d => d.text == "deleteButton" && d.rect.x == 520);
		Click(540, 340);
		Assert.Equal("TWIN ROOMS", Card());
		Assert.DoesNotContain(Loop.drawn, d => d.text == "deleteButton" && d.rect.x == 520);
		// TOWER must be gone from every drawn text, not only from the current card.
		Assert.DoesNotContain(Loop.drawn, d => d.text == "TOWER");
	}

	[Fact]
	public void SearchAndTheFiltersListWhatTheirNamesSay() {
		StartServer();
		Game.Start();
		Open("onlineLevelSearch");
		Loop.Type("step");
		Click(552, 127);
		Assert.Equal("SMALL STEP", Card());
		Assert.False(Shows("rightArrowMenu"));
		// Each entry pairs a filter button's position with the order and criterion it must set and
		// the title expected first.
		var buttons = new[] {
			new { x = 247, y = 182, order = "newest", crit = "", first = "SMALL STEP" },
			new { x = 552, y = 182, order = "mostpopular", crit = "", first = "TOWER" },
			new { x = 247, y = 252, order = "highrating", crit = "", first = "TOWER" },
			new { x = 552, y = 252, order = "mostpopularever", crit = "", first = "TOWER" },
			new { x = 247, y = 322, order = "newest", crit = "favorites", first = "SMALL STEP" },
			new { x = 552, y = 322, order = "newest", crit = "my", first = "SMALL STEP" } };
		foreach (var b in buttons) {
			Open("onlineLevelSearch");
			Click(b.x, b.y);
			// All three values are joined into one string, so a failure shows which part differs
			// for that button.
			Assert.Equal(b.order + " " + b.crit + " " + b.first, OnlineLevelMenu.order + " " + OnlineLevelMenu.crit + " " + Card());
		}
		Click(700, 250);
		Assert.Equal("TOWER", Card());
		// A second right click on the last card of the "my" list stays on TOWER.
		Click(700, 250);
		Assert.Equal("TOWER", Card());
	}

	[Fact]
	public void NoLevelsAfterASearchReturnsToTheSearchScreen() {
		StartServer();
		Game.Start();
		Open("onlineLevelSearch");
		Loop.Type("zzz");
		Click(552, 127);
		Assert.True(Shows("No levels found."));
		Click(400, 290);
		Assert.Equal("onlineLevelSearch", Application.loadedLevelName);
	}

	[Fact]
	public void NoConnectionReturnsToTheOnlineMenu() {
		OpenOnlineLevels();
		Assert.True(Shows("No connection to the server."));
		Click(400, 290);
		Assert.Equal("menuOnline", Application.loadedLevelName);
	}

	[Fact]
	public void AServerErrorShowsNoConnectionInTheBrowserAndTheMatch() {
		var data = Path.Combine(Application.persistentDataPath, "nameless.xml");
		// The level and game entries have ids but no other attributes; the test expects this data
		// to show the same message as having no server.
		File.WriteAllText(data, "<data><level id=\"1\" /><game id=\"1\" level=\"1\" /></data>");
		StartServer(data);
		OpenOnlineLevels();
		Assert.True(Shows("No connection to the server."));
		Click(400, 290);
		Assert.Equal("menuOnline", Application.loadedLevelName);
		// The loading flag must be cleared after the error, or the online menu could not open the
		// match.
		Assert.False(Global.global.loading);
		Click(610, 250);
		Assert.True(Shows("No connection to the server."));
		Click(400, 290);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TheMatchShowsTheOpponentAndResigningRecordsALoss() {
		// Comma decimals on the device; the server's times have dot decimals.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		StartServer();
		Game.Start();
		Click(557, 330);
		Click(610, 250);
		Assert.Equal("matchMenu", Application.loadedLevelName);
		Assert.True(Shows("Twin Rooms"));
		// The opponent's time shows as 00:42:250, so it must be read with dot decimals although
		// the current culture uses commas.
		Assert.True(Shows("Bruno 00:42:250"));
		Loop.Key("escape");
		Loop.Settle();
		Assert.True(Shows("Resign this match?"));
		Click(483, 306);
		Assert.Equal("Menu", Application.loadedLevelName);
		// The outcome is stored under the match id "m1"; resigning gives the local player "p1" a
		// loss and "p2" a win.
		var outcome = PlayGamesPlatform.Instance.TurnBased.outcomes["m1"];
		Assert.Equal(MatchOutcome.ParticipantResult.Loss, outcome.GetResultFor("p1"));
		Assert.Equal(MatchOutcome.ParticipantResult.Win, outcome.GetResultFor("p2"));
		Assert.Equal(TurnBasedMatch.MatchStatus.Complete, MyGPG.myMatch.Status);
	}

	[Fact]
	public void ACompleteMatchShowsBothTimesAndTheWinnerOrTheLoser() {
		StartServer();
		Game.Start();
		Open("menuOnline");
		Click(610, 250);
		Click(250, 406);
		Click(483, 306);
		Open("menuOnline");
		Click(610, 250);
		Assert.True(Shows("You won!"));
		// Once the match is complete, both players' times are drawn along with the result line.
		Assert.True(Shows("Bruno 01:01:000"));
		Assert.True(Shows("Ada 00:58:750"));
		Open("menuOnline");
		Click(610, 250);
		Assert.True(Shows("You lost!"));
		Loop.Key("escape");
		Loop.Settle();
		// Escape on a finished match leaves straight to the main menu without asking to resign.
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
