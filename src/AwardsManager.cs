/*
 * Grants awards and unlocks after a run by reading run and career statistics from static fields on
 * OverController. CheckAwards tests each award that is still 0 in awardsArray, sets it to 1 and
 * appends its name and a comma to recievedAwards, so each award is granted at most once. The same
 * call records gold balloon and target completions under PlayerPrefs and EPP keys, unlocks target
 * difficulties, wingsuit skins and the next level, and writes the newest unlock into fields of
 * Main_Menu. CheckLevelUnlock counts a level's stars to decide the level unlock. Start must run
 * before CheckAwards, because it finds both helper components and clears the award string.
 */
using UnityEngine;

public class AwardsManager : MonoBehaviour
{
	/// <summary>
	/// Used only to look up award names; every statistic is read through OverController's static
	/// members.
	/// </summary>
	private OverController overController;
	
	/// <summary>
	/// Receives the newest unlock markers and supplies the star score tables and CheckScoreStarsWon
	/// used for star counts.
	/// </summary>
	private Main_Menu mainMenu;
	
	/// <summary>
	/// Comma-terminated list of granted names, such as "A,B,"; being static, it keeps growing
	/// across CheckAwards calls until Start clears it again.
	/// </summary>
	public static string recievedAwards = string.Empty;
	
	// Use this for initialization
	void Start () {
		// Both objects are looked up by name; if either is missing, GetComponent is called on null
		// and throws.
		overController = GameObject.Find("OverController").GetComponent<OverController>();
		mainMenu = GameObject.Find("Main Camera").GetComponent<Main_Menu>();
		
		recievedAwards = string.Empty;
	}
	
	/// <summary>
	/// Each check reads current values, so later checks see flags, PlayerPrefs and EPP keys and
	/// unlocks written earlier in the same call; keep the order in mind when adding awards.
	/// </summary>
	public void CheckAwards(){
		
		// Practise runs return before anything is written, so they earn no awards, balloons,
		// target completions or unlocks.
		if(OverController.practiseMode)
			return;
		
		//AWARD No 0 - ACCEPTED
		if(OverController.awardsArray[0] == 0)
		{
			// Award 0 has no condition beyond not yet being held, so the first non-practise call
			// grants it.
			OverController.awardsArray[0] = 1;
			recievedAwards += overController.ReturnAwardName(0) + ",";
		}
		//AWARD No 1 - CHUTE AVOIDED
		if(OverController.awardsArray[1] == 0 && OverController.lastResult == 2 && !OverController.earlyPull)
		{
			// Award 1 needs lastResult exactly 2 and no early pull, whereas many later awards
			// accept any lastResult of 2 or more.
			OverController.awardsArray[1] = 1;
			recievedAwards += overController.ReturnAwardName(1) + ",";
		}
		//AWARD No 2 - LOW FLIER
		if(OverController.awardsArray[2] == 0 && !OverController.targetMode && OverController.lastResult == 2 && OverController.LastRunScore() < 50 && !OverController.earlyPull)
		{
			OverController.awardsArray[2] = 1;
			recievedAwards += overController.ReturnAwardName(2) + ",";
		}
		//AWARD No 3 - TUNNEL VISION
		if(OverController.awardsArray[3] == 0 && OverController.lastResult == 2 && OverController.lTunnel && OverController.currentLevel == 0)
		{
			OverController.awardsArray[3] = 1;
			recievedAwards += overController.ReturnAwardName(3) + ",";
		}
		//AWARD No 4 - WALL OF DEATH *END*
		if(OverController.awardsArray[4] == 0 && OverController.totalCrashes > 50 && ((float)OverController.totalCrashes/(float)OverController.totalFlights) > 0.74f)
		{
			// The float casts avoid integer division: 60 crashes in 80 flights gives 0.75, which
			// is above 0.74, so the award is granted.
			OverController.awardsArray[4] = 1;
			recievedAwards += overController.ReturnAwardName(4) + ",";
		}
		//AWARD No 5 - AMBITIOUS
		if(OverController.awardsArray[5] == 0 && OverController.lastResult >= 2 && OverController.careerTotalRuns >= 25)
		{
			OverController.awardsArray[5] = 1;
			recievedAwards += overController.ReturnAwardName(5) + ",";
		}
		//AWARD No 6 - MISSION *END*
		if(OverController.awardsArray[6] == 0 && OverController.lastResult >= 2 && OverController.careerTotalRuns >= 100)
		{
			OverController.awardsArray[6] = 1;
			recievedAwards += overController.ReturnAwardName(6) + ",";
		}
		//AWARD No 7 - COLD WEATHER
		if(OverController.awardsArray[7] == 0 && OverController.lastResult >= 2 && OverController.lClipped >= 2)
		{
			OverController.awardsArray[7] = 1;
			recievedAwards += overController.ReturnAwardName(7) + ",";
		}
		//AWARD No 8 - SPORTING
		if(OverController.awardsArray[8] == 0 && OverController.lastResult == 3 && OverController.careerSurvivedCrashes >= 3)
		{
			OverController.awardsArray[8] = 1;
			recievedAwards += overController.ReturnAwardName(8) + ",";
		}
		//AWARD No 9 - LUCKY *END*
		if(OverController.awardsArray[9] == 0 && OverController.lastResult >= 2 && OverController.brokenBones >= 50)
		{
			OverController.awardsArray[9] = 1;
			recievedAwards += overController.ReturnAwardName(9) + ",";
		}
		//AWARD No 10 - SAFETY NET *END*
		if(OverController.awardsArray[10] == 0 && OverController.lastResult == 2 && OverController.earlyPull && OverController.totalChutes > 50 && ((float)OverController.totalChutes/(float)OverController.totalFlights) > 0.75f)
		{
			// Here the ratio must exceed 0.75 strictly, so 60 chutes in 80 flights gives exactly
			// 0.75 and does not qualify.
			OverController.awardsArray[10] = 1;
			recievedAwards += overController.ReturnAwardName(10) + ",";
		}
		//AWARD No 11 - EAGLE
		if(OverController.lastResult >= 2 && (OverController.bestScores[0] - 9876) >=  20000 && OverController.awardsArray[11] == 0)
		{
			// The stored best score has 9876 subtracted before comparing: a bestScores[0] of 29876
			// gives 20000, enough for this award (at least 20000) but not for award 12, which
			// needs more than 30000.
			OverController.awardsArray[11] = 1;
			recievedAwards += overController.ReturnAwardName(11) + ",";
		}
		//AWARD No 12 - FALCON
		if(OverController.lastResult >= 2 && (OverController.bestScores[0] - 9876) >  30000 && OverController.awardsArray[12] == 0)
		{
			OverController.awardsArray[12] = 1;
			recievedAwards += overController.ReturnAwardName(12) + ",";
		}
		//AWARD No 13 - FILM NOIR
		if(OverController.replaysWatched >= 50 && OverController.awardsArray[13] == 0)
		{
			// Award 13 does not look at lastResult, so any non-practise run can grant it once
			// enough replays are watched.
			OverController.awardsArray[13] = 1;
			recievedAwards += overController.ReturnAwardName(13) + ",";
		}
		//AWARD No 14 - DOUBLE TEAM
		if(OverController.awardsArray[14] == 0 && OverController.lastResult >= 2 && OverController.closeFlips >= 50)
		{
			OverController.awardsArray[14] = 1;
			recievedAwards += overController.ReturnAwardName(14) + ",";
		}
		//AWARD NO 15 - SNAKE
		if(OverController.awardsArray[15] == 0 && OverController.lastResult >= 2 && OverController.closeRolls >= 50)
		{
			OverController.awardsArray[15] = 1;
			recievedAwards += overController.ReturnAwardName(15) + ",";
		}
		//AWARD No 16 - PAYREUNION *END*
		if(OverController.awardsArray[16] == 0 && OverController.lastResult == 2 && OverController.careerTotalRuns >= 50)
		{
			OverController.awardsArray[16] = 1;
			recievedAwards += overController.ReturnAwardName(16) + ",";
			
		}
		//AWARD No 17 - PINPOINT
		if(OverController.awardsArray[17] == 0 && OverController.lastResult == 2 && OverController.lastTargets >= TargetManager.noofTargets && OverController.targetDifficulty == 2 && OverController.currentLevel == 0)
		{
			// Every target must be hit (lastTargets at least TargetManager.noofTargets) at
			// difficulty 2 on level 0.
			OverController.awardsArray[17] = 1;
			recievedAwards += overController.ReturnAwardName(17) + ",";
			
		}
		//AWARD No 18 - SHOWREEL
		
		if(OverController.lastResult >= 2 && (OverController.bestScores[0] - 9876) >  40000 && OverController.awardsArray[18] == 0)
		{
			OverController.awardsArray[18] = 1;
			recievedAwards += overController.ReturnAwardName(18) + ",";
		}
		
		//AWARD No. 19
		
		if(OverController.lastResult >= 2 && (OverController.bestScores[0] - 9876) >  10000 && OverController.awardsArray[19] == 0)
		{
			OverController.awardsArray[19] = 1;
			recievedAwards += overController.ReturnAwardName(19) + ",";
		}
		
		//AWARD NO 20
		if(OverController.lastResult >= 2 && (OverController.bestScores[1] - 9876) >  10000 && OverController.awardsArray[20] == 0)
		{
			OverController.awardsArray[20] = 1;
			recievedAwards += overController.ReturnAwardName(20) + ",";
		}
		//AWARD 21
		
		if((OverController.bestCareerScore) > 60000 && OverController.awardsArray[21] == 0)
		{
			OverController.awardsArray[21] = 1;
			recievedAwards += overController.ReturnAwardName(21) + ",";
		}
		//AWARD 22
		if(PlayerPrefs.GetInt("waterLandings") >= 20 && OverController.awardsArray[22] == 0)
		{
			// PlayerPrefs.GetInt returns 0 for a missing key, so with no water landings recorded
			// this award stays unearned.
			OverController.awardsArray[22] = 1;
			recievedAwards += overController.ReturnAwardName(22) + ",";		
		}
		//AWARD NO 23
		if(OverController.lastResult >= 2 && (OverController.bestScores[1] - 9876) >  30000 && OverController.awardsArray[23] == 0)
		{
			OverController.awardsArray[23] = 1;
			recievedAwards += overController.ReturnAwardName(23) + ",";
		}
		//AWARD NO 24
		if(OverController.lastResult >= 2 && (OverController.bestScores[1] - 9876) >  20000 && OverController.awardsArray[24] == 0)
		{
			OverController.awardsArray[24] = 1;
			recievedAwards += overController.ReturnAwardName(24) + ",";
		}
		//AWARD No 25 - TUNNEL VISION
		if(OverController.awardsArray[25] == 0 && OverController.lastResult == 2 && OverController.lTunnel && OverController.currentLevel == 1)
		{
			// Awards 3, 25, 26, 30 and 34 repeat the same tunnel check for levels 0 to 4 in turn.
			OverController.awardsArray[25] = 1;
			recievedAwards += overController.ReturnAwardName(25) + ",";
		}
		//AWARD No 26 - TUNNEL VISION
		if(OverController.awardsArray[26] == 0 && OverController.lastResult == 2 && OverController.lTunnel && OverController.currentLevel == 2)
		{
			OverController.awardsArray[26] = 1;
			recievedAwards += overController.ReturnAwardName(26) + ",";
		}
		//AWARD No 27 - PROGRESSIVE
		if(OverController.lastResult >= 2 && (OverController.bestScores[2] - 9876) >  3000 && OverController.awardsArray[27] == 0)
		{
			OverController.awardsArray[27] = 1;
			recievedAwards += overController.ReturnAwardName(27) + ",";
		}
		//AWARD No 28 - PROGRESSIVE
		if(OverController.lastResult >= 2 && (OverController.bestScores[2] - 9876) >  5000 && OverController.awardsArray[28] == 0)
		{
			OverController.awardsArray[28] = 1;
			recievedAwards += overController.ReturnAwardName(28) + ",";
		}
		//AWARD No 29 - PROGRESSIVE
		if(OverController.lastResult >= 2 && (OverController.bestScores[2] - 9876) >  6000 && OverController.awardsArray[29] == 0)
		{
			OverController.awardsArray[29] = 1;
			recievedAwards += overController.ReturnAwardName(29) + ",";	
		}
		//AWARD No 30 - TUNNEL VISION
		if(OverController.awardsArray[30] == 0 && OverController.lastResult == 2 && OverController.lTunnel && OverController.currentLevel == 3)
		{
			OverController.awardsArray[30] = 1;
			recievedAwards += overController.ReturnAwardName(30) + ",";
		}
		//AWARD No 31
		if(OverController.lastResult >= 2 && (OverController.bestScores[3] - 9876) >  7000 && OverController.awardsArray[31] == 0)
		{
			OverController.awardsArray[31] = 1;
			recievedAwards += overController.ReturnAwardName(31) + ",";
		}
		//AWARD NO 32
		if(OverController.lastResult >= 2 && (OverController.bestScores[3] - 9876) >  15000 && OverController.awardsArray[32] == 0)
		{
			OverController.awardsArray[32] = 1;
			recievedAwards += overController.ReturnAwardName(32) + ",";
		}
		//AWARD NO 33
		if(OverController.lastResult >= 2 && (OverController.bestScores[3] - 9876) >  30000 && OverController.awardsArray[33] == 0)
		{
			OverController.awardsArray[33] = 1;
			recievedAwards += overController.ReturnAwardName(33) + ",";
		}
		//AWARD No 34 - TUNNEL VISION
		if(OverController.awardsArray[34] == 0 && OverController.lastResult == 2 && OverController.lTunnel && OverController.currentLevel == 4)
		{
			OverController.awardsArray[34] = 1;
			recievedAwards += overController.ReturnAwardName(34) + ",";
		}
		//AWARD No 35
		if(OverController.lastResult >= 2 && (OverController.bestScores[4] - 9876) >  7000 && OverController.awardsArray[35] == 0)
		{
			OverController.awardsArray[35] = 1;
			recievedAwards += overController.ReturnAwardName(35) + ",";
		}
		//AWARD NO 36
		if(OverController.lastResult >= 2 && (OverController.bestScores[4] - 9876) >  15000 && OverController.awardsArray[36] == 0)
		{
			OverController.awardsArray[36] = 1;
			recievedAwards += overController.ReturnAwardName(36) + ",";
		}
		//AWARD NO 37
		if(OverController.lastResult >= 2 && (OverController.bestScores[4] - 9876) >  30000 && OverController.awardsArray[37] == 0)
		{
			OverController.awardsArray[37] = 1;
			recievedAwards += overController.ReturnAwardName(37) + ",";
		}
		
		//AWARD NO 38
		
		if(OverController.awardsArray[38] == 0)
		{
			// Award 38 needs every other entry of awardsArray set to 1. Entries granted further
			// down in this method (39 and above) only count if an earlier call already set them.
			bool sweeper = true;
			
			for(int i = 0; i < OverController.awardsArray.Length; i++)
			{
				if(i != 38)
				{
					if(OverController.awardsArray[i] == 0)
						sweeper = false;
				}
			}
			
			if(sweeper)
			{
				OverController.awardsArray[38] = 1;
				recievedAwards += overController.ReturnAwardName(38) + ",";
			}
		}
		//GOLD BALLOON
		if(OverController.lGoldBalloon && OverController.lastResult >= 2)
		{
			// One key per level, such as "gs2"; value 1 means that level's gold balloon is
			// collected, and the menu is flagged only the first time.
			string key = "gs" + OverController.currentLevel;
			
			int val = PlayerPrefs.GetInt(key);
			
			if(val != 1)
			{
				PlayerPrefs.SetInt(key, 1);
				
				mainMenu.newGoldBalloon = 1;
			}
		}
		//... and/or target mode!
		
		if(OverController.lastResult == 2 && OverController.lastTargets >= TargetManager.noofTargets)
		{
			// One key per level and difficulty, such as "targetsCompleted1-0"; in EPP a value of 2
			// marks a completed difficulty and 1 marks an unlocked one.
			string key = "targetsCompleted" + OverController.currentLevel + "-" + OverController.targetDifficulty;
			
			int val = EPP.GetInt(key);
			
			// Only the first completion of a difficulty unlocks anything; repeating it finds 2 and
			// skips this whole block.
			if(val != 2)
			{
				Debug.Log("Targets done = " + key);
				EPP.SetInt(key, 2);
				
				if(OverController.targetDifficulty < 2)
				{
					// Opens the next difficulty: finishing level 1 at difficulty 0 writes 1 under
					// "targetsCompleted1-1" and sets newTargetUnlock to 1. Difficulty 2 is the
					// top, so nothing follows it.
					key = "targetsCompleted" + OverController.currentLevel + "-" + (OverController.targetDifficulty + 1);
				
					EPP.SetInt(key, 1);
					
					mainMenu.newTargetUnlock = OverController.targetDifficulty + 1;
				}
				//TARGET DIFFICULTY 2 COMPLETION -> UNLOCK SUIT 5 AND 6
				if(OverController.currentLevel == 0 && OverController.targetDifficulty == 2 && OverController.suitUnlockArray[5] == 0)
				{
					// Finishing difficulty 2 on level 0 unlocks skin 5 here, and the next check
					// unlocks skin 6 for level 1.
					OverController.suitUnlockArray[5] = 1;
					Debug.Log("UNLOCK 5! " + OverController.wingsuitSkins[5]);
					mainMenu.newUnlock = 5;
				}
				
				if(OverController.currentLevel == 1 && OverController.targetDifficulty == 2 && OverController.suitUnlockArray[6] == 0)
				{
					OverController.suitUnlockArray[6] = 1;
					Debug.Log("UNLOCK 6! " + OverController.wingsuitSkins[6]);
					mainMenu.newUnlock = 6;
				}
			}
		}
		//NOW SEE IF ANY NEW LEVELS ARE UNLOCKED
		
		if(OverController.currentLevel + 1 < OverController.levels.Length && OverController.levelUnlockArray[OverController.currentLevel + 1] == 0 && CheckLevelUnlock(OverController.currentLevel))
		{
			// Runs only when a next level exists and is still locked; CheckLevelUnlock reads the
			// balloon and target records written just above, so this step must stay after them.
			OverController.levelUnlockArray[OverController.currentLevel + 1] = 1;
			Debug.Log("UNLOCK level 1! " + OverController.levels[OverController.currentLevel + 1].title);
			
			mainMenu.newLevelUnlock = OverController.currentLevel + 1;
		}
		
		//AWARD NO 39
		
		if(OverController.levelUnlockArray[4] == 1 && OverController.awardsArray[39] == 0)
		{
			// Because this follows the level unlock above, unlocking level 4 in this call grants
			// award 39 at once. Every still-locked skin from index 17 on is unlocked, and
			// newUnlock ends as the last index set.
			OverController.awardsArray[39] = 1;
			recievedAwards += overController.ReturnAwardName(39) + ",";
			//GIVE ALL EXTRAS!
			for(int i  = 17; i < OverController.wingsuitSkins.Length; i++)
			{
				if(OverController.suitUnlockArray[i] == 0)
				{
					OverController.suitUnlockArray[i] = 1;
					Debug.Log("UNLOCK SKIN " + i + " " + OverController.wingsuitSkins[i]);
					mainMenu.newUnlock = i;
				}
			}
		}
		
		//Performance Awards START HERE
		
		//NEW PERFORMANCE AWARD 41 - ALL SCORE PERFORMANCE STARS
		//CHECK ALL STARS LEVEL BY LEVEL
		bool performer = true;
		// Levels with all 3 score stars unlock skins 2, 4, 6, 8 and 10 for levels 0 to 4;
		// performer stays true only if every level has 3 stars. Levels past 4 still count toward
		// the award but unlock no skin, and newUnlock keeps the last skin newly unlocked in this
		// loop.
		for(int i = 0; i < OverController.levels.Length; i++)
		{
			//SCORE UNLOCK UPDATE
			if(mainMenu.CheckScoreStarsWon(i) < 3)
				performer = false;
			else{
				if(i == 0)
				{
					if(OverController.suitUnlockArray[2] == 0)
					{
						OverController.suitUnlockArray[2] = 1;
						mainMenu.newUnlock = 2;
					}
				}
				else if(i == 1)
				{
					if(OverController.suitUnlockArray[4] == 0)
					{
						OverController.suitUnlockArray[4] = 1;
						mainMenu.newUnlock = 4;
					}
				}
				else if(i == 2)
				{
					if(OverController.suitUnlockArray[6] == 0)
					{
						OverController.suitUnlockArray[6] = 1;
						mainMenu.newUnlock = 6;
					}
				}
				else if(i == 3)
				{
					if(OverController.suitUnlockArray[8] == 0)
					{
						OverController.suitUnlockArray[8] = 1;
						mainMenu.newUnlock = 8;
					}
				}
				else if(i == 4)
				{
					if(OverController.suitUnlockArray[10] == 0)
					{
						OverController.suitUnlockArray[10] = 1;
						mainMenu.newUnlock = 10;
					}
				}
			}
		}
		if(OverController.awardsArray[41] == 0 && performer)
		{
			OverController.awardsArray[41] = 1;
			recievedAwards += overController.ReturnAwardName(41) + ",";
		}
						
		
		//NEW PERFORMANCE AWARD 42 - ALL TARGET DIFFICULTY 2 PERFORMANCE STARS
		bool sharpshooter = true;
		// Same pattern for difficulty 2 target completions, unlocking skins 3, 5, 7, 9 and 11 for
		// levels 0 to 4.
		for(int i = 0; i < OverController.levels.Length; i++)
		{
			string key = "targetsCompleted" + i + "-" + 2;
			
			Debug.Log (key);
			
			int val = EPP.GetInt(key);
			
			if(val != 2)
				sharpshooter = false;
			else if(val == 2)
			{
				if(i == 0)
				{
					if(OverController.suitUnlockArray[3] == 0)
					{
						OverController.suitUnlockArray[3] = 1;
						mainMenu.newUnlock = 3;
					}
				}
				else if(i == 1)
				{
					if(OverController.suitUnlockArray[5] == 0)
					{
						OverController.suitUnlockArray[5] = 1;
						mainMenu.newUnlock = 5;
					}
				}
				else if(i == 2)
				{
					if(OverController.suitUnlockArray[7] == 0)
					{
						OverController.suitUnlockArray[7] = 1;
						mainMenu.newUnlock = 7;
					}
				}
				else if(i == 3)
				{
					if(OverController.suitUnlockArray[9] == 0)
					{
						OverController.suitUnlockArray[9] = 1;
						mainMenu.newUnlock = 9;
					}
				}
				else if(i == 4)
				{
					if(OverController.suitUnlockArray[11] == 0)
					{
						OverController.suitUnlockArray[11] = 1;
						mainMenu.newUnlock = 11;
					}
				}
			}
		}
		if(OverController.awardsArray[42] == 0 && sharpshooter)
		{
			OverController.awardsArray[42] = 1;
			recievedAwards += overController.ReturnAwardName(42) + ",";
		}
		//AWARD NO 43 - COLLECT ALL GOLD BALLOONS
		
		
		if(OverController.awardsArray[43] == 0)
		{
			bool findNemo = true;
			// Award 43 needs a "gs" value of 1 for every level.
			for(int i = 0; i < OverController.levels.Length; i++)
			{
				string key = "gs" + i;
			
				int val = PlayerPrefs.GetInt(key);
			
				if(val != 1)
				{
					findNemo = false;
				}
			}

			if(findNemo)
			{
				OverController.awardsArray[43] = 1;
				recievedAwards += overController.ReturnAwardName(43) + ",";
			}
		}
		// Logs every name granted since the last Start, not only those from this call.
		Debug.Log("awards = " + recievedAwards);
		
	}//end all awards checks
	/// <summary>
	/// Counts up to seven stars for a level: three for best-score thresholds, three for completed
	/// target difficulties and one for the gold balloon; three or more unlock the next level. level
	/// must be 0 to 3, the only levels with a star table here; any other value leaves starScores
	/// null.
	/// </summary>
	public bool CheckLevelUnlock(int level){
		int[] starScores = null;
		int starCount = 0;
		

		if(level == 0)
			starScores = mainMenu.starScores0;		
		else if(level == 1)
			starScores = mainMenu.starScores1;
		else if(level == 2)
			starScores = mainMenu.starScores2;
		else if(level == 3)
			starScores = mainMenu.starScores3;

		// Each threshold is tested on its own: with thresholds of, say, 5000, 10000 and 20000 and
		// a best of 21876 (12000 after subtracting 9876), two stars are counted.
		for(int i = 0; i < 3; i++)
		{
			if((OverController.bestScores[level] - 9876) >= starScores[i])
			{
				starCount ++;
				Debug.Log("level check score star count = " + starCount);
			}
		}
		
		for(int i = 0; i < 3; i++)
		{
			string key = "targetsCompleted" + level + "-" + i;
			
			int val = EPP.GetInt(key);
							
			// Only a value of 2 (completed) counts; 1 merely means the difficulty is unlocked.
			if(val == 2)
			{
				starCount ++;
				Debug.Log("level check target star count = " + starCount);
			}
		}
		
		string key1 = "gs" + level;
			
		int val1 = PlayerPrefs.GetInt(key1);
		
		if(val1 == 1)
		{
			Debug.Log("level check balloon star count = " + starCount);
			starCount ++;
		}
				
		// For example, two score stars plus completed difficulty 0 targets make 3, which is
		// enough.
		if(starCount >= 3)
			return true;
		else 
			return false;	
	}
}
