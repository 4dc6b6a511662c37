/*
 * Plays whole flights through the Flight helpers and checks steering, the speed readout, scoring,
 * stunts, pausing, the chute and the ways a run ends. Touches and key presses go in through the
 * Input stub a frame at a time, and Host.Frames also asserts that the engine logged no script
 * error, so every wait doubles as a check. Results are read from OverController statics, the HUD
 * texts and private Wingsuit fields fetched by name with Flight.Field.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests
{
	static string Hud(string name) { return GameObject.Find(name).GetComponent<GUIText>().text; }

	[Fact]
	public void TapCalibratesThenLaunchPitchesToStartAngleAndRecordingStarts()
	{
		Wingsuit wingsuit = Flight.Launch();
		Assert.Equal(Wingsuit.MovementState.Idle, wingsuit.movementState);
		Assert.True(GameObject.Find("wingsuit_animated").GetComponent<WingsuitReplay>().started);
		Assert.Equal(OverController.cameraMode, WingCamera.cameraMode);
		Host.Frames(50);
		Assert.True(Flight.Flyer.position.z > 5 && Flight.Flyer.position.y < -1, "at " + Flight.Flyer.position);
		Transform camera = GameObject.Find("Camera").transform;
		Assert.True(Vector3.Distance(camera.position, Flight.Flyer.position) < 10, "camera at " + camera.position);
	}

	[Fact]
	public void EachTiltModeAndTheKeyboardSteer()
	{
		Wingsuit wingsuit = Flight.Launch();
		for (int mode = 0; mode < 3; mode++)
		{
			OverController.controlMode = mode;
			Quaternion before = Flight.Flyer.rotation;
			// A tilt of 0.3 on x and y against the resting (0, 0, -1) must turn the flyer in every
			// control mode within ten frames, and a dot product under 0.9999 counts even a small
			// turn.
			Input.acceleration = new Vector3(0.3f, 0.3f, -0.9f);
			Host.Frames(10);
			Input.acceleration = new Vector3(0, 0, -1);
			Assert.True(Quaternion.Dot(before, Flight.Flyer.rotation) < 0.9999f, "mode " + mode + " did not steer");
			Host.Frames(5);
		}
		float roll = Flight.Flyer.eulerAngles.z;
		// PressKey holds the key for just the next frame, so two frames cover its press and its
		// release.
		Input.PressKey(KeyCode.RightArrow);
		Host.Frames(2);
		Assert.NotEqual(roll, Flight.Flyer.eulerAngles.z);
	}

	[Fact]
	public void SpeedShowsInMphOrKphAndFillsTheBar()
	{
		Flight.Launch();
		Host.Frames(100);
		Assert.EndsWith(" mph", Hud("SpeedText"));
		Assert.True(GameObject.Find("SpeedBar").transform.localScale.x > 0.2f);
		OverController.kmph = true;
		Host.Frames(4);
		Assert.EndsWith(" kph", Hud("SpeedText"));
	}

	[Fact]
	public void FlyingCloseToTheGroundScoresAndStuntsDoubleTheMultiplier()
	{
		Flight.Launch();
		Flight.Flyer.eulerAngles = Vector3.zero;
		Flight.PlaceAbove(12);
		Host.Frames(8);
		// Twelve units over the ground is low enough to score at multiplier 1, and the HUD reads
		// "x<multiplier> <score>", so the second word is the score.
		Assert.StartsWith("x1 ", Hud("ScoreText"));
		Assert.True(float.Parse(Hud("ScoreText").Split(' ')[1]) > 0);
		// The roll swipe doubles the multiplier at once, with no extra frames run.
		Flight.Swipe(200, 0);
		Assert.StartsWith("x2 ", Hud("ScoreText"));
	}

	[Fact]
	public void SwipesPlayStuntsAndRecordTheirEvents()
	{
		Wingsuit wingsuit = Flight.Launch();
		WingsuitReplay recorder = wingsuit.GetComponent<WingsuitReplay>();
		// An 80 by 60 swipe plays no stunt and records no event, while the 200 pixel swipes on one
		// axis below do.
		Flight.Swipe(80, 60);
		Assert.Equal(Wingsuit.MovementState.Idle, wingsuit.movementState);
		Assert.Empty(recorder.events);

		Flight.Swipe(200, 0);
		Assert.Equal(Wingsuit.MovementState.Roll, wingsuit.movementState);
		Host.Frames(55);
		// Each stunt gets 55 frames to play out before the next swipe.
		Flight.Swipe(0, 200);
		Assert.Equal(Wingsuit.MovementState.Flip, wingsuit.movementState);
		Host.Frames(55);
		Flight.Swipe(-200, 0);
		Host.Frames(55);
		Assert.Equal(Wingsuit.MovementState.Backwards, wingsuit.movementState);
		Flight.Swipe(-200, 0);
		Host.Frames(55);
		Flight.Swipe(0, -200);
		Host.Frames(55);
		Assert.Equal(Wingsuit.MovementState.Diving, wingsuit.movementState);
		Flight.Swipe(0, -200);
		Host.Frames(55);
		Assert.Equal(Wingsuit.MovementState.Idle, wingsuit.movementState);
		// Six stunt swipes give six recorded events, and each event's code sits in its y.
		Assert.Equal(new[] { 2, 1, 8, 9, 10, 11 }, recorder.events.Select(e => (int)e.y).ToArray());
	}

	[Fact]
	public void ThreeFingersOrATwoFingerHoldPauseAndATouchResumesOnlyAfterTheButtonWasUpASecond()
	{
		Flight.Launch();
		// Three fingers down for two frames, then lifted, pause the game, and while paused the
		// flyer does not move.
		Input.SetTouches(new Vector2(100, 100), new Vector2(200, 100), new Vector2(300, 100));
		Host.Frames(2);
		Input.ReleaseTouches();
		Host.Frames(2);
		Assert.True(OverController.paused);
		Vector3 held = Flight.Flyer.position;
		// A tap right after the pause does not resume it, but after 50 more frames, one second at
		// the stub's 0.02 s per frame, the next tap does.
		Flight.Tap(2, 2);
		Assert.True(OverController.paused);
		Host.Frames(50);
		Assert.Equal(held, Flight.Flyer.position);
		Flight.Tap(2, 2);
		Assert.False(OverController.paused);
		Host.Frames(5);
		Assert.NotEqual(held, Flight.Flyer.position);

		// Two fingers held 55 frames, 1.1 s at 0.02 s each, pause too, already before the release
		// is seen in a frame.
		Input.SetTouches(new Vector2(100, 100), new Vector2(200, 100));
		Host.Frames(55);
		Input.ReleaseTouches();
		Assert.True(OverController.paused);
	}

	[Fact]
	public void HoldingOneFingerPullsTheChuteAndTheRunEndsSurvived()
	{
		Wingsuit wingsuit = Flight.Launch();
		// One finger held 55 frames pulls the chute, and UntilMenu then waits for scene 1, where
		// the run ends with lastResult 2 and one chute counted.
		Input.SetTouches(new Vector2(480, 320));
		Host.Frames(55);
		Input.ReleaseTouches();
		Assert.Equal(Wingsuit.MovementState.Parachute, wingsuit.movementState);
		Flight.UntilMenu(600);
		Assert.Equal(2, OverController.lastResult);
		Assert.True(OverController.earlyPull);
		Assert.Equal(1, OverController.totalChutes);
		Host.Expect(("Ace you pulled your chute, you live to fly another day!"));
	}

	[Fact]
	public void EscapeAndPPullTheChute()
	{
		// Each key gets its own launch, since Launch reboots the game.
		foreach (KeyCode key in new[] { KeyCode.Escape, KeyCode.P })
		{
			Wingsuit wingsuit = Flight.Launch();
			Input.PressKey(key);
			Host.Frames(2);
			Assert.Equal(Wingsuit.MovementState.Parachute, wingsuit.movementState);
			Assert.True(OverController.earlyPull);
		}
	}

	[Fact]
	public void PassingTheChuteHeightOrTheEndTriggerFinishesTheRun()
	{
		Wingsuit wingsuit = Flight.Launch();
		// With the chute height one unit under the flyer, the chute opens by itself within 20
		// frames and is not counted as an early pull.
		wingsuit.parachuteHeight = Flight.Flyer.position.y - 1;
		Host.Frames(20);
		Assert.Equal(Wingsuit.MovementState.Parachute, wingsuit.movementState);
		Assert.False(OverController.earlyPull);

		wingsuit = Flight.Launch();
		// Moving the flyer onto the End object opens the chute as well, and the run then ends with
		// result 2.
		Flight.Flyer.position = GameObject.Find("End").transform.position;
		Host.Frames(2);
		Assert.Equal(Wingsuit.MovementState.Parachute, wingsuit.movementState);
		Flight.UntilMenu(600);
		Assert.Equal(2, OverController.lastResult);
		Host.Expect(("Ace you completed the run, nice work!"));
	}

	[Fact]
	public void SlowCrashIsSurvivedWithInjuriesAndFastCrashKills()
	{
		Flight.Launch();
		// A 60 degree dive from 2.5 units up crashes slowly enough to survive, with lastResult 3.
		Flight.Flyer.eulerAngles = new Vector3(60, 0, 0);
		Flight.PlaceAbove(2.5f);
		Flight.UntilMenu(3000);
		Assert.Equal(3, OverController.lastResult);
		Host.Expect(("Ace you miraculously survived with"));

		// The second run keeps the prefs, gathers speed for 500 frames and hits at 80 degrees from
		// 3.5 units, which kills, with lastResult 1 and a career score of 0.
		Flight.Launch(keepPrefs: true);
		Host.Frames(500);
		Flight.Flyer.eulerAngles = new Vector3(80, 0, 0);
		Flight.PlaceAbove(3.5f);
		Flight.UntilMenu(3000);
		Assert.Equal(1, OverController.lastResult);
		Assert.Equal(0, OverController.careerScore);
		Host.Expect(("Ace you died!"));
	}

	[Fact]
	public void CrashIntoWaterSplashesAndCountsALanding()
	{
		Wingsuit wingsuit = Flight.Launch();
		Vector3 water = GameObject.Find("Water").transform.position;
		// The code takes z 2000 as a spot over the water, where 2.5 units up at 80 degrees nose
		// down hits it within five frames.
		Flight.Flyer.position = new Vector3(0, water.y + 2.5f, 2000);
		Flight.Flyer.eulerAngles = new Vector3(80, 0, 0);
		Host.Frames(5);
		Assert.Equal(1, GameObject.Find("waterSplat").GetComponent<ParticleEmitter>().emitted);
		Assert.Equal(1, PlayerPrefs.GetInt("waterLandings"));
		Assert.Contains(7, wingsuit.GetComponent<WingsuitReplay>().events.Select(e => (int)e.y));
	}

	[Fact]
	public void ClippingTheCliffWithAHandSpinsThatWayThenRecovers()
	{
		Wingsuit wingsuit = Flight.Launch();
		Flight.Flyer.eulerAngles = Vector3.zero;
		RaycastHit ground = Flight.PlaceAbove(5);
		// The flyer sits 2.6 units out from the slope with its right axis turned into it, so that
		// side clips, setting lClipped and a rightward spin.
		Flight.Flyer.position = ground.point + ground.normal * 2.6f;
		Flight.Flyer.rotation = Quaternion.FromToRotation(Vector3.right, -ground.normal);
		Host.Frames(1);
		Assert.Equal(1, OverController.lClipped);
		Assert.Equal(Wingsuit.MovementState.Flail, wingsuit.movementState);
		Assert.True((bool)Flight.Field(wingsuit, "spinRight"));
		Assert.False((bool)Flight.Field(wingsuit, "spinLeft"));
		// Lifting it 300 units clears the ground so the 200 frames can run out the flail.
		Flight.Flyer.position += Vector3.up * 300;
		Host.Frames(200);
		Assert.False((bool)Flight.Field(wingsuit, "outOfControll"));
		Assert.Contains(6, wingsuit.GetComponent<WingsuitReplay>().events.Select(e => (int)e.y));
	}

	[Fact]
	public void ClipsOnBothSidesSpinTheWayOfTheLastOne()
	{
		Wingsuit wingsuit = Flight.Launch();
		// ClippedCliff is called directly, and the spin flags after the second call show that its
		// first argument picks the side.
		wingsuit.ClippedCliff(true, false, Vector3.zero);
		Flight.Flyer.position += Vector3.up * 300;
		Host.Frames(200);
		Assert.False((bool)Flight.Field(wingsuit, "outOfControll"));
		wingsuit.ClippedCliff(false, false, Vector3.zero);
		Assert.True((bool)Flight.Field(wingsuit, "spinLeft"));
		Assert.False((bool)Flight.Field(wingsuit, "spinRight"));
		float yaw = Flight.Flyer.eulerAngles.y;
		Host.Frames(5);
		// This wraps the yaw change into -180 to 180, so a negative value means yaw went down: 10
		// to 350 gives (340 + 540) % 360 - 180 = -20.
		Assert.True((Flight.Flyer.eulerAngles.y - yaw + 540) % 360 - 180 < 0);
	}

	[Fact]
	public void StarPaysItsBonusOnceAndTheTunnelIsFlagged()
	{
		Flight.Launch();
		// By frame 90 the star has been passed: its +500 shows and the score holds at least that
		// much, while the tunnel flag comes only after 250 more frames.
		Host.Frames(90);
		Assert.Equal("+500", GameObject.Find("BonusText").GetComponent<GUIText>().text);
		Assert.Equal(2, GameObject.FindObjectsOfType<ScoreTrigger>().Length);
		Assert.True(float.Parse(Hud("ScoreText").Split(' ')[1]) >= 500);
		Assert.False(OverController.lTunnel);
		Host.Frames(250);
		Assert.True(OverController.lTunnel);
	}
}
