/*
 * xUnit tests that drive the menus with clicks at screen points, drags and keys. Each then checks
 * the loaded scene name, the drawn texts and rects, and the sounds and URLs that Loop records.
 * Calling Game.Start a second time in a test checks that settings saved in PlayerPrefs survive a
 * restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	[Fact]
	public void PlayOpensTheLevelSelect() {
		Game.Start();
		// The point of the Play button on the main menu.
		Click(400, 272);
		Assert.Equal("menuLevel", Application.loadedLevelName);
		Assert.Contains("menuClick", Loop.sounds);
	}

	[Fact]
	public void ButtonsWaitForTheFadeIn() {
		Game.Start();
		Application.LoadLevel("Menu");
		// Only one frame has run since the load, so the fade-in has not ended and the click is
		// ignored.
		Loop.Frame();
		Click(400, 272);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ExitPromptClosesOnNoOpensOnEscapeAndQuitsOnYes() {
		Game.Start();
		Click(660, 240);
		Assert.True(Shows("Are you sure you want to exit?"));
		// The No button closes the prompt; the Yes button, further right, quits.
		Click(317, 300);
		Assert.False(Shows("Are you sure you want to exit?"));
		Loop.Key("escape");
		Loop.Settle();
		Assert.True(Shows("Are you sure you want to exit?"));
		Click(483, 300);
		Assert.True(Loop.quit);
	}

	[Fact]
	public void RateUsShowsOnTheThirdVisitOnly() {
		Game.Start();
		// Game.Start is the first visit and each Open one more, so the prompt shows only on the
		// third visit, not the second or fourth.
		Assert.False(Find("rateUsGUI").active);
		Open("Menu");
		Assert.False(Find("rateUsGUI").active);
		Open("Menu");
		Assert.True(Find("rateUsGUI").active);
		Open("Menu");
		Assert.False(Find("rateUsGUI").active);
	}

	[Fact]
	public void LevelOneStartsLevelAndBackReturnsToMenu() {
		Game.Start();
		Open("menuLevel");
		Assert.True(Shows("STAGE 1"));
		Click(260, 230);
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal("1x1", Levels.currentLevelName);
		Open("menuLevel");
		Click(400, 406);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ALevelIsLockedUntilItsPrefSaysUnlocked() {
		// Only 1x1 and the level unlocked here draw buttons; the three others on the page at x 0
		// to 800 draw locks.
		PlayerPrefs.SetString("1x3", "Unlocked");
		Game.Start();
		Open("menuLevel");
		var buttons = Loop.drawn.Where(d => d.kind == "Button").Select(d => d.text).ToList();
		Assert.Equal(new[] { "1", "3" }, buttons);
		Assert.Equal(3, Loop.drawn.Count(d => d.text == "lock" && d.rect.x > 0 && d.rect.x < 800));
	}

	[Fact]
	public void SwipeAndArrowsTurnTheStagePages() {
		Game.Start();
		Open("menuLevel");
		// A 300-pixel swipe to the left turns to stage 2; the 50-pixel drag later is too short to
		// turn.
		Loop.Drag(600, 250, 300, 250);
		Loop.Settle();
		Assert.Equal(2, Levels.currentStage);
		Click(700, 250);
		Assert.Equal(3, Levels.currentStage);
		Click(100, 250);
		Assert.Equal(2, Levels.currentStage);
		Loop.Drag(300, 250, 350, 250);
		Loop.Settle();
		Assert.Equal(2, Levels.currentStage);
	}

	[Fact]
	public void AudioOffSilencesTheClicksAndIsKeptAfterARestart() {
		Game.Start();
		Open("options");
		Click(550, 169);
		Assert.True(Shows("OFF"));
		// Turning audio off sets the listener volume to 0.
		Assert.Equal(0, AudioListener.volume);
		// Cleared so that only the sounds of the next click are counted.
		Loop.sounds.Clear();
		Click(400, 406);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Empty(Loop.sounds);
		// A restart reads the audio setting back from the saved prefs.
		Game.Start();
		Open("options");
		Assert.True(Shows("OFF"));
	}

	[Fact]
	public void TheLanguageCycleWrapsAndIsKeptAfterARestart() {
		Game.Start();
		Open("options");
		// One click goes from English to Italiano; after the restart a second click wraps back to
		// English.
		Click(550, 244);
		Assert.True(Shows("Italiano"));
		Assert.True(Shows("OPZIONI"));
		Game.Start();
		Open("help");
		Assert.True(Shows("AIUTO"));
		Open("options");
		Click(550, 244);
		Assert.True(Shows("English"));
	}

	[Fact]
	public void CreditsShowTheirTextAndTheSiteButtonOpensTheSite() {
		Game.Start();
		Open("credits");
		Assert.True(Shows("CREDITS"));
		Click(400, 345);
		// Loop.urls records each URL the game opens.
		Assert.Equal(new[] { "http://www.studio.example" }, Loop.urls);
	}

	[Fact]
	public void HelpShowsItsTitleAndText() {
		Game.Start();
		Open("help");
		Assert.True(Shows("HELP"));
		Assert.Contains(Loop.drawn, d => d.kind == "Label" && d.text.StartsWith("Turn the rooms over"));
		Loop.Key("escape");
		Loop.Settle();
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TheEditorButtonOfTheOnlineMenuOpensTheLevelEditor() {
		Game.Start();
		Click(557, 330);
		Assert.True(Shows("CUSTOM LEVELS"));
		Click(190, 250);
		Assert.Equal("levelEditor", Application.loadedLevelName);
	}

	[Fact]
	public void TheLoadingLabelShowsWhileLoading() {
		Game.Start();
		// Set directly, then one frame draws the label.
		Global.global.loading = true;
		Loop.Frame();
		Assert.True(Shows("LOADING..."));
	}
}
