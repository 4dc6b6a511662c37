/*
 * Flies short runs with the Flight helpers and checks what OverController records: the last run's
 * positions, rotations and events, the best run kept in a save slot and flown by the ghost, and
 * replay playback. FlyAndLand is the shared setup, leaving the game back on the main menu with a
 * finished run; StartReplay opens the replay screen and starts the chosen replay. During replays
 * the tests also check the screen recording, the camera, and the time scale changed by number
 * keys.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ReplayTests
{
	// A short run with a somersault, ended by the chute, then back to the main menu.
	static OverController FlyAndLand(bool keepPrefs = false)
	{
		Flight.Launch(keepPrefs: keepPrefs);
		Host.Frames(20);
		// A vertical swipe performs the somersault.
		Flight.Swipe(0, 200);
		Host.Frames(60);
		// Escape pulls the chute and ends the run.
		Input.PressKey(KeyCode.Escape);
		Flight.UntilMenu(600);
		Input.PressKey(KeyCode.Escape);
		Host.Frames(2);
		// The OverController found on the menu holds the recorded flight.
		return Host.Find<OverController>();
	}

	static void StartReplay(string button, int after = 120)
	{
		Host.Click("icon_replay");
		Host.Click(button);
		Host.Frames(3);
		// Replay mode must be on before the replay is driven.
		Assert.True(OverController.replayMode);
		Flight.Tap(55, after);
	}

	[Fact]
	public void TheFlightIsRecordedWithItsEvents()
	{
		OverController keeper = FlyAndLand();
		Assert.True(OverController.lastFlight);
		// Positions are sampled, not taken every frame, so a range is checked; rotations are kept
		// one per position.
		Assert.InRange(keeper.lastFlightPositions.Count, 40, 400);
		Assert.Equal(keeper.lastFlightPositions.Count, keeper.lastFlightRotations.Count);
		// Two events are recorded, coded 1 and then 4, and the first has the smaller x.
		Assert.Equal(new[] { 1, 4 }, keeper.lastFlightEvents.Select(e => (int)e.y).ToArray());
		Assert.True(keeper.lastFlightEvents[0].x < keeper.lastFlightEvents[1].x);
	}

	[Fact]
	public void TheBestRunIsKeptAndTheGhostFliesItNextTime()
	{
		FlyAndLand();
		// The finished run becomes the level-0 best, kept in slot 0.
		Assert.Equal(1, PlayerPrefs.GetInt("saveslotFilled0"));
		Host.Boot(keepPrefs: true);
		OverController keeper = Host.Find<OverController>();
		// The saved flight and its two events are loaded at boot.
		Assert.True(OverController.savedFlight);
		Assert.Equal(2, keeper.savedFlightEvents.Count);

		Flight.Launch(keepPrefs: true);
		Ghost ghost = GameObject.Find("ghost").GetComponent<Ghost>();
		// With a saved flight, the ghost is active and enabled in the next run.
		Assert.True(ghost.gameObject.active && ghost.enabled);
		bool flipped = false;
		// Over 100 frames the ghost must enter Flip at least once, replaying the somersault.
		for (int i = 0; i < 100; i++)
		{
			Host.Frames(1);
			flipped |= ghost.movementState == Ghost.MovementState.Flip;
		}
		Assert.True(flipped);
		// The ghost stays within 5 units of the saved position at its flightCounter index.
		Assert.True(Vector3.Distance(ghost.transform.position, keeper.savedFlightPositions[ghost.flightCounter]) < 5);
		// Its pointer is visible, with alpha above zero.
		Assert.True(ghost.wingsuitPointer.renderer.material.color.a > 0);
	}

	[Fact]
	public void ReplayScreenOffersWhatExistsAndSavesTheLastRunToTheLevelSlot()
	{
		Host.Boot();
		Host.Click("icon_replay");
		// On a fresh start all three replay kinds are missing.
		Host.Expect("NO LAST RUN FOR THIS LEVEL");
		Host.Expect("NO PLAYER SAVED REPLAY");
		Host.Expect("NO BEST RUN FOR THIS LEVEL");

		FlyAndLand(keepPrefs: true);
		Host.Click("icon_replay");
		Host.Expect("Button: VIEW BEST RUN REPLAY");
		// The player's save for level 0 goes to slot 80, apart from the best run in slot 0.
		Host.Click("SAVE LAST RUN REPLAY (1 slot per level)");
		Host.Expect("LAST RUN HAS BEEN SAVED");
		Assert.Equal(1, PlayerPrefs.GetInt("saveslotFilled80"));
		// The next level has neither kind of replay.
		Host.Click("arrowTexture");
		Host.Expect("Label: CANYON RUN");
		Host.Expect("NO BEST RUN FOR THIS LEVEL");
		Host.Expect("NO PLAYER SAVED REPLAY");

		// The player save survives a restart.
		Host.Boot(keepPrefs: true);
		Host.Click("icon_replay");
		Host.Expect("Button: VIEW PLAYER SAVED REPLAY");
	}

	[Fact]
	public void ReplayFliesTheGhostWithChangingAnglesAndIsRecordedUntilItEnds()
	{
		FlyAndLand();
		string shown = Host.Printed(() =>
		{
			StartReplay("VIEW LAST RUN REPLAY", 55);
			// In a replay the camera is not static and the animated wingsuit is absent.
			Assert.False(GameObject.Find("Camera").GetComponent<WingCamera>().replayStatic);
			Assert.Null(GameObject.Find("wingsuit_animated"));
			// Recording starts with the replay.
			Assert.True(Kamcord.IsRecording());
			// A hold of over two seconds in the slow-down corner is no tap when it lifts.
			Input.SetTouches(new Vector2(100, 600));
			Host.Frames(105);
			Input.ReleaseTouches();
			Host.Frames(2);
			Assert.False((bool)Flight.Field(GameObject.Find("Camera").GetComponent<WingCamera>(), "manualControl"));
			Assert.Equal(1f, Time.timeScale);
			// Key 1 slows time to 0.8.
			Input.PressKey(KeyCode.Alpha1);
			Host.Frames(2);
			Assert.Equal(0.8f, Time.timeScale, 3);
			// Key 4 turns manual camera control on and key 5 turns it off.
			Input.PressKey(KeyCode.Alpha4);
			Host.Frames(2);
			Assert.True((bool)Flight.Field(GameObject.Find("Camera").GetComponent<WingCamera>(), "manualControl"));
			Input.PressKey(KeyCode.Alpha5);
			Host.Frames(2);
			Assert.False((bool)Flight.Field(GameObject.Find("Camera").GetComponent<WingCamera>(), "manualControl"));
			Flight.UntilMenu(1500);
		});
		// When the replay ends the recording stops, holding more than 100 frames, and the count is
		// logged.
		Assert.False(Kamcord.IsRecording());
		Assert.True(Kamcord.lastRecordingFrames > 100);
		Assert.Contains("Kamcord view: last recording holds " + Kamcord.lastRecordingFrames + " frames", shown);
		// Watching one replay counts once.
		Assert.Equal(1, OverController.replaysWatched);
	}

	[Fact]
	public void EscapeATwoFingerHoldOrTheCrashLeavesTheReplayAtFullSpeedWithTheRecordingStopped()
	{
		FlyAndLand();
		StartReplay("VIEW BEST RUN REPLAY");
		// Escape ends the replay and the menu returns within 5 frames, with recording stopped.
		Input.PressKey(KeyCode.Escape);
		Host.Frames(2);
		Flight.UntilMenu(5);
		Assert.False(Kamcord.IsRecording());

		StartReplay("VIEW BEST RUN REPLAY");
		// A two-finger hold also ends the replay.
		Input.SetTouches(new Vector2(100, 100), new Vector2(800, 100));
		Flight.UntilMenu(80);
		Input.ReleaseTouches();
		Assert.False(Kamcord.IsRecording());

		Flight.Launch(keepPrefs: true);
		Host.Frames(100);
		// Nose down 80 degrees, 3.5 units above the ground, the flyer crashes.
		Flight.Flyer.eulerAngles = new Vector3(80, 0, 0);
		Flight.PlaceAbove(3.5f);
		Flight.UntilMenu(3000);
		Input.PressKey(KeyCode.Escape);
		Host.Frames(2);
		StartReplay("VIEW LAST RUN REPLAY", 55);
		// Slowed to 0.8, the crash replay still leaves time at full speed when it ends.
		Input.PressKey(KeyCode.Alpha1);
		Host.Frames(2);
		Assert.Equal(0.8f, Time.timeScale, 3);
		Flight.UntilMenu(1500);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Kamcord.IsRecording());
	}
}
