/*
 * Checks the results slides, awards and unlocks the menu works out from a finished run. Results
 * boots, sets OverController's static last-run fields to a baseline (name Ace, score 9876, flags
 * off, counts 0), lets the test change some, then loads scene 1 so the menu handles the run; Won
 * reads the comma list of awards granted. Other tests fly real runs with Flight and check targets,
 * texts and saved progress.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultsTests
{
	// A run's outcome as Wingsuit leaves it, then back to the menu, which shows the results.
	static void Results(Action outcome)
	{
		Host.Boot();
		OverController.playerName = "Ace";
		OverController.lastRunScore = 9876;
		// Static fields outlive a boot, so the baseline is set by hand before each outcome.
		OverController.earlyPull = OverController.lTunnel = OverController.lGoldBalloon = OverController.targetMode = OverController.practiseMode = false;
		OverController.lClipped = OverController.lastTargets = OverController.targetDifficulty = 0;
		outcome();
		// Scene 1 is the menu, which reads the outcome and builds the results.
		Application.LoadLevel(1);
		Host.Frames(3);
	}

	/// <summary>
	/// Matches whole names, so one award name inside another cannot count.
	/// </summary>
	static bool Won(string award) { return AwardsManager.recievedAwards.Split(',').Contains(award); }

	[Fact]
	public void EightEasyTargetsAreCountedOnceAndOpenMediumTargets()
	{
		Flight.Launch(targetDifficulty: 0);
		// An easy target run places eight targets at scale 2.
		Assert.Equal(8, GameObject.FindObjectsOfType<Target>().Length);
		Assert.Equal(2, GameObject.Find("Target(Clone)").transform.localScale.x);
		// In 300 unsteered frames the flight passes all eight, each scored once: 8/8 and eight
		// pops.
		Host.Frames(300);
		Assert.Empty(GameObject.FindObjectsOfType<Target>());
		Assert.Equal("8/8 TARGETS", GameObject.Find("ScoreText").GetComponent<GUIText>().text);
		Assert.Equal(8, GameObject.Find("pop").GetComponent<AudioSource>().timesPlayed);
		Input.PressKey(KeyCode.Escape);
		Flight.UntilMenu(600);
		Host.Expect("ALPINE VALLEY TARGET MODE (MEDIUM)!");
		// Completed easy targets are stored as 2, and medium ones are opened with 1.
		Assert.Equal(2, EPP.GetInt("targetsCompleted0-0"));
		Assert.Equal(1, EPP.GetInt("targetsCompleted0-1"));
		// A target run adds nothing to the career score.
		Assert.Equal(0, OverController.careerScore);
		Host.Click("DONE");
		Host.Click("NEXT");
		Host.Expect("You got 8 out of 8 targets.");
	}

	[Fact]
	public void HardTargetsAreSmallerAndMissedWithoutSteering()
	{
		Host.Boot();
		EPP.SetInt("targetsCompleted0-2", 1);
		Flight.Launch(targetDifficulty: 2, keepPrefs: true);
		// Hard targets are scale 1, half the easy size, and none is hit without steering.
		Assert.Equal(1, GameObject.Find("Target(Clone)").transform.localScale.x);
		Host.Frames(300);
		Assert.Equal(8, GameObject.FindObjectsOfType<Target>().Length);
	}

	[Fact]
	public void ResultSlidesShowScoreDistanceAndAwardsThenFinishOrFlyAgain()
	{
		Flight.Launch();
		Host.Frames(180);
		Input.PressKey(KeyCode.Escape);
		Flight.UntilMenu(600);
		Host.Expect("Ace you pulled your chute, you live to fly another day!");
		Host.Click("NEXT");
		// The 180-frame run scores 1500.00, a first best, so it becomes the ghost.
		Host.Expect("Well done you achieved your best ever score of 1500.00 this run has been saved as your ghost.");
		Host.Click("NEXT");
		Host.Expect("You flew a distance of 0.");
		Host.Click("NEXT");
		Host.Expect("Awards Won:");
		Host.Expect("Label: ACCEPTED / ");
		Host.Click("FINISH");
		Host.Expect("LEVEL SELECT");

		// With result 3 the text lists the injuries; 2 broken bones and one fracture and
		// concussion.
		Results(() => { OverController.lastResult = 3; OverController.lBrokenBones = 2; OverController.lFractures = 1; OverController.lConcussions = 1; });
		Host.Expect("Ace you miraculously survived with 2 broken bones  a fracture  and a concussion.");
		Host.Click("NEXT");
		Host.Expect("You have scored 0.00 /  / HINT: Fly closer to the cliff or ground to score more points");
		Host.Click("NEXT");
		Host.Click("NEXT");
		Host.Click("FINISH");

		Results(() => { OverController.lastResult = 1; });
		// Result 1 is a death; FLY AGAIN reloads level 0's scene.
		Host.Expect("Ace you died!");
		Host.Click("FLY AGAIN");
		Host.Frames(3);
		Assert.Equal(OverController.levels[0].name, Application.loadedLevelName);
	}

	[Fact]
	public void AwardRulesAsWritten()
	{
		// An early pull, 60 chutes in 70 flights and a best of 29876 win the first four awards and
		// none of the next three.
		Results(() => { OverController.lastResult = 2; OverController.earlyPull = true; OverController.totalChutes = 60; OverController.totalFlights = 70; OverController.bestScores[0] = 9876 + 20000; });
		Assert.True(Won("ACCEPTED") && Won("SAFETY NET") && Won("EAGLE") && Won("HAWK"));
		Assert.False(Won("CHUTE AVOIDED") || Won("FALCON") || Won("LOW FLIER"));

		Results(() => { OverController.lastResult = 2; OverController.lastRunScore = 9876 + 20; OverController.totalCrashes = 51; OverController.totalFlights = 60; OverController.lTunnel = true; OverController.lClipped = 2; });
		Assert.True(Won("CHUTE AVOIDED") && Won("LOW FLIER") && Won("TUNNEL VISION") && Won("WALL OF DEATH") && Won("COLD WEATHER"));

		// Fifty replays watched earns FILM NOIR even on a death.
		Results(() => { OverController.lastResult = 1; OverController.replaysWatched = 50; OverController.bestScores[0] = 9876 + 50000; });
		Assert.True(Won("FILM NOIR"));
		Assert.False(Won("EAGLE"));

		// Hard targets opened on every level but completed on none.
		Results(() => { OverController.lastResult = 2; for (int i = 0; i < 5; i++) EPP.SetInt("targetsCompleted" + i + "-2", 1); });
		Assert.False(Won("SHARPSHOOTER"));

		// A practice run grants no awards; the flag is cleared afterwards because it is static.
		Results(() => { OverController.lastResult = 2; OverController.practiseMode = true; });
		Assert.Equal(string.Empty, AwardsManager.recievedAwards);
		OverController.practiseMode = false;
	}

	[Fact]
	public void UnlockRulesForLevelsSuitsAndTheGoldBalloonShowTheirScreens()
	{
		// A best of 29876 unlocks level 1 and suit 2; the suit screen comes first, then the level
		// screen after DONE.
		Results(() => { OverController.lastResult = 2; OverController.bestScores[0] = 9876 + 20000; });
		Assert.Equal(1, OverController.levelUnlockArray[1]);
		Assert.Equal(1, OverController.suitUnlockArray[2]);
		Host.Expect("Label: SCARLET");
		Host.Click("DONE");
		Host.Expect("CANYON RUN LEVEL!");

		// Banking right from the launch takes the balloon; then the chute.
		Flight.Launch();
		// This tilt banks the flyer right from the launch into the golden balloon.
		Input.acceleration = new Vector3(0, -0.3f, -0.95f);
		Host.Frames(270);
		Assert.Null(GameObject.Find("GoldBalloon"));
		Flight.Tap(55, 0);
		Flight.UntilMenu(600);
		// The balloon is stored as gs0 and shown on two screens.
		Assert.Equal(1, PlayerPrefs.GetInt("gs0"));
		Host.Expect("NEW GOLDEN BALLOON");
		Host.Expect("ALPINE VALLEY GOLDEN BALLOON!");
		Assert.Equal(0, OverController.levelUnlockArray[1]);

		// Eight hard targets unlock suits 5 and 3.
		Results(() => { OverController.lastResult = 2; OverController.lastTargets = 8; OverController.targetMode = true; OverController.targetDifficulty = 2; });
		Assert.Equal(1, OverController.suitUnlockArray[5]);
		Assert.Equal(1, OverController.suitUnlockArray[3]);

		Results(() => { OverController.lastResult = 2; OverController.levelUnlockArray[4] = 1; });
		Assert.True(Won("ALL ACCESS"));
		// Range(17, 14) is suits 17 to 30, all unlocked with ALL ACCESS.
		Assert.True(Enumerable.Range(17, 14).All(i => OverController.suitUnlockArray[i] == 1));
	}

	[Fact]
	public void ProgressIsSavedAfterTheResultsAndLoadedAtTheNextStart()
	{
		Results(() => { OverController.lastResult = 2; OverController.totalFlights = 3; OverController.totalChutes = 2; OverController.totalDistanceFlown = 1500; OverController.bestScores[0] = 9876 + 10001; });
		// The progress saved after the results is loaded at the next start.
		Host.Boot(keepPrefs: true);
		Assert.Equal(3, OverController.totalFlights);
		Assert.Equal(9876 + 10001, OverController.bestScores[0]);
		Assert.Equal(1, OverController.awardsArray[0]);
		Assert.Equal(1, OverController.awardsArray[19]);
		Assert.Equal(1, OverController.levelUnlockArray[0]);
		Host.Click("icon_stats");
		Assert.Equal("Label: 3", GUI.lastFrame[Host.Line("FLIGHTS:") + 1]);
		// 1500 is shown as 1.50km.
		Host.Expect("1.50km");
		Host.Click("BACK");
		Host.Click("icon_achievements");
		// HAWK shows a gold star, so it was saved as earned.
		Assert.Equal("Image: goldStar", GUI.lastFrame[Host.Line("Label: HAWK") - 1]);
	}
}
