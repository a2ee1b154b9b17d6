/*
 * Checks the MyUtils helpers and the Music player: nearest tagged object searches over blocks
 * built by the Block helper, time formatting, turning screen points into GUI points, touch buttons
 * polled by a Probe component on every GUI pass, and keeping a single music player. The
 * scene-based tests begin with Loop.Reset or Game.Start so that objects from earlier tests don't
 * take part.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class UtilsTests : GameTest {
	private static Transform Block(float x, float y, Transform parent) {
		// The name includes the position so that a failing Assert.Same shows which block was
		// returned.
		var block = new GameObject("block " + x + " " + y) { tag = "Block" };
		block.AddComponent<BoxCollider>();
		block.AddComponent<Block>();
		block.transform.position = new Vector3(x, y, 0);
		block.transform.parent = parent;
		return block.transform;
	}

	[Fact]
	public void TheNearestTaggedObjectByDistanceLeavesOutItselfAndIgnore() {
		Loop.Reset();
		var self = Block(0, 0, null);
		var ignore = Block(1, 0, null);
		var near = Block(0, 2, null);
		Block(5, 5, null);
		// Distances are 1 for ignore, 2 for near and about 7.07 for the far block, so near only
		// wins if self and ignore are both left out.
		Assert.Same(near, MyUtils.GetNearestTaggedObjectOld("Block", self, ignore));
	}

	[Fact]
	public void TheNearestTaggedObjectByRaysLeavesOutChildrenAndIgnore() {
		Loop.Reset();
		var self = new GameObject("self").transform;
		// This block is a child of self at distance 1; since it is closer than near at distance 3,
		// the test fails unless children are excluded.
		Block(1, 0, self);
		var ignore = Block(-2, 0, null);
		var near = Block(0, 3, null);
		Block(0, -6, null);
		Assert.Same(near, MyUtils.GetNearestTaggedObject("Block", self, ignore));
	}

	[Fact]
	public void TheNearestBrotherIsTheClosestBlockUnderTheSameParent() {
		Loop.Reset();
		var room = new GameObject("room").transform;
		var self = Block(0, 0, room);
		var ignore = Block(1, 0, room);
		// The nested block at distance 2 sits under another block at distance 4, so the search
		// must include grandchildren of the room.
		var nested = Block(0, 2, Block(0, 4, room));
		// This block is closer at distance 1 but lies outside the room, so it must not be chosen.
		Block(0, 1, null);
		Assert.Same(nested, MyUtils.GetNearestBrother(self, ignore));
	}

	[Fact]
	public void TimeToStringGivesMinutesSecondsAndMilliseconds() {
		// 75.5 seconds is 1 minute, 15 seconds and 500 milliseconds.
		Assert.Equal("01:15:500", MyUtils.TimeToString(75.5f));
		// Negative times and NaN both format as all zeros.
		Assert.Equal("00:00:000", MyUtils.TimeToString(-3));
		Assert.Equal("00:00:000", MyUtils.TimeToString(float.NaN));
	}

	[Fact]
	public void ResizePointTurnsAScreenPointIntoGuiCoordinates() {
		// The y axis is flipped between screen and GUI coordinates: 400 becomes 100 while x stays
		// 100.
		Assert.Equal(new Vector2(100, 100), MyUtils.ResizePoint(new Vector2(100, 400)));
		Assert.Equal(800, MyUtils.w);
		Assert.Equal(0, MyUtils.b);
	}

	private class Probe : MonoBehaviour {
		public List<string> log = new List<string>();
		public void OnGUI() {
			var rect = new Rect(100, 100, 50, 50);
			if (MyUtils.MultitouchButton(rect, null, null)) log.Add("held");
			if (MyUtils.MultitouchButtonOnce(rect, null, null)) log.Add("once");
			if (MyUtils.MultitouchButtonUp(rect, null, null)) log.Add("up");
		}
	}

	[Fact]
	public void TouchButtonsAreHeldPressedOnceAndReleasedOnce() {
		Game.Start();
		var probe = new GameObject("probe").AddComponent<Probe>();
		Loop.Click(120, 120);
		// Over one click inside the rectangle, the held button reports on two GUI passes, the once
		// button only on the first, and the up button once on release.
		Assert.Equal(new[] { "held", "once", "held", "up" }, probe.log);
		probe.log.Clear();
		Loop.Click(300, 300);
		// A click outside the rectangle triggers none of the three buttons.
		Assert.Empty(probe.log);
	}

	[Fact]
	public void OneMusicPlayerIsKeptAndPlaysSongsOneAfterAnother() {
		Game.Start();
		var music = Find("Music").GetComponent<Music>();
		Assert.True(music.first);
		Assert.Contains(Loop.sounds, s => s.StartsWith("song"));
		var second = new GameObject("Music") { tag = "Music" };
		second.AddComponent<AudioSource>();
		second.AddComponent<Music>();
		// The audio thread may filter before the first Update.
		second.GetComponent<Music>().OnAudioFilterRead(new float[4], 2);
		Open("help");
		// After a scene change only the first player is left, so the duplicate created above has
		// been removed.
		Assert.Same(music, GameObject.FindGameObjectsWithTag("Music").Single().GetComponent<Music>());
		music.songs = new[] { new AudioClip { name = "short", length = 0.1f } };
		Loop.sounds.Clear();
		// This runs about 180 seconds of frames; with a 0.1 second song, at least ten plays show
		// that the player starts the next song each time one ends.
		Loop.Run((int)(180 / Time.deltaTime));
		Assert.True(Loop.sounds.Count(s => s == "short") >= 10);
	}
}
