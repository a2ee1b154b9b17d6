/*
 * xUnit tests that start the game, load built-in or saved XML levels and check the loaded elements
 * and rooms, the saved-level list and its scrolling, and what the overturning ball does. They run
 * frames and then inspect Loop.objects, EditorElement.elements and the drawn GUI. Saved levels are
 * written into the test's own Levels folder before Game.Start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {
	/// <summary>
	/// The name and the user-level flag must be set before the scene opens, because loading reads
	/// them.
	/// </summary>
	private static void Play(string level, bool userLevel) {
		Levels.currentLevelName = level;
		Levels.isUserLevel = userLevel;
		Open("Level");
	}

	[Fact]
	public void LevelOneLoadsWithIdsFromZeroInsideItsRooms() {
		Game.Start();
		Open("Level");
		Play("1x1", false);
		Assert.True(Levels.ready);
		Assert.False(Global.global.loading);
		// Seven elements numbered 0 through 6 in load order.
		Assert.Equal(Enumerable.Range(0, 7), EditorElement.elements.Select(e => e.id));
		Assert.Equal("Room(Clone)", Player.player.MyRoom().name);
		// The stub's GetComponentsInChildren also returns the room's own components, so one is
		// subtracted for the room's own EditorElement, leaving its three elements.
		Assert.Equal(3, Player.player.MyRoom().GetComponentsInChildren(typeof(EditorElement)).Length - 1);
	}

	[Fact]
	public void TestTrialLoadsOnceThenTheSavedLevel() {
		SaveLevel("mine", "<element type='Block' x='1' y='2' />");
		SaveLevel("TestTrial", "<element type='Player' x='3' />");
		Game.Start();
		Levels.currentLevelName = "mine";
		// With loadOld set, the editor opens TestTrial instead of mine the first time, then clears
		// the flag.
		LevelLoad.loadOld = true;
		Open("levelEditor");
		Assert.Equal("Player(Clone)", EditorElement.elements.Single().name);
		Assert.False(LevelLoad.loadOld);
		Open("levelEditor");
		// The Block saved at x=1, y=2, printed by Vector3.ToString to one decimal.
		Assert.Equal("(1.0, 2.0, 0.0)", EditorElement.elements.Single().transform.position.ToString());
	}

	[Fact]
	public void TheLevelListLeavesOutTestTrialAndOpensARowInTheEditor() {
		SaveLevel("alpha", "<element type='Block' x='4' />");
		SaveLevel("beta", "<element type='Block' x='5' />");
		// An empty TestTrial file that the list must leave out.
		SaveLevel("TestTrial", "");
		Game.Start();
		Open("levelList");
		// Sorted, so the check does not depend on the order in which the list draws its rows.
		var rows = Loop.drawn.Where(d => d.kind == "Button").Select(d => d.text).OrderBy(t => t);
		Assert.Equal(new[] { "alpha", "beta" }, rows);
		var first = Loop.drawn.First(d => d.kind == "Button").text;
		// The point of the first row; its text was taken just before, to compare with the level
		// that opens.
		Click(400, 155);
		Assert.Equal("levelEditor", Application.loadedLevelName);
		Assert.Equal(first, Levels.currentLevelName);
		// Both alpha and beta hold one Block, so Single holds whichever row is first.
		Assert.Single(EditorElement.elements);
	}

	[Fact]
	public void TheLevelListScrollsNoFurtherThanItsRows() {
		for (int i = 0; i < 8; i++) SaveLevel("level" + i, "");
		Game.Start();
		Open("levelList");
		var list = Find("LevelList").GetComponent<LevelList>();
		// With eight levels, dragging up 250 stops the offset at 150, and dragging down 300 brings
		// it back to 0.
		Loop.Drag(400, 300, 400, 50);
		Assert.Equal(150, list.offset);
		Loop.Drag(400, 100, 400, 400);
		Assert.Equal(0, list.offset);
	}

	[Fact]
	public void TheBallTurnsOverABlockOfThePlayersRoomAndThePlayer() {
		Game.Start();
		Play("1x1", false);
		Loop.Run(50);
		Assert.Null(Find("OverurningBall(Clone)"));
		Assert.NotNull(Find("explosionFX(Clone)"));
		// An exact comparison with 180 works because the stub rounds eulerAngles to 0.1 degree.
		var turned = Loop.objects.Where(o => o.transform.rotation.eulerAngles.z == 180).Select(o => o.name + " " + o.transform.position);
		// In the order of Loop.objects: the Player at x = -2 and the Block at the origin.
		Assert.Equal(new[] { "Player(Clone) (-2.0, 0.0, 0.0)", "Block(Clone) (0.0, 0.0, 0.0)" }, turned);
	}

	[Fact]
	public void ABlockOfAnotherRoomTurnsOverWithoutThePlayer() {
		// Two rooms, the Player in the first, a Block at x = 9 in the second, and the ball at x =
		// 9, y = 5.
		SaveLevel("other", "<element type='Room'><element type='Player' /></element><element type='Room' x='9'><element type='Block' x='9' /></element><element type='OverurningBall' x='9' y='5' rx='90' />");
		Game.Start();
		Play("other", true);
		Loop.Run(10);
		Assert.Equal(180, Find("Block(Clone)").transform.rotation.eulerAngles.z);
		Assert.Equal(0, Player.player.transform.rotation.eulerAngles.z);
		Assert.NotNull(Find("explosionFX(Clone)"));
	}

	[Fact]
	public void TheBallHittingThePlayerRestartsTheLevel() {
		SaveLevel("trap", "<element type='Room'><element type='Player' /></element><element type='OverurningBall' y='5' rx='90' />");
		Game.Start();
		Play("trap", true);
		var first = Player.player;
		Loop.Run(5);
		// The restart builds a new Player, which is not turned over, and the ball is there again.
		Assert.NotSame(first, Player.player);
		Assert.Equal(0, Player.player.transform.rotation.eulerAngles.z);
		Assert.NotNull(Find("OverurningBall(Clone)"));
	}
}
