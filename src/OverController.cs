/*
 * Holds the game's state in static fields that the menu and flight scripts read and write, plus
 * instance lists for recorded flights and the award texts. Start keeps its object across scene
 * loads and runs LoadGameState to fill the statics from PlayerPrefs and EPP. It then asks IAP for
 * product data and only after that loads scene 1, so the menu sees loaded values. Flights are
 * turned into text by WriteVectors and ReadVectors and stored in PlayerPrefs under keys that end
 * in a slot number. SaveFlight writes the last* lists, and LoadFlight fills the saved* lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// The game's central state, kept across scenes on the object named OverController in scene 0. At
/// start it reads back what the menus saved (PlayerPrefs and EPP), then opens the menu. Flights are
/// kept here as position, rotation and event lists for the ghost and the replays.
/// </summary>
public class OverController : MonoBehaviour {
	
	// This build links to the store page of the Pro build.
	public const bool LITE_VERSION = true;
	public static bool DEBUG_MODE = false;
	public static string VERSION_NO = "1.0";
	
	#region Levels, suits, awards, products
	/// <summary>
	/// Static initializers run in textual order, so levels, wingsuitSkins and totalNoofAwards must
	/// stay above the saved-state arrays that take their lengths. Index i is the level that Scenes
	/// registers as scene 2 + i.
	/// </summary>
	public static Level[] levels = {
		new Level("level1", "ALPINE VALLEY", "THE START", true),
		new Level("level2", "CANYON RUN", "3 STARS ON ALPINE VALLEY", true),
		new Level("level3", "GLACIER PASS", "3 STARS ON CANYON RUN", false),
		new Level("level4", "FOREST GORGE", "3 STARS ON GLACIER PASS", false),
		new Level("level5", "SUMMIT DROP", "3 STARS ON FOREST GORGE", false)
	};
	
	public static Product[] products = {
		new Product("Supporters Pack", "Unlocks the supporter wingsuits", "supporterspack", "supporterspack")
	};
	public static List<string> productUnlockList = new List<string>();
	/// <summary>
	/// Filled by the IAP callback in Start; canMakePurchases becomes true only when that callback
	/// gets at least one product.
	/// </summary>
	public static List<IAPProduct> _products = new List<IAPProduct>();
	public static bool canMakePurchases = false;
	
	/// <summary>
	/// Each entry sits at the index equal to its id, 0 to 30, so suitUnlockArray, sized from this
	/// array, lines up with it entry by entry.
	/// </summary>
	public static WingsuitSkin[] wingsuitSkins = {
		Skin(0, "CLASSIC", "THE SUIT YOU START WITH", "THE START", "0"),
		Skin(1, "SUPPORTER", "THANK YOU FOR YOUR SUPPORT", "THE SUPPORTERS PACK", "supporterspack"),
		Skin(2, "SCARLET", "RED AS A WARNING FLARE", "3 POINTS STARS ON ALPINE VALLEY", "0"),
		Skin(3, "COBALT", "DEEP BLUE", "ALL HARD TARGETS ON ALPINE VALLEY", "0"),
		Skin(4, "EMERALD", "GREEN AS THE VALLEY FLOOR", "3 POINTS STARS ON CANYON RUN", "0"),
		Skin(5, "AMBER", "WARM ORANGE", "ALL HARD TARGETS ON ALPINE VALLEY OR CANYON RUN", "0"),
		Skin(6, "VIOLET", "PURPLE HAZE", "ALL HARD TARGETS ON CANYON RUN OR 3 POINTS STARS ON GLACIER PASS", "0"),
		Skin(7, "ONYX", "BLACK AS NIGHT", "ALL HARD TARGETS ON GLACIER PASS", "0"),
		Skin(8, "IVORY", "WHITE AS SNOW", "3 POINTS STARS ON FOREST GORGE", "0"),
		Skin(9, "CRIMSON", "DARK RED", "ALL HARD TARGETS ON FOREST GORGE", "0"),
		Skin(10, "AZURE", "SKY BLUE", "3 POINTS STARS ON SUMMIT DROP", "0"),
		Skin(11, "JADE", "STONE GREEN", "ALL HARD TARGETS ON SUMMIT DROP", "0"),
		Skin(12, "GOLD SUPPORTER", "GOLD TRIM", "THE SUPPORTERS PACK", "supporterspack"),
		Skin(13, "SILVER SUPPORTER", "SILVER TRIM", "THE SUPPORTERS PACK", "supporterspack"),
		Skin(14, "BRONZE SUPPORTER", "BRONZE TRIM", "THE SUPPORTERS PACK", "supporterspack"),
		Skin(15, "PLATINUM SUPPORTER", "PLATINUM TRIM", "THE SUPPORTERS PACK", "supporterspack"),
		Skin(16, "DIAMOND SUPPORTER", "DIAMOND TRIM", "THE SUPPORTERS PACK", "supporterspack"),
		Skin(17, "TIGER", "STRIPES OF ORANGE", "OPENING SUMMIT DROP", "0"),
		Skin(18, "ZEBRA", "STRIPES OF WHITE", "OPENING SUMMIT DROP", "0"),
		Skin(19, "LEOPARD", "SPOTS", "OPENING SUMMIT DROP", "0"),
		Skin(20, "FLAME", "FIRE ON THE WINGS", "OPENING SUMMIT DROP", "0"),
		Skin(21, "LIGHTNING", "BOLTS ON THE WINGS", "OPENING SUMMIT DROP", "0"),
		Skin(22, "CAMO", "HIDE IN THE TREES", "OPENING SUMMIT DROP", "0"),
		Skin(23, "NEON", "BRIGHT GREEN", "OPENING SUMMIT DROP", "0"),
		Skin(24, "STARS", "A NIGHT SKY", "OPENING SUMMIT DROP", "0"),
		Skin(25, "STRIPES", "RACING STRIPES", "OPENING SUMMIT DROP", "0"),
		Skin(26, "CHECKER", "CHEQUERED FLAG", "OPENING SUMMIT DROP", "0"),
		Skin(27, "CARBON", "WOVEN BLACK", "OPENING SUMMIT DROP", "0"),
		Skin(28, "CHROME", "MIRROR FINISH", "OPENING SUMMIT DROP", "0"),
		Skin(29, "SUNSET", "ORANGE TO PURPLE", "OPENING SUMMIT DROP", "0"),
		Skin(30, "ARCTIC", "ICE BLUE", "OPENING SUMMIT DROP", "0")
	};
	
	/// <summary>
	/// awardNames and awardDesc each hold 44 entries, so an index names the same award in both and
	/// in awardsArray.
	/// </summary>
	public static int totalNoofAwards = 44;
	
	/// <summary>
	/// These are instance arrays, so they are reached through the OverController object, as
	/// ReturnAwardName does, with an index from 0 to 43.
	/// </summary>
	public string[] awardNames = {
		"ACCEPTED", "CHUTE AVOIDED", "LOW FLIER", "TUNNEL VISION", "WALL OF DEATH",
		"AMBITIOUS", "MISSION", "COLD WEATHER", "SPORTING", "LUCKY",
		"SAFETY NET", "EAGLE", "FALCON", "FILM NOIR", "DOUBLE TEAM",
		"SNAKE", "PAYREUNION", "PINPOINT", "SHOWREEL", "HAWK",
		"CANYON HAWK", "CAREER PILOT", "SPLASHDOWN", "CANYON FALCON", "CANYON EAGLE",
		"TUNNEL VISION II", "TUNNEL VISION III", "PROGRESSIVE", "PROGRESSIVE II", "PROGRESSIVE III",
		"TUNNEL VISION IV", "GORGE HAWK", "GORGE EAGLE", "GORGE FALCON", "TUNNEL VISION V",
		"SUMMIT HAWK", "SUMMIT EAGLE", "SUMMIT FALCON", "SWEEPER", "ALL ACCESS",
		"HIDDEN", "PERFORMER", "SHARPSHOOTER", "BALLOON HUNTER"
	};
	
	public string[] awardDesc = {
		"Finish your first flight",
		"Finish a run without pulling your chute early",
		"Finish a points run under 50 points without pulling your chute early",
		"Fly through the tunnel on ALPINE VALLEY and finish the run",
		"Crash more than 50 times, on over 74% of your flights",
		"Survive a flight with a career of 25 runs",
		"Survive a flight with a career of 100 runs",
		"Survive a flight after clipping the cliff twice",
		"Survive a crash, with 3 survived crashes in your career",
		"Survive a flight with 50 broken bones in your career",
		"Pull your chute early on a finished run, with over 50 chutes on over 75% of your flights",
		"Score 20 000 on ALPINE VALLEY",
		"Score over 30 000 on ALPINE VALLEY",
		"Watch 50 replays",
		"Do 50 somersaults close to a surface",
		"Do 50 barrel rolls close to a surface",
		"Finish a run with a career of 50 runs",
		"Hit all 8 hard targets on ALPINE VALLEY and finish the run",
		"Score over 40 000 on ALPINE VALLEY",
		"Score over 10 000 on ALPINE VALLEY",
		"Score over 10 000 on CANYON RUN",
		"Reach a career score over 60 000",
		"Land in the water 20 times",
		"Score over 30 000 on CANYON RUN",
		"Score over 20 000 on CANYON RUN",
		"Fly through the tunnel on CANYON RUN and finish the run",
		"Fly through the tunnel on GLACIER PASS and finish the run",
		"Score over 3 000 on GLACIER PASS",
		"Score over 5 000 on GLACIER PASS",
		"Score over 6 000 on GLACIER PASS",
		"Fly through the tunnel on FOREST GORGE and finish the run",
		"Score over 7 000 on FOREST GORGE",
		"Score over 15 000 on FOREST GORGE",
		"Score over 30 000 on FOREST GORGE",
		"Fly through the tunnel on SUMMIT DROP and finish the run",
		"Score over 7 000 on SUMMIT DROP",
		"Score over 15 000 on SUMMIT DROP",
		"Score over 30 000 on SUMMIT DROP",
		"Win every other award",
		"Unlock SUMMIT DROP and every extra wingsuit",
		"Not awarded in this version",
		"Win all 3 points stars on every level",
		"Complete the hard targets on every level",
		"Find the golden balloon on every level"
	};
	#endregion
	
	#region Saved state
	/// <summary>
	/// These start all zero. LoadGameState replaces the first three with new arrays from ReadList
	/// and fills bestScores in place.
	/// </summary>
	public static int[] awardsArray = new int[totalNoofAwards];
	public static int[] suitUnlockArray = new int[wingsuitSkins.Length];
	public static int[] levelUnlockArray = new int[levels.Length];
	public static int[] bestScores = new int[levels.Length];
	
	public static float totalDistanceFlown;
	public static int totalFlights;
	public static int totalChutes;
	public static int totalCrashes;
	public static int bestScore;
	public static int longestCareer;
	public static int survivedRuns;
	public static int completedRuns;
	public static int closeRolls;
	public static int closeFlips;
	public static int careerBest;
	public static float careerDistanceFlown;
	public static int careerScore;
	public static int bestCareerScore;
	public static int careerTotalRuns;
	public static int careerTotalRunsStore;
	public static int brokenBones;
	public static int fractures;
	public static int concussions;
	public static int internalInjuries;
	public static int careerSurvivedCrashes;
	public static int replaysWatched;
	
	public static string playerName = string.Empty;
	/// <summary>
	/// Left empty here; LoadGameState generates one the first time and stores it.
	/// </summary>
	public static string uniqueIdentifier = string.Empty;
	public static int currentSkin;
	/// <summary>
	/// Also picks the terrain through levelSeed and the flight slot that LoadGameState loads.
	/// </summary>
	public static int currentLevel;
	
	// Settings
	public static bool musicOn = true;
	public static bool sfxOn = true;
	public static bool kmph;
	public static bool proximity;
	public static bool firstPerson;
	public static bool smokeTrailsOff;
	public static bool ghostActive = true;
	#endregion
	
	#region This run
	public static int lastResult = -1;
	public static float lastScore;
	public static float lastRunScore;
	public static float lastDistance;
	public static int lastTargets;
	public static bool bestRunScore;
	public static bool careerBestScore;
	public static bool sendCareerScore;
	public static bool earlyPull;
	
	/// <summary>
	/// These fields describe the current run only; lGoldBalloon is set by GoldBalloonTrigger when
	/// the flyer touches the balloon.
	/// </summary>
	public static int lBrokenBones;
	public static int lFractures;
	public static int lConcussions;
	public static int lInternalInjuries;
	public static int lCloseRolls;
	public static int lCloseFlips;
	public static int lClipped;
	public static bool lClose;
	public static bool lTunnel;
	public static bool lGoldBalloon;
	
	public static bool paused;
	public static bool targetMode;
	public static int targetDifficulty;
	public static bool practiseMode;
	public static bool replayMode;
	public static bool followMode;
	public static int kamcordMode;
	
	public static bool justLoaded;
	public static bool newsDownloaded;
	public static string newsString = string.Empty;
	public static bool updateScores = true;
	
	// Controls: mode 0, 1 or 2 picks one of the Wingsuit tilt schemes.
	public static int controlMode = 0;
	public static float controlSensitivity = 0.05f;
	public static float controlMax = 0.9f;
	public static float hSense = 15000f;
	public static float vSense = 15000f;
	
	public static int cameraMode = 2;
	public static Vector3 cameraOffset = Vector3.zero;
	#endregion
	
	#region Flights
	// Seconds between two recorded samples; Ghost steps by the same increment.
	public static float recordIncrement = 0.1f;
	
	public static bool lastFlight;
	public static int lastFlightLevel;
	/// <summary>
	/// Set by LoadFlight; while it is false, the saved lists and these two ints keep whatever they
	/// held before.
	/// </summary>
	public static bool savedFlight;
	public static int savedFlightLevel;
	public static int savedFlightSkin;
	
	/// <summary>
	/// CreateFlight assigns new lists rather than clearing these, so a list handed out earlier
	/// keeps its samples.
	/// </summary>
	public List<Vector3> lastFlightPositions = new List<Vector3>();
	public List<Vector3> lastFlightRotations = new List<Vector3>();
	public List<Vector2> lastFlightEvents = new List<Vector2>();
	public List<Vector3> savedFlightPositions = new List<Vector3>();
	public List<Vector3> savedFlightRotations = new List<Vector3>();
	public List<Vector2> savedFlightEvents = new List<Vector2>();
	#endregion
	
	/// <summary>
	/// The same level always gets the same terrain, and each level its own.
	/// </summary>
	public static int levelSeed
	{
		// The seed is linear in the level index, so each level gets a distinct one: level 0 gives
		// 1232, level 1 gives 9151 and level 2 gives 17070.
		get { return 1232 + currentLevel * 7919; }
	}
	
	static WingsuitSkin Skin(int id, string name, string description, string unlockDescription, string packageId)
	{
		// For id 3 the texture and icon names are "wingsuit3" and "icon3".
		return new WingsuitSkin(id, name, description, unlockDescription, "wingsuit"+id, "icon"+id, packageId);
	}
	
	void Start () {
		// Keeps this object, and with it the instance award and flight lists, alive through the
		// loads of the menu and flight scenes.
		DontDestroyOnLoad(gameObject);
		
		// State is read before scene 1 opens, so the menu starts from saved values.
		LoadGameState();
		
		// Only the first product is requested, and the callback replaces _products with what comes
		// back.
		IAP.requestProductData(new string[] {products[0].androidId}, (List<IAPProduct> found) => {
			_products = found;
			canMakePurchases = found.Count > 0;
		});
		
		justLoaded = true;
		// Scene 1 is the menu, as Scenes.Register sets it up.
		Application.LoadLevel(1);
	}
	
	/// <summary>
	/// Reads back what Main_Menu.SaveGameState and the settings screens wrote. Keys named ...Off mean
	/// on by default; the unlock lists are comma lists.
	/// </summary>
	public void LoadGameState()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so on a first run music, sound and ghost
		// are on and the other switches are off.
		musicOn = PlayerPrefs.GetInt("musicOff") == 0;
		sfxOn = PlayerPrefs.GetInt("sfxOff") == 0;
		ghostActive = PlayerPrefs.GetInt("ghostOff") == 0;
		smokeTrailsOff = PlayerPrefs.GetInt("smokeTrailsOff") == 1;
		kmph = PlayerPrefs.GetInt("kmph") == 1;
		proximity = PlayerPrefs.GetInt("proxon") == 1;
		firstPerson = PlayerPrefs.GetInt("firstPerson") == 1;
		
		totalDistanceFlown = PlayerPrefs.GetFloat("totalDistanceFlown");
		totalFlights = PlayerPrefs.GetInt("totalFlights");
		totalChutes = PlayerPrefs.GetInt("totalChutes");
		totalCrashes = PlayerPrefs.GetInt("totalCrashes");
		bestScore = PlayerPrefs.GetInt("bestScore");
		for(int i = 0; i < levels.Length; i++)
		{
			// Best scores carry the same 9876 offset that LastRunScore removes: a stored 5000 is
			// held as 14876.
			bestScores[i] = EPP.GetInt("bestScores"+i) + 9876;
		}
		longestCareer = PlayerPrefs.GetInt("longestCareer");
		survivedRuns = PlayerPrefs.GetInt("survivedRuns");
		completedRuns = PlayerPrefs.GetInt("completedRuns");
		closeRolls = PlayerPrefs.GetInt("closeRolls");
		closeFlips = PlayerPrefs.GetInt("closeFlips");
		careerBest = PlayerPrefs.GetInt("careerBest");
		careerDistanceFlown = PlayerPrefs.GetFloat("careerDistanceFlown");
		careerScore = PlayerPrefs.GetInt("careerScore");
		bestCareerScore = EPP.GetInt("bestCareerScore");
		careerTotalRuns = PlayerPrefs.GetInt("careerTotalRuns");
		// Not read from storage: every load starts this count at 0.
		careerTotalRunsStore = 0;
		brokenBones = PlayerPrefs.GetInt("careerBrokenBones");
		fractures = PlayerPrefs.GetInt("careerFractures");
		concussions = PlayerPrefs.GetInt("careerConcussions");
		internalInjuries = PlayerPrefs.GetInt("careerInternalInjuries");
		careerSurvivedCrashes = PlayerPrefs.GetInt("careerSurvivedCrashes");
		replaysWatched = PlayerPrefs.GetInt("replaysWatched");
		
		currentSkin = PlayerPrefs.GetInt("currentSkin");
		currentLevel = PlayerPrefs.GetInt("selectedLevel");
		playerName = PlayerPrefs.GetString("playerName");
		
		uniqueIdentifier = PlayerPrefs.GetString("uniqueIdentifier");
		if(uniqueIdentifier == string.Empty)
		{
			// The identifier is made once, as 32 hex digits without hyphens, and stored so later
			// loads reuse it.
			uniqueIdentifier = System.Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString("uniqueIdentifier", uniqueIdentifier);
		}
		
		// ReadList fixes each length: a shorter saved list is padded with zeros and a longer one
		// is cut.
		awardsArray = ReadList(EPP.GetString("awards"), totalNoofAwards);
		suitUnlockArray = ReadList(EPP.GetString("suitUnlocks"), wingsuitSkins.Length);
		levelUnlockArray = ReadList(EPP.GetString("levelUnlocks"), levels.Length);
		// The first suit and the first level are open whatever the saved lists say.
		suitUnlockArray[0] = 1;
		levelUnlockArray[0] = 1;
		// Easy targets are open on every level; completing a difficulty opens the next one.
		for(int i = 0; i < levels.Length; i++)
		{
			// This writes to EPP during a load, so a key such as "targetsCompleted2-0" reads 1
			// from then on.
			if(EPP.GetInt("targetsCompleted"+i+"-0") == 0)
			{
				EPP.SetInt("targetsCompleted"+i+"-0", 1);
			}
		}
		
		// Run and mode flags are reset on every call, so whatever they hold when this runs, play
		// starts from the menu's state.
		lastResult = -1;
		paused = false;
		replayMode = false;
		practiseMode = false;
		targetMode = false;
		targetDifficulty = 0;
		kamcordMode = 0;
		lastFlight = false;
		newsDownloaded = false;
		newsString = string.Empty;
		updateScores = true;
		
		// Loads the selected level's best-run slot into the saved lists.
		LoadFlight(currentLevel);
	}
	
	static int[] ReadList(string list, int length)
	{
		int[] values = new int[length];
		// Empty entries are dropped before indexing: "1,0,,1" with length 5 gives 1, 0, 1, 0, 0. A
		// part that TryParse rejects leaves 0 in its place, and an empty string gives all zeros.
		string[] parts = list.Split(new char[] {','}, System.StringSplitOptions.RemoveEmptyEntries);
		for(int i = 0; i < parts.Length && i < length; i++)
		{
			int.TryParse(parts[i], out values[i]);
		}
		return values;
	}
	
	/// <summary>
	/// The last run's score without the 9876 start offset, as Wingsuit.TotalScore.
	/// </summary>
	public static float LastRunScore()
	{
		// A lastRunScore of 19876 gives 10000.
		return lastRunScore - 9876;
	}
	
	public string ReturnAwardName(int award)
	{
		return awardNames[award];
	}
	
	public void CreateFlight()
	{
		lastFlightPositions = new List<Vector3>();
		lastFlightRotations = new List<Vector3>();
		lastFlightEvents = new List<Vector2>();
	}
	
	/// <summary>
	/// Keeps the last flight in a slot: a level's index for its best run, 80 + level for the
	/// player's saved replay.
	/// </summary>
	public void SaveFlight(int slot)
	{
		// Every key carries the slot: slot 82 writes flightPositions82, flightRotations82 and so
		// on, and saveslotFilled82 marks it for LoadFlight.
		PlayerPrefs.SetString("flightPositions"+slot, WriteVectors(lastFlightPositions));
		PlayerPrefs.SetString("flightRotations"+slot, WriteVectors(lastFlightRotations));
		StringBuilder events = new StringBuilder();
		foreach(Vector2 e in lastFlightEvents)
		{
			// Each event is written as "x,y;", so (1.5, 2) becomes "1.5,2;".
			events.Append(e.x.ToString(CultureInfo.InvariantCulture)).Append(',').Append(e.y.ToString(CultureInfo.InvariantCulture)).Append(';');
		}
		PlayerPrefs.SetString("flightEvents"+slot, events.ToString());
		PlayerPrefs.SetInt("flightLevel"+slot, lastFlightLevel);
		PlayerPrefs.SetInt("flightSkin"+slot, currentSkin);
		PlayerPrefs.SetInt("saveslotFilled"+slot, 1);
		
		// Only level slots record a ghost level. Slot 0 uses the bare key "ghostLevel", and slot 3
		// writes 3 under "ghostLevel3".
		if(slot < 80)
		{
			PlayerPrefs.SetInt(slot == 0 ? "ghostLevel" : "ghostLevel"+slot, slot);
		}
	}
	
	/// <summary>
	/// Puts the flight kept in a slot into the saved flight lists; savedFlight tells whether there
	/// was one.
	/// </summary>
	public void LoadFlight(int slot)
	{
		// A slot that was never saved reads 0 and returns early.
		savedFlight = PlayerPrefs.GetInt("saveslotFilled"+slot) == 1;
		if(!savedFlight)
		{
			return;
		}
		savedFlightPositions = ReadVectors(PlayerPrefs.GetString("flightPositions"+slot));
		savedFlightRotations = ReadVectors(PlayerPrefs.GetString("flightRotations"+slot));
		savedFlightEvents = new List<Vector2>();
		// Events split on ';' and then on ','; "1.5,2;3,0;" gives (1.5, 2) and (3, 0).
		foreach(string e in PlayerPrefs.GetString("flightEvents"+slot).Split(new char[] {';'}, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] xy = e.Split(',');
			savedFlightEvents.Add(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
		}
		savedFlightLevel = PlayerPrefs.GetInt("flightLevel"+slot);
		savedFlightSkin = PlayerPrefs.GetInt("flightSkin"+slot);
	}
	
	static string WriteVectors(List<Vector3> list)
	{
		StringBuilder sb = new StringBuilder();
		foreach(Vector3 v in list)
		{
			// Invariant culture keeps '.' as the decimal point, so ',' and ';' stay free as
			// separators. "R" writes enough digits for ReadVectors to get the same float back.
			sb.Append(v.x.ToString("R", CultureInfo.InvariantCulture)).Append(',');
			sb.Append(v.y.ToString("R", CultureInfo.InvariantCulture)).Append(',');
			sb.Append(v.z.ToString("R", CultureInfo.InvariantCulture)).Append(';');
		}
		return sb.ToString();
	}
	
	static List<Vector3> ReadVectors(string text)
	{
		List<Vector3> list = new List<Vector3>();
		// The trailing ';' leaves an empty part that RemoveEmptyEntries drops: "1,2,3;4.5,0,-1;"
		// gives two vectors, and an empty string gives an empty list.
		foreach(string v in text.Split(new char[] {';'}, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] xyz = v.Split(',');
			list.Add(new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture)));
		}
		return list;
	}
}
