/*
 * Drives the whole front-end menu of the flight game with Unity's immediate-mode GUI. OnGUI runs
 * on every GUI event and dispatches on menuMode to one drawing method per screen, and buttons
 * change menuMode so that the next call draws another screen. Each screen method first builds a
 * nested MenuScreen, which paints the background and title and wires Back/Next buttons and the
 * Escape key to menuMode. Game-wide state lives in OverController's static fields and is persisted
 * through PlayerPrefs and EPP; the screens read and toggle it, and SaveGameState writes it back
 * after a run. Coroutines post and fetch scores and news over HTTP and fill the string caches that
 * the high-score and main screens render.
 */
using UnityEngine; 
using System; 
using System.Collections;
using System.Security.Cryptography;
using System.Text; 
using System.Text.RegularExpressions;

public class Main_Menu : MonoBehaviour {
	/// <summary>
	/// Screens that OnGUI can draw. NONE has no case in OnGUI, so it would draw nothing; MenuScreen
	/// uses it as its unset previous/next target.
	/// </summary>
	public enum MenuMode
	{
		MAIN_MENU,
		HOW,
		ABOUT,
		OPTIONS,
		STATS,
		LASTRUN,
		REPLAY,
		PILOT,
		ACHIEVEMENTS,
		HIGHSCORES,
		LEVELSELECT,
		MODESELECT,
		DEBUG_MENU,
		SUIT_AWARD,
		TARGET_AWARD,
		BALLOON_AWARD,
		LEVEL_AWARD,
		PURCHASE,
		UPGRADE,
		LOADGAME,
		NONE
	}
	
	/// <summary>
	/// Size class picked from Screen.width in setScreenReselution; it decides which GUISkin becomes
	/// menuSkin.
	/// </summary>
	public enum ScreenSpecification
	{
		LOW,
		MEDIUM,
		HIGH,
		VERY_HIGH
	}
	
	/// <summary>
	/// Current screen, read by OnGUI on every GUI event and written by buttons here and in
	/// MenuScreen. It starts at MAIN_MENU, the first enum value, unless Start finds a pending run
	/// result.
	/// </summary>
	private MenuMode menuMode;
    /// <summary>
    /// Mode index on the mode-select screen: 0 is the points run and 1 to 3 are target runs easy,
    /// medium and hard. The arrows wrap it within 0..3.
    /// </summary>
    private int gameModeSelected = 0;
	private ScreenSpecification screenSpecification;
    /// <summary>
    /// Shared layout helper; MenuScreen reaches it through its Main_Menu reference to place the
    /// background, title and navigation buttons.
    /// </summary>
    private SwipeScreenLayout layout = new SwipeScreenLayout();

	#region Textures
	/// <summary>
	/// Background draw size, set in Start to the screen size scaled by 1600/1500 across and
	/// 1600/1000 down, so the centred background overflows the screen edges.
	/// </summary>
	public float menuWidth;
	public float menuHeight;
	
	/// <summary>
	/// Index of the how-to slide, 0..3; OnGUI resets it to 0 whenever another screen is shown.
	/// </summary>
	private int howToSlidePosition = 0;
	
	public Texture2D howToSlide1Texture;
	public Texture2D howToSlide2Texture;
	public Texture2D howToSlide3Texture;
	public Texture2D howToSlide4Texture;
	
	public Texture2D logoTexture;
	public Texture2D swipeLogoTexture;
	public Texture2D mainMenuTexturePro;
	public Texture2D mainMenuTextureLite;
	public Texture2D tutorialTexture;
	public Texture2D aboutTexture;
	public Texture2D optionsTexture;
	public Texture2D statsTexture;
	public Texture2D resultsTexture;
	public Texture2D pilotTexture;
	
	public Texture2D menuNext;
	public Texture2D arrowTexture;
	public Texture2D arrowTextureLeft;
	#endregion 
	#region Vars
	/// <summary>
	/// Seconds since the last navigation. Escape on the main and last-run screens acts only once
	/// this exceeds 0.5, so the same Escape press that just returned to a screen (which zeroes it
	/// in MenuScreen) cannot also quit or leave that screen.
	/// </summary>
	private float touchTimer = 0.5f;
	/// <summary>
	/// Shared scroll offset for every scroll view. Update adds touch drag to it, and screens reset
	/// it when they are opened.
	/// </summary>
	public Vector2 scrollPosition = Vector2.zero;
	private GUISkin menuSkin;
	public GUISkin menuSkin_LOW;
	public GUISkin menuSkin_MEDIUM;
	public GUISkin menuSkin_HIGH;
	public GUISkin menuSkin_VERY_HIGH;
	
	private OverController overController;
	private bool firstRun = true;
	
	/// <summary>
	/// Per-level top-list cache: entries of two fields joined by '|' and ended by ',', filled by
	/// LoadHighScoresWorld and split by HighScores. An empty slot reads as still loading.
	/// </summary>
	private string[] scoresStringWorld = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
	/// <summary>
	/// Career top-list cache filled by LoadHighScoresWorldCareer in the same '|' and ',' form.
	/// </summary>
	private string scoresStringWorldCareer = string.Empty;
	/// <summary>
	/// Last server reply, or error text, from SendScores and SendScoresCareer.
	/// </summary>
	private string scoresString = string.Empty;
	/// <summary>
	/// Per-level cache of the player's own entry, filled by LoadHighScoresWorldPlayer, or "NO
	/// SCORE| " when the stored best is 100 or less.
	/// </summary>
	private string[] scoresStringWorldPlayer = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
	/// <summary>
	/// 0 shows the player's own entry and 1 shows the top list; either toggle button in HighScores
	/// flips it.
	/// </summary>
	private int scoreMode = 1;
	/// <summary>
	/// Set once an upload flag has been written for this run, so later GUI calls of LastRunSlides
	/// do not write it again.
	/// </summary>
	private bool scoreSent = false;
	
	public Texture2D lite_logo;
	
	private bool startPractise = false;
	/// <summary>
	/// Request flag. Once it is set, the next call of LastRunSlides or Replay prepares
	/// OverController for the run and switches to LOADGAME.
	/// </summary>
	private bool startCareer = false;
	
	/// <summary>
	/// X position of the scrolling news ticker. It starts mid-screen, moves left over time and
	/// wraps to the right edge after passing 1.5 screen widths to the left.
	/// </summary>
	private float newsXPos;
	
	/// <summary>
	/// Base height for labels and buttons. setScreenReselution may set it to 80 and then scales it
	/// through resModX.
	/// </summary>
	public float buttonHeight = 60.0f;
	public float buttonSpace = 50.0f;
	/// <summary>
	/// Set to 2 on HIGH screens and left at 1 otherwise. It scales the high-score start scroll
	/// offset and the content height in MenuScreen.openScrollView.
	/// </summary>
	public float widthModifier = 1.0f;
	
	/// <summary>
	/// Slide of the results sequence: 1 is the message and awards, 2 the score text, 3 the
	/// distance, 4 the awards list.
	/// </summary>
	private int lastRunPosition = 1;
	/// <summary>
	/// Pending award indices, where -1 means none. While any is above -1, results slide 1 shows
	/// that award screen instead, and the award's DONE button sets it back to -1.
	/// </summary>
	public int newUnlock = -1;
	public int newLevelUnlock = -1;
	public int newTargetUnlock = -1;
	public int newGoldBalloon = -1;
	
	public AudioSource wingMusic;
	
	public GameObject wingsuitMenu;
	public GameObject wingsuitMenuRender;
	/// <summary>
	/// Animation on the menu suit model, cached in Start and played on the suit screens.
	/// </summary>
	private Animation wingAnimation;
	/// <summary>
	/// Kept disabled from Start; the suit screens render it by hand on Repaint events.
	/// </summary>
	public Camera menuCamera;
	private int selectedSuit;
	public Light menuLight;
	
	public Texture2D icon_achievements;
	public Texture2D icon_career;
	public Texture2D icon_highscores;
	public Texture2D icon_instructions;
	public Texture2D icon_replay;
	public Texture2D icon_settings;
	public Texture2D icon_stats;
	public Texture2D icon_start;
	
	/// <summary>
	/// Icon edge in reference pixels before resModX scaling.
	/// </summary>
	private float iconSize = 100;
	private float iconStartWidth = 512;
	
	private bool levelSelect = false;
	/// <summary>
	/// Level index shared by the level-select, replay and high-score screens. Their arrows wrap it
	/// and copy it to OverController.currentLevel.
	/// </summary>
	private int levelSelected = 0;
	
	public Texture2D goldStar;
	public Texture2D greyStar;
	public Texture2D levelGoldStar;
	public Texture2D levelWhiteStar;
	
	/// <summary>
	/// Display labels for the three points-mode star thresholds, one array per level index 0..4,
	/// listed by DisplayStarsNewSplit.
	/// </summary>
	string [] l1 = {"5 000", "10 000", "20 000"};
	string [] l2 = {"4 000", "9 000", "13 000"};
	string [] l3 = {"2 000", "3 500", "5 000"};
	string [] l4 = {"10 000", "20 000", "30 000"};
	string [] l5 = {"15 000", "25 000", "35 000"};
	
	/// <summary>
	/// Inspector score thresholds for each level. CheckScoreStarsWon and CheckLevelUnlock read the
	/// first three entries.
	/// </summary>
	public int[] starScores0;
	public int[] starScores1;
	public int[] starScores2;
	public int[] starScores3;
	public int[] starScores4;
	
	/// <summary>
	/// Set when START is pressed on mode select without a valid pilot name, so the pilot screen
	/// adds its own START button.
	/// </summary>
	private bool readyToFly = false;
	
	public GUISkin optionsSkin;
	public GUIStyle rowSelectedStyle;
	public int numRows;
	public Vector2 rowSize;
	public Vector2 windowMargin;
	public Vector2 listMargin;
	private Rect windowRect;
	private Vector2 listSize;
	
	/// <summary>
	/// Package id of the suit the player tried to buy; PilotMenu sets it before opening PURCHASE.
	/// </summary>
	private string purchaseProductId;
	
	public float inertiaDuration = 0.75f;
	
	/// <summary>
	/// Asked once per scene load, through CheckAwards in OnGUI, to evaluate awards after a run.
	/// </summary>
	public AwardsManager awardsManager; 
	/// <summary>
	/// Per-scene flag: after the last-run replay is saved, its save button turns into a plain
	/// label.
	/// </summary>
	private bool lastRunSaved = false;
	
	
	/// <summary>
	/// Two-step LOADGAME switch. Callers set it false so the loading slide draws once; LoadGame
	/// then sets it true, and the next GUI call loads the scene.
	/// </summary>
	private bool doLevelLoad;

	/// <summary>
	/// Appended to the blob text before hashing in GetHString.
	/// </summary>
	public const string private_key = "PRIVATE_KEY_PLACEHOLDER";
	
	/// <summary>
	/// Store page that Upgrade opens.
	/// </summary>
	private string androidProStoreLink = "market://details?id=com.fenrotec.wingsuitpro";
	private string iosProStoreLink = "https://itunes.apple.com/app/wingsuit-pro/idAPP_STORE_ID?ls=1&mt=8";
	
	
	/// <summary>
	/// Caches that let star counts be read from prefs once per level or mode change instead of on
	/// every GUI call. The level and mode arrows clear them.
	/// </summary>
	private bool starsCalculated = false;
	private bool starsSplitCalculated = false;
	private bool checkedTargetStarsWon = false;
	
	/// <summary>
	/// Cached star counts: starCount is the 0..7 total for DisplayStarsNew, and the other three are
	/// the per-category counts for DisplayStarsNewSplit.
	/// </summary>
	private int starCount = 0;
	private int starCountPoints = 0;
	private int starCountTarget = 0;
	private int starCountGolden = 0;
	
	/// <summary>
	/// Last result cached by CheckTargetStarsWon.
	/// </summary>
	private bool targetStarsWon = false;
	
	/// <summary>
	/// True while the how-to slides are shown as first-time help before level select. The centred
	/// NEXT in MenuScreen.setNextScreen clears it and stores HELPSHOWN.
	/// </summary>
	public bool firstHelp;
	#endregion

    #region Private Methods
    #region Main Start
    /// <summary>
    /// Runs once when the menu scene loads, before the first OnGUI. It prepares scene objects,
    /// picks the first screen and starts background network work.
    /// </summary>
    void Start () {
		OverController.kamcordMode = 0;
		
		// Frees assets left loaded by the previous scene.
		Resources.UnloadUnusedAssets();
		lastRunSaved = false;
		
		// The 3D suit model and its camera stay hidden until a suit screen enables the model and
		// renders the camera itself.
		wingsuitMenu.active = false;
		wingAnimation = wingsuitMenu.GetComponent<Animation>();
		menuCamera.enabled = false;
		
		
		overController = GameObject.Find("OverController").GetComponent<OverController>();
		
		
		scoreSent = false;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Kamcord.SetTwitterDescription("Want to fly? Visit www.flightgame.example and download the app for free!!");
		
		// A result from a finished run (-1 means none) opens the results slides instead of the
		// main menu.
		if(OverController.lastResult > -1)
		{
			menuMode = MenuMode.LASTRUN;
		}
		
		// Must run before OnGUI, because it sets menuSkin, which OnGUI assigns to GUI.skin.
		setScreenReselution();
		
		// News is fetched on each menu load until one download succeeds; LoadLatestNews sets
		// newsDownloaded only when it received text.
		if(!OverController.newsDownloaded)
		{
			StartCoroutine(LoadLatestNews());
		}
		
		newsXPos = Screen.width * 0.5f;
		
		if(OverController.musicOn)
		{
			wingMusic.Play();
		}
		
		touchTimer = 0.5f;
		
		// Only on the first menu load after justLoaded is set, uploads left pending in PlayerPrefs
		// are retried.
		if(OverController.justLoaded)
		{
			for(int i = 0; i<OverController.levels.Length; i++)
			{
				//request score uploads if saved scores exist
				if(PlayerPrefs.GetInt("scoresSend"+i) == 1)
				{
					// Every read of bestScores in this file subtracts 9876. A level is sent only
					// when that result exceeds 100.
					if(OverController.bestScores[i]-9876 > 100)
					{
						// SendScores clears the scoresSend flag only on success, so a failed
						// upload stays pending for a later retry.
						StartCoroutine(SendScores(i));		
					}
				}
			}
			
			if(PlayerPrefs.GetInt("careerSend") == 1)
			{
				StartCoroutine(SendScoresCareer());
			}
			
			// Forces the high-score screen to refetch the world lists the next time it opens.
			OverController.updateScores = true;
			OverController.justLoaded = false;
		}
		
		levelSelected = OverController.currentLevel;
		
		// For a 1500x1000 screen this gives 1600x1600; for 1280x720 it gives about 1365x1152.
		menuWidth = Screen.width * (1600.0f/1500.0f);
		menuHeight = Screen.height * (1600.0f/1000.0f);
		
		// Puts the currently selected suit's texture on the menu model.
		wingsuitMenuRender.renderer.material.mainTexture = Resources.Load("Skins/"+OverController.wingsuitSkins[OverController.currentSkin].filename) as Texture;
	}
	#endregion
	#region Main Update
	/// <summary>
	/// Per-frame input only. It advances touchTimer and turns a one-finger drag into vertical
	/// scroll of twice the finger movement, which the GUILayout scroll views then use.
	/// </summary>
	void Update()
	{
		touchTimer += (Time.deltaTime);
		
		if (Input.touchCount > 0) 
		{
			Touch touch = Input.touches[0]; 
			if (touch.phase == TouchPhase.Moved) 
			{
				scrollPosition.y += touch.deltaPosition.y * 2;
			}
		}
		
	}
	#endregion
	#region On GUI
	/// <summary>
	/// Unity may call this several times per frame, for the layout, input and repaint events. Each
	/// screen method must therefore rebuild the same controls on every call and keep its state only
	/// in fields.
	/// </summary>
	void OnGUI(){
		GUI.skin = menuSkin;
		//called every frame, controls render of the menu		
		if(menuMode != MenuMode.HOW)
		{
			// Leaving the tutorial resets it, so reopening it starts at the first slide.
			howToSlidePosition = 0;
		}
		
		switch(menuMode)
		{
			case MenuMode.MAIN_MENU:
				MainMenu();
				break;
			case MenuMode.HOW:
				HowTo();
				break;
			case MenuMode.ABOUT:
				About();
				break;
			case MenuMode.OPTIONS:
				Options();
				break;
			case MenuMode.STATS:
				Stats();
				break;
			case MenuMode.LASTRUN:
				LastRunSlides();
				
				// firstRun stays true only until the first results draw in this scene, so awards
				// are checked and progress is saved once per scene load.
				if(firstRun)
				{
					firstRun = false;
					awardsManager.CheckAwards();
					SaveGameState();
					//reset scroll position
					scrollPosition = Vector2.zero;
				}
				break;
			case MenuMode.REPLAY:
				Replay();
				break;
			case MenuMode.PILOT:
				PilotMenu();
				break;
			case MenuMode.ACHIEVEMENTS:
				Achievments();
				break;
			case MenuMode.HIGHSCORES:
				HighScores();
				break;
			case MenuMode.LEVELSELECT:
				LevelSelect();
				break;
			case MenuMode.MODESELECT:
				ModeSelect();
				break;
			case MenuMode.DEBUG_MENU:
				DebugMenu();
				break;
			case MenuMode.LEVEL_AWARD:
				LevelAward();
				break;
			case MenuMode.SUIT_AWARD:
				SuitAward();
				break;
			case MenuMode.BALLOON_AWARD:
				GoldenBalloonAward();
				break;
			case MenuMode.TARGET_AWARD:
				TargetAward();
				break;
			case MenuMode.PURCHASE:
				Purchase();
				break;
			case MenuMode.UPGRADE:
				Upgrade();
				break;
			case MenuMode.LOADGAME:
				LoadGame();
				break;
		}
	}
	#endregion
	#region UI Menu Screens
	
	/// <summary>
	/// Two-call loader. Callers set doLevelLoad false, so the first call only paints a loading
	/// slide and sets the flag; the following GUI call loads the scene, which lets the slide appear
	/// before the load blocks.
	/// </summary>
	private void LoadGame()
	{
		if(doLevelLoad && !OverController.replayMode)
		{
			// Normal runs load the current level; replays load the level that the saved flight was
			// recorded on.
			Application.LoadLevel(OverController.levels[OverController.currentLevel].name);
		}
		else if(doLevelLoad && OverController.replayMode)
		{
			Application.LoadLevel(OverController.levels[OverController.savedFlightLevel].name);
		}
		
		MenuScreen menuScreen = new MenuScreen(this, tutorialTexture, "LEVEL LOADING PLEASE WAIT!");
		
		//draw random how to play image
		switch(UnityEngine.Random.Range(1,3))
		{
			// Random.Range with int arguments excludes the maximum, so only slides 1 and 2 can be
			// picked.
			case 1:
				GUI.DrawTexture(layout.Middle(0, 0, layout.resModX(howToSlide2Texture.width), layout.resModY(howToSlide2Texture.height)), howToSlide2Texture);
				GUI.Label(layout.Top(0.0f, 0.23f, Screen.width / 2.0f, buttonHeight), "THE CLOSER YOU GET TO A SURFACE\nTHE MORE POINTS YOU SCORE", "BodyTextYellow");
				GUI.Label(layout.Middle(0.0f, -0.1f, Screen.width / 2.0f, buttonHeight), "MORE SURFACES EQUALS\nMORE POINTS", "BodyTextYellow");
				
				break;
			case 2:
				GUI.DrawTexture(layout.Middle(0, 0, layout.resModX(howToSlide3Texture.width), layout.resModY(howToSlide3Texture.height)), howToSlide3Texture);
				GUI.Label(layout.TopLeft(0.2f, 0.21f, Screen.width / 2.0f, buttonHeight), "STUNTS DOUBLE\nYOUR MULTIPLIER", "BodyTextWhiteLA");
				GUI.Label(layout.TopRight(-0.12f, 0.26f, Screen.width / 2.0f, buttonHeight), "SWIPE UP\nTO SOMERSAULT", "BodyTextYellowLA");
				GUI.Label(layout.Right(-0.17f, 0.11f, Screen.width / 2.0f, buttonHeight), "SWIPE RIGHT TO\nBARREL ROLL", "BodyTextYellowLA");
				GUI.Label(layout.BottomLeft(0.2f, 0.195f, Screen.width / 2.0f, buttonHeight * 2.5f), "SWIPE LEFT TO FLY\nBACKWARDS,\nSWIPE LEFT AGAIN\nTO RETURN", "BodyTextYellowLA");
				GUI.Label(layout.BottomRight(-0.125f, 0.22f, Screen.width / 2.0f, buttonHeight), "SWIPE DOWN\nTO DIVE", "BodyTextYellowLA");
				break;
		}
		
		doLevelLoad = true;
	}

	
	/// <summary>
	/// Upsell screen reached from lite-only levels and suits. Its store button logs an analytics
	/// event and opens the Android store link.
	/// </summary>
	private void Upgrade()
	{
		MenuScreen menuScreen = new MenuScreen(this, optionsTexture, "UPGRADE");
		
		GUILayout.BeginArea(layout.Middle(0,0,Screen.width, Screen.height/2));
		GUILayout.BeginVertical();
		
		GUILayout.Label("Upgrade to Wingsuit PRO", "HeadingWhite");
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Upgrade to Wingsuit Pro now for more incredible levels, more wingsuits and more achievements!", "BodyTextWhite", GUILayout.Width(Screen.width/2));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
			if(GUILayout.Button("SEE WINGSUIT PRO IN APP STORE", "HeadingYellow"))
			{
				
				string FlurryString = string.Empty;
				FlurryString = "User clicked upgrade link";
				FlurryAndroid.logEvent(FlurryString);

				string storeLink = string.Empty;
			
				storeLink = androidProStoreLink;
				
				Application.OpenURL(storeLink);
			}
				
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		menuScreen.setPreviousScreen(MenuMode.MAIN_MENU);
		wingsuitMenuRender.renderer.material.mainTexture = Resources.Load("Skins/wingsuit"+OverController.currentSkin) as Texture;
	}
	
	/// <summary>
	/// Shows the first loaded product when purchases are possible and at least one product exists;
	/// otherwise it shows a fallback message. Back returns to the pilot screen.
	/// </summary>
	private void Purchase()
	{
		MenuScreen menuScreen = new MenuScreen(this, optionsTexture, "PURCHASE SCREEN");
		        
		GUILayout.BeginArea(layout.Middle(0,0,Screen.width, Screen.height * 0.5f));
		GUILayout.BeginVertical();
		
		if( OverController.canMakePurchases && OverController._products != null && OverController._products.Count > 0 )
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(OverController._products[0].title, "HeadingWhite", GUILayout.Width(Screen.width*0.55f));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(OverController._products[0].description + " " + OverController._products[0].price , "BodyTextWhite", GUILayout.Width(Screen.width*0.55f));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			
			if( GUILayout.Button( "PURCHASE SUPPORTERS PACK", "HeadingYellow" ) )
			{
				string FlurryString = string.Empty;
				FlurryString = "User clicked buy supporters pack";
				FlurryAndroid.logEvent(FlurryString);	

				string purchaseProduct = OverController.products[0].androidId;
				
				// The completion callback is empty, so nothing on this screen changes when the
				// purchase finishes.
				IAP.purchaseNonconsumableProduct(purchaseProduct, (bool didSucceed ) => {});
			}
		}
		else
		{
			GUILayout.Label("Sorry you can't purchase at this time", "HeadingWhite");
		}
				
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		menuScreen.setPreviousScreen(MenuMode.PILOT);
	}
	
	/// <summary>
	/// Shortcut buttons that jump straight to the results and award screens; MainMenu offers this
	/// screen only when OverController.DEBUG_MODE is set. In debug mode the award screens fill in
	/// sample indices so that they can render.
	/// </summary>
	private void DebugMenu()
	{
		MenuScreen menuScreen = new MenuScreen(this, optionsTexture, "DEBUG MENU");
		
		GUILayout.BeginArea(layout.Middle(0,0,Screen.width, Screen.height/2));
		GUILayout.BeginVertical();
		
		if(GUILayout.Button("LASTRUN SCREEN", "BodyTextWhite"))
		{
			menuMode = MenuMode.LASTRUN;
		}
		
		if(GUILayout.Button("SUIT AWARD SCREEN", "BodyTextWhite"))
		{
			menuMode = MenuMode.SUIT_AWARD;
		}
		
		if(GUILayout.Button("TARGET AWARD SCREEN", "BodyTextWhite"))
		{
			menuMode = MenuMode.TARGET_AWARD;
		}
		
		if(GUILayout.Button("GOLDEN BALLOON AWARD SCREEN", "BodyTextWhite"))
		{
			menuMode = MenuMode.BALLOON_AWARD;
		}
		
		if(GUILayout.Button("LEVEL AWARD SCREEN", "BodyTextWhite"))
		{
			menuMode = MenuMode.LEVEL_AWARD;
		}


		if(GUILayout.Button("Show An Alert", "BodyTextWhite"))
		{
			EtceteraAndroid.showAlert("Alert", "This is an alert", "OK");
		}
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		menuScreen.setPreviousScreen(MenuMode.MAIN_MENU);
	}

	/// <summary>
	/// Home screen. The large button goes to level select, or to the tutorial the first time; the
	/// icon column opens the feature screens; and a news ticker scrolls along the bottom.
	/// </summary>
	private void MainMenu()
	{		
		//ensure ready to fly is set to false
		readyToFly = false;
		MenuScreen menuScreen;

		if(OverController.LITE_VERSION)
		{
			menuScreen = new MenuScreen(this, mainMenuTextureLite, " ");
		}	
		else
		{
			menuScreen = new MenuScreen(this, mainMenuTexturePro, " ");
		}	
		
		// touchTimer guard: an Escape that just navigated back here zeroed the timer, so it cannot
		// also quit the app.
		if (Input.GetKeyDown(KeyCode.Escape) && touchTimer > 0.5f)
		{
			Application.Quit();
		}
		
		if(OverController.DEBUG_MODE)
		{
			if(GUI.Button(layout.TopRight(0.0f, 0.0f, layout.resModX(150), layout.resModY(50)), "DEBUG MENU ", "BodyTextYellowRA"))
			{
				touchTimer = 0.0f;
				menuMode = MenuMode.DEBUG_MENU;
			}	
		}
		
		// Invisible button over the top banner that opens About.
		if(GUI.Button(layout.Top(0.0f, 0.1f, Screen.width * 0.8f, Screen.height * 0.2f), string.Empty))
		{
			touchTimer = 0.0f;
			menuMode = MenuMode.ABOUT;
		}
		//draw main game button
		if(GUI.Button(layout.Middle(0.0f, 0.07f,layout.resModX(512), layout.resModY(64)), " ", "ReadyToFlyButton"))
		{
			touchTimer = 0.0f;
			// HELPSHOWN is 1 once the first-time tutorial was finished with its NEXT button. Until
			// then, the tutorial runs first with firstHelp set.
			if(PlayerPrefs.GetInt("HELPSHOWN") == 1)
			{
				menuMode = MenuMode.LEVELSELECT;
			}
			else
			{
				menuMode = MenuMode.HOW;
				firstHelp = true;
			}
		}
		
		// Shared vertical offset for the icon column. The first argument spaces the six icons 0.15
		// apart, from 0.375 down to -0.375.
		float xpos = 0.15f;
		//feature menu button
		if(GUI.Button(layout.Bottom(0.375f, xpos, layout.resModX(iconSize), layout.resModX(iconSize)),icon_replay))
		{
			touchTimer = 0.0f;
			menuMode = MenuMode.REPLAY;
		}
		
		if(GUI.Button(layout.Bottom(0.225f, xpos, layout.resModX(iconSize), layout.resModX(iconSize)),icon_career))
		{
			scrollPosition = Vector2.zero;
			touchTimer = 0.0f;
			menuMode = MenuMode.PILOT;
		}
		
		if(GUI.Button(layout.Bottom(0.075f, xpos, layout.resModX(iconSize), layout.resModX(iconSize)),icon_highscores))
		{	
			touchTimer = 0.0f;
			// Starts the list scrolled down by 35% of 1500 reference units: 525, or 1050 on HIGH
			// screens where widthModifier is 2.
			scrollPosition = new Vector2(0, (1500 * widthModifier) * 0.35f);
			menuMode = MenuMode.HIGHSCORES;
			
			// All levels are refetched only while the flag is set. LoadHighScoresWorld clears it
			// after a success, so later visits reuse the cached lists.
			if(OverController.updateScores)
			{
				for(int j = 0; j < OverController.levels.Length; j++)
				{
					StartCoroutine(LoadHighScoresWorld(j));
				}
			}
			
			string FlurryString = string.Empty;
			FlurryString = "High Scores Checked";
			FlurryAndroid.logEvent(FlurryString);
		}
		
		if(GUI.Button(layout.Bottom(-0.075f, xpos, layout.resModX(iconSize), layout.resModX(iconSize)),icon_achievements))
		{
			scrollPosition = Vector2.zero;
			touchTimer = 0.0f;
			menuMode = MenuMode.ACHIEVEMENTS;
		}
		
		if(GUI.Button(layout.Bottom(-0.225f, xpos, layout.resModX(iconSize), layout.resModX(iconSize)),icon_stats))
		{
			scrollPosition = Vector2.zero;
			touchTimer = 0.0f;
			menuMode = MenuMode.STATS;
		}
		
		if(GUI.Button(layout.Bottom(-0.375f, xpos, layout.resModX(iconSize), layout.resModX(iconSize)), icon_settings))
		{
			touchTimer = 0.0f;
			menuMode = MenuMode.OPTIONS;
		}
		
		// The ticker moves 25 px per second of GUI time. On an 800 px wide screen it restarts at x
		// = 800 once it passes -1200.
		newsXPos -= 25 * Time.deltaTime;
		
		if(newsXPos < -(Screen.width * 1.5f))
		{
			newsXPos = Screen.width * 1.0f;
		}
		
		GUI.Label(new Rect(newsXPos, Screen.height - (buttonHeight * 1.0f), Screen.width * 2.0f, buttonHeight), OverController.newsString, "BodyTextWhite");
	}
	
	/// <summary>
	/// Looks up OverController by name on each call and forwards to its CreateFlight.
	/// </summary>
	private void CreateFlight()
	{
		GameObject.Find("OverController").GetComponent<OverController>().CreateFlight();
	}
	
	/// <summary>
	/// Four tutorial slides with wrapping arrows. Opened from Options, it offers Back to Options.
	/// As first-time help it shows no Back button and offers NEXT only on the last slide, which
	/// leads to level select.
	/// </summary>
	private void HowTo()
	{
		MenuScreen menuScreen = new MenuScreen(this, tutorialTexture, "HOW TO PLAY");

		switch(howToSlidePosition)
		{
			case 0:
				GUI.DrawTexture(layout.Middle(0, 0, layout.resModX(howToSlide1Texture.width), layout.resModY(howToSlide1Texture.height)), howToSlide1Texture);
				GUI.Label(layout.Middle(-0.185f, -0.2f, Screen.width / 2.0f, buttonHeight), "TAP TO LAUNCH", "BodyTextYellow");
				GUI.Label(layout.Middle(0.105f, -0.2f, Screen.width / 2.0f, buttonHeight), "TILT TO STEER", "BodyTextYellow");
				break;
			case 1:
				GUI.DrawTexture(layout.Middle(0, 0, layout.resModX(howToSlide2Texture.width), layout.resModY(howToSlide2Texture.height)), howToSlide2Texture);
				GUI.Label(layout.Top(0.0f, 0.23f, Screen.width / 2.0f, buttonHeight), "THE CLOSER YOU GET TO A SURFACE\nTHE MORE POINTS YOU SCORE", "BodyTextYellow");
				GUI.Label(layout.Middle(0.0f, -0.1f, Screen.width / 2.0f, buttonHeight), "MORE SURFACES EQUALS\nMORE POINTS", "BodyTextYellow");
				break;
			case 2:
				GUI.DrawTexture(layout.Middle(0, 0, layout.resModX(howToSlide3Texture.width), layout.resModY(howToSlide3Texture.height)), howToSlide3Texture);
				GUI.Label(layout.TopLeft(0.2f, 0.21f, Screen.width / 2.0f, buttonHeight), "STUNTS DOUBLE\nYOUR MULTIPLIER", "BodyTextWhiteLA");
				GUI.Label(layout.TopRight(-0.12f, 0.26f, Screen.width / 2.0f, buttonHeight), "SWIPE UP\nTO SOMERSAULT", "BodyTextYellowLA");
				GUI.Label(layout.Right(-0.17f, 0.11f, Screen.width / 2.0f, buttonHeight), "SWIPE RIGHT TO\nBARREL ROLL", "BodyTextYellowLA");
				GUI.Label(layout.BottomLeft(0.2f, 0.195f, Screen.width / 2.0f, buttonHeight * 2.5f), "SWIPE LEFT TO FLY\nBACKWARDS,\nSWIPE LEFT AGAIN\nTO RETURN", "BodyTextYellowLA");
				GUI.Label(layout.BottomRight(-0.125f, 0.22f, Screen.width / 2.0f, buttonHeight), "SWIPE DOWN\nTO DIVE", "BodyTextYellowLA");
				break;
			case 3:
				GUI.DrawTexture(layout.Middle(0, 0, layout.resModX(howToSlide4Texture.width), layout.resModY(howToSlide4Texture.height)), howToSlide4Texture);
				GUI.Label(layout.Middle(-0.14f, -0.25f, Screen.width / 2.0f, buttonHeight), "TOUCH AND HOLD\nTO DEPLOY PARACHUTE", "BodyTextYellow");
				GUI.Label(layout.Middle(0.14f, -0.21f, Screen.width / 2.0f, buttonHeight), "TOUCH AND HOLD\nTWO FINGERS TO PAUSE", "BodyTextYellow");
				break;
		}
		
		// The arrows wrap: right from slide 3 goes to 0, and left from slide 0 goes to 3.
		if(GUI.Button(layout.Right(0.1f, 0.0f, layout.resModX(45), layout.resModY(85)), arrowTexture))
		{
			howToSlidePosition++;
			
			if(howToSlidePosition > 3)
			{
				howToSlidePosition = 0;
			}
		}
		
		if(GUI.Button(layout.Left(0.1f, 0.0f, layout.resModX(45), layout.resModY(85)), arrowTextureLeft))
		{
			howToSlidePosition--;
			
			if(howToSlidePosition < 0)
			{
				howToSlidePosition = 3;
			}
		}
		
		
		
		if(!firstHelp)
		{
			touchTimer += (Time.deltaTime);
			menuScreen.setPreviousScreen(MenuMode.OPTIONS);
		}
		else
		{
			if(howToSlidePosition == 3)
			{
				touchTimer += (Time.deltaTime);
				menuScreen.setNextScreen(MenuMode.LEVELSELECT);
			}
		}

	}
	
	/// <summary>
	/// Credits screen; Back returns to the main menu.
	/// </summary>
	private void About()
	{
		MenuScreen menuScreen = new MenuScreen(this, aboutTexture, "ABOUT");	
		
		GUI.DrawTexture(layout.Top(0.0f, 0.2f, layout.resModX(logoTexture.width), layout.resModY(logoTexture.height)), logoTexture);
		GUI.Label(layout.Middle(0.0f, -0.1f, Screen.width / 2.0f, buttonHeight), "DEVELOPED BY", "BodyTextWhite");
		GUI.DrawTexture(layout.Middle(0, 0f, layout.resModX(swipeLogoTexture.width), layout.resModY(swipeLogoTexture.height)), swipeLogoTexture);
		GUI.Label(layout.Middle(0.0f, 0.1f, Screen.width / 2.0f, buttonHeight), "WWW.STUDIO.EXAMPLE", "BodyTextYellow");
		GUI.Label(layout.Middle(0.0f, 0.18f, Screen.width / 2.0f, buttonHeight * 3.0f), "ALEX SMITH / SAM TAYLOR\nCHRIS MORGAN", "BodyTextYellow");
		
		touchTimer += (Time.deltaTime);
		
		menuScreen.setPreviousScreen(MenuMode.MAIN_MENU);
	}
	
	/// <summary>
	/// Settings screen. Each row has a label button and a value button that both toggle the same
	/// OverController flag and write it to PlayerPrefs at once, so the choice survives restarts.
	/// </summary>
	private void Options()
	{
		MenuScreen menuScreen = new MenuScreen(this, optionsTexture, "SETTINGS");	
		
		GUILayout.BeginArea(layout.Middle(0,0,Screen.width, Screen.height/1.8f));
		GUILayout.BeginVertical();
		
		if(GUILayout.Button("HOW TO PLAY", "BodyTextYellow"))
		{
			touchTimer = 0.0f;
			menuMode = MenuMode.HOW;
		}
				
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("MUSIC: ", "BodyTextWhiteRA"))
		{
			// Stored inverted: musicOff is 1 when music is off. The music pauses or resumes
			// immediately.
			if(OverController.musicOn)
			{
				OverController.musicOn = !OverController.musicOn;
				PlayerPrefs.SetInt("musicOff", 1);
				wingMusic.Pause();
			}
			else
			{
				OverController.musicOn = !OverController.musicOn;
				PlayerPrefs.SetInt("musicOff", 0);
				wingMusic.Play();
			}
		}
		
		if(GUILayout.Button(OverController.musicOn ? " ON " : " OFF", "BodyTextYellowLA"))
		{
			if(OverController.musicOn)
			{
				OverController.musicOn = !OverController.musicOn;
				PlayerPrefs.SetInt("musicOff", 1);
				wingMusic.Pause();
			}
			else
			{
				OverController.musicOn = !OverController.musicOn;
				PlayerPrefs.SetInt("musicOff", 0);
				wingMusic.Play();
			}
		}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("SFX: ", "BodyTextWhiteRA"))
		{
			// Also stored inverted, as sfxOff; no sound is changed on this screen.
			if(OverController.sfxOn)
			{
				OverController.sfxOn = !OverController.sfxOn;
				PlayerPrefs.SetInt("sfxOff", 1);
			}
			else
			{
				OverController.sfxOn = !OverController.sfxOn;
				PlayerPrefs.SetInt("sfxOff", 0);
			}
		}
		
		if(GUILayout.Button(OverController.sfxOn ? " ON " : " OFF", "BodyTextYellowLA"))
		{
			if(OverController.sfxOn)
			{
				OverController.sfxOn = !OverController.sfxOn;
				PlayerPrefs.SetInt("sfxOff", 1);
			}
			else
			{
				OverController.sfxOn = !OverController.sfxOn;
				PlayerPrefs.SetInt("sfxOff", 0);
			}
		}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("SPEED: ", "BodyTextWhiteRA"))
		{
			// kmph is stored as 1 for kilometres per hour and 0 for miles per hour.
			if(OverController.kmph)
			{
				OverController.kmph = !OverController.kmph;
				PlayerPrefs.SetInt("kmph", 0);
			}
			else
			{
				OverController.kmph = !OverController.kmph;
				PlayerPrefs.SetInt("kmph", 1);
			}
		}
		
		if(GUILayout.Button(OverController.kmph ? " KMPH " : " MPH", "BodyTextYellowLA"))
		{
			if(OverController.kmph)
			{
				OverController.kmph = !OverController.kmph;
				PlayerPrefs.SetInt("kmph", 0);
			}
			else
			{
				OverController.kmph = !OverController.kmph;
				PlayerPrefs.SetInt("kmph", 1);
			}
		}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("SIDE SHADOW: ", "BodyTextWhiteRA"))
		{
			// The proximity flag is stored under proxon; the row is labelled side shadow.
			if(OverController.proximity)
			{
				OverController.proximity = !OverController.proximity;
				PlayerPrefs.SetInt("proxon", 0);
			}
			else
			{
				OverController.proximity = !OverController.proximity;
				PlayerPrefs.SetInt("proxon", 1);
			}
		}
		
		if(GUILayout.Button(OverController.proximity ? " ON " : " OFF", "BodyTextYellowLA"))
		{
			if(OverController.proximity)
			{
				OverController.proximity = !OverController.proximity;
				PlayerPrefs.SetInt("proxon", 0);
			}
			else
			{
				OverController.proximity = !OverController.proximity;
				PlayerPrefs.SetInt("proxon", 1);
			}
		}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("FIRST PERSON: ", "BodyTextWhiteRA"))
		{
			if(OverController.firstPerson)
			{
				OverController.firstPerson = !OverController.firstPerson;
				PlayerPrefs.SetInt("firstPerson", 0);
			}
			else
			{
				OverController.firstPerson = !OverController.firstPerson;
				PlayerPrefs.SetInt("firstPerson", 1);
			}
		}
		
		if(GUILayout.Button(OverController.firstPerson ? " ON " : " OFF", "BodyTextYellowLA"))
		{
			if(OverController.firstPerson)
			{
				OverController.firstPerson = !OverController.firstPerson;
				PlayerPrefs.SetInt("firstPerson", 0);
			}
			else
			{
				OverController.firstPerson = !OverController.firstPerson;
				PlayerPrefs.SetInt("firstPerson", 1);
			}
		}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("SMOKE TRAILS: ", "BodyTextWhiteRA"))
		{
			// smokeTrailsOff stores the off state, so its value button reads OFF when the flag is
			// true.
			if(OverController.smokeTrailsOff)
			{
				OverController.smokeTrailsOff = !OverController.smokeTrailsOff;
				PlayerPrefs.SetInt("smokeTrailsOff", 0);
			}
			else
			{
				OverController.smokeTrailsOff = !OverController.smokeTrailsOff;
				PlayerPrefs.SetInt("smokeTrailsOff", 1);
			}
		}
		
		if(GUILayout.Button(OverController.smokeTrailsOff ? " OFF" : " ON ", "BodyTextYellowLA"))
		{
			if(OverController.smokeTrailsOff)
			{
				OverController.smokeTrailsOff = !OverController.smokeTrailsOff;
				PlayerPrefs.SetInt("smokeTrailsOff", 0);
			}
			else
			{
				OverController.smokeTrailsOff = !OverController.smokeTrailsOff;
				PlayerPrefs.SetInt("smokeTrailsOff", 1);
			}
		}
		GUILayout.EndHorizontal();

		if(GUILayout.Button("ABOUT", "BodyTextYellow"))
		{
			touchTimer = 0.0f;
			menuMode = MenuMode.ABOUT;
		}
		
		if(GUILayout.Button("FAQS ONLINE", "BodyTextYellow"))
		{
			touchTimer = 0.0f;
			Application.OpenURL("http://flightgame.example/faqs/");
		}
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		menuScreen.setPreviousScreen(MenuMode.MAIN_MENU);
	}
	
	/// <summary>
	/// Shows lifetime totals as label/value rows stepping down 0.055 of the screen height from 0.2,
	/// or a prompt when no flights exist yet.
	/// </summary>
	private void Stats()
	{
		MenuScreen menuScreen = new MenuScreen(this, statsTexture, "STATISTICS");
		
		float y = 0.2f;
		float xRight = 0.52f;
		float width = Screen.width * 0.3f;
		float h = 0.055f;
		
		if(OverController.totalFlights > 0)
		{
			GUI.Label(layout.TopRight(xRight, y, width, buttonHeight), "TOTAL DISTANCE FLOWN:", "BodyTextWhiteRA");
			// Shown divided by 1000 with the '#.00' format, which prints 0.5 as '.50' with no
			// leading zero.
			GUI.Label(layout.TopLeft(xRight, y, width, buttonHeight), (OverController.totalDistanceFlown/1000.0f).ToString("#.00")+ "km", "BodyTextYellowLA");
			
			y+= h;
			
			GUI.Label(layout.TopRight(xRight, y, width, buttonHeight), "FLIGHTS:", "BodyTextWhiteRA");
			GUI.Label(layout.TopLeft(xRight, y, width, buttonHeight), OverController.totalFlights.ToString(), "BodyTextYellowLA");
			
			y+= h;
			
			GUI.Label(layout.TopRight(xRight, y, width, buttonHeight), "PARACHUTE DEPLOYMENTS:", "BodyTextWhiteRA");
			// Deployments are counted as totalChutes minus completedRuns.
			GUI.Label(layout.TopLeft(xRight, y, width, buttonHeight), (OverController.totalChutes - OverController.completedRuns).ToString(), "BodyTextYellowLA");
			
			y+= h;
			
			GUI.Label(layout.TopRight(xRight, y, width, buttonHeight), "CRASHES:", "BodyTextWhiteRA");
			GUI.Label(layout.TopLeft(xRight, y, width, buttonHeight), OverController.totalCrashes.ToString(), "BodyTextYellowLA");
			
			y+= h;
			
			GUI.Label(layout.TopRight(xRight, y, width, buttonHeight), "SOMERSAULTS:", "BodyTextWhiteRA");
			GUI.Label(layout.TopLeft(xRight, y, width, buttonHeight), OverController.closeFlips.ToString(), "BodyTextYellowLA");
			
			y+= h;
			
			GUI.Label(layout.TopRight(xRight, y, width, buttonHeight), "BARREL ROLLS:", "BodyTextWhiteRA");
			GUI.Label(layout.TopLeft(xRight, y, width, buttonHeight), OverController.closeRolls.ToString(), "BodyTextYellowLA");
			
			y+= h;
			
			GUI.Label(layout.TopRight(xRight, y, width, buttonHeight), "BEST SINGLE RUN:", "BodyTextWhiteRA");
			GUI.Label(layout.TopLeft(xRight, y, width, buttonHeight), OverController.careerBest.ToString(), "BodyTextYellowLA");
			
			y+= h;
			
			GUI.Label(layout.TopRight(xRight, y, width, buttonHeight), "ACCUMULATIVE SCORE:", "BodyTextWhiteRA");
			GUI.Label(layout.TopLeft(xRight, y, width, buttonHeight), OverController.careerScore.ToString(), "BodyTextYellowLA");
			
			y+= h;
			
			GUI.Label(layout.TopRight(xRight, y, width, buttonHeight), "AVERAGE SCORE:", "BodyTextWhiteRA");
			// Guards against division by zero. Integer division truncates, so 10 000 over 3 runs
			// shows 3333.
			if(OverController.careerTotalRuns > 0)
			{
				GUI.Label(layout.TopLeft(xRight, y, width, buttonHeight), (OverController.careerScore/OverController.careerTotalRuns).ToString(), "BodyTextYellowLA");
			}
			else
			{
				GUI.Label(layout.TopLeft(xRight, y, width, buttonHeight), "N/A", "BodyTextYellowLA");
			}
		}
		else
		{
			GUI.Label(layout.Top(0.0f, y, width, buttonHeight), "You don't have any stats yet. Go fly!", "BodyTextWhiteRA");
		}
		
		menuScreen.setPreviousScreen(MenuMode.MAIN_MENU);
	}
	
	
	/// <summary>
	/// Announces the suit at index newUnlock by showing the 3D model with that suit's texture. DONE
	/// sets newUnlock to -1, which lets the results slides continue; in debug mode the index is
	/// forced to 3 and DONE returns to the debug menu.
	/// </summary>
	private void SuitAward()
	{
		if(OverController.DEBUG_MODE)
		{
			newUnlock = 3;
		}
		MenuScreen menuScreen = new MenuScreen(this, aboutTexture, "CONGRATULATIONS!");
		
		GUI.Label(layout.Top(0.0f, 0.23f, layout.resModX(400), layout.resModY(60)), "NEW SUIT UNLOCKED", "HeadingWhite");
		
		wingsuitMenu.active = true;
		wingAnimation.Play("idle");
		
		// newUnlock indexes wingsuitSkins directly, so it must be a valid skin index while this
		// screen is shown.
		wingsuitMenuRender.renderer.material.mainTexture = Resources.Load("Skins/"+OverController.wingsuitSkins[newUnlock].filename) as Texture;
		
		GUI.Label(layout.Middle(0.15f,-0.1f, layout.resModX(300), layout.resModY(40)),"YOU HAVE UNLOCKED THE ", "BodyTextWhite");
		GUI.Label(layout.Middle(0.15f,0.0f, layout.resModX(300), layout.resModY(40)),OverController.wingsuitSkins[newUnlock].name, "BodyTextYellow");
		
		GUI.Label(layout.Middle(0.15f,0.1f, layout.resModX(300), layout.resModY(40)),"WINGSUIT!", "BodyTextWhite");
		
		if(GUI.Button(layout.Bottom(0.0f, 0.09f, Screen.width * 0.5f, Screen.height * 0.1f), "DONE", "HeadingWhite"))
		{
			newUnlock = -1;
			if(OverController.DEBUG_MODE)
			{
				menuMode = MenuMode.DEBUG_MENU;
			}
		}
		
		// The camera stays disabled, so it is drawn here only on Repaint, once per frame, to show
		// the model.
		if (Event.current.type == EventType.Repaint)
			menuCamera.Render();
	
	}
	
	/// <summary>
	/// newTargetUnlock 1 names the medium target mode and 2 the hard one; other values show no mode
	/// line. DONE resets it to -1.
	/// </summary>
	private void TargetAward()
	{
		if(OverController.DEBUG_MODE)
		{
			newTargetUnlock = 1;
		}
		MenuScreen menuScreen = new MenuScreen(this, aboutTexture, "CONGRATULATIONS!");
		
		GUI.Label(layout.Top(0.0f, 0.23f, layout.resModX(400), layout.resModY(60)), "NEW MODE UNLOCKED", "HeadingWhite");
		GUI.Label(layout.Middle(0.0f, -0.08f, layout.resModX(100), layout.resModX(100)),goldStar);
		
		GUI.Label(layout.Middle(0.0f,0.05f, layout.resModX(400), layout.resModY(60)),"YOU HAVE UNLOCKED THE ", "BodyTextWhite");
		
		if(newTargetUnlock == 1)
		{
			GUI.Label(layout.Middle(0.0f,0.17f, layout.resModX(500), layout.resModY(60)),OverController.levels[OverController.currentLevel].title + " TARGET MODE (MEDIUM)!", "BodyTextWhite");
		}
		else if(newTargetUnlock == 2)
		{
			GUI.Label(layout.Middle(0.0f,0.17f, layout.resModX(500), layout.resModY(60)),OverController.levels[OverController.currentLevel].title + " TARGET MODE (HARD)!", "BodyTextWhite");
		}
		
		if(GUI.Button(layout.Bottom(0.0f, 0.09f, Screen.width * 0.5f, Screen.height * 0.1f), "DONE", "HeadingWhite"))
		{
			newTargetUnlock = -1;
			if(OverController.DEBUG_MODE)
			{
				menuMode = MenuMode.DEBUG_MENU;
			}
		}
	}

	/// <summary>
	/// Announces the golden balloon of the current level. newGoldBalloon only gates the screen and
	/// does not pick the text.
	/// </summary>
	private void GoldenBalloonAward()
	{
		if(OverController.DEBUG_MODE)
		{
			newGoldBalloon = 3;
		}
		MenuScreen menuScreen = new MenuScreen(this, aboutTexture, "CONGRATULATIONS!");
		
		GUI.Label(layout.Top(0.0f, 0.23f, layout.resModX(400), layout.resModY(60)), "NEW GOLDEN BALLOON", "HeadingWhite");
		GUI.Label(layout.Middle(0.0f, -0.08f, layout.resModX(100), layout.resModX(100)),goldStar);
		
		GUI.Label(layout.Middle(0.0f,0.05f, layout.resModX(400), layout.resModY(60)),"YOU HAVE FOUND THE ", "BodyTextWhite");
		GUI.Label(layout.Middle(0.0f,0.17f, layout.resModX(500), layout.resModY(60)),OverController.levels[OverController.currentLevel].title + " GOLDEN BALLOON!", "BodyTextWhite");
	
		if(GUI.Button(layout.Bottom(0.0f, 0.09f, Screen.width * 0.5f, Screen.height * 0.1f), "DONE", "HeadingWhite"))
		{
			newGoldBalloon = -1;
			if(OverController.DEBUG_MODE)
			{
				menuMode = MenuMode.DEBUG_MENU;
			}
		}
	}

	
	/// <summary>
	/// Names the level after the current one, so currentLevel+1 must be a valid level index while
	/// this screen is shown.
	/// </summary>
	private void LevelAward()
	{
		if(OverController.DEBUG_MODE)
		{
			newLevelUnlock = 3;
		}
		
		MenuScreen menuScreen = new MenuScreen(this, aboutTexture, "CONGRATULATIONS!");
		
		GUI.Label(layout.Top(0.0f, 0.23f, layout.resModX(400), layout.resModY(60)), "NEW LEVEL UNLOCKED", "HeadingWhite");
		GUI.Label(layout.Middle(0.0f, -0.08f, layout.resModX(100), layout.resModX(100)),goldStar);
		
		GUI.Label(layout.Middle(0.0f,0.05f, layout.resModX(400), layout.resModY(60)),"YOU HAVE OPENED THE ", "BodyTextWhite");
		GUI.Label(layout.Middle(0.0f,0.17f, layout.resModX(500), layout.resModY(60)),OverController.levels[OverController.currentLevel+1].title + " LEVEL!", "BodyTextWhite");
	
		if(GUI.Button(layout.Bottom(0.0f, 0.09f, Screen.width * 0.5f, Screen.height * 0.1f), "DONE", "HeadingWhite"))
		{
			newLevelUnlock = -1;
			if(OverController.DEBUG_MODE)
			{
				menuMode = MenuMode.DEBUG_MENU;
			}
		}
	}
	
	
	/// <summary>
	/// Results sequence after a run. Each call rebuilds the message, score and distance texts from
	/// OverController, marks uploads as pending in PlayerPrefs, then draws the slide chosen by
	/// lastRunPosition. Pending award screens take over slide 1 until they are dismissed.
	/// </summary>
	private void LastRunSlides()
	{
		string messageText = string.Empty;
		string backText = string.Empty;
		string awardText = string.Empty;
		string awardsWonText = string.Empty;
		
		string postStatusPhrase2 = "I just";
		bool completedRun = true;
		
		
		MenuScreen menuScreen = new MenuScreen(this, resultsTexture, "LAST FLIGHT");
		
		//died
		if(OverController.lastResult == 1)
		{
			completedRun = false;
			if(!OverController.practiseMode)
			{
				messageText += OverController.playerName + " you died!";
			}
			else
            {
				messageText += "If this wasn't a practice run you would be dead!";
            }
			
			
		}
		//survived run
		else if(OverController.lastResult == 2)
		{	
			if(OverController.earlyPull)
			{
				if(!OverController.practiseMode)
				{
					messageText += OverController.playerName + " you pulled your chute, you live to fly another day!";
					postStatusPhrase2 += " survived a run in the Wingsuit App";
				}
				else
				{
					messageText += "You pulled your chute on your practice run."; 
					postStatusPhrase2 += " survived a practice run in the Wingsuit App";
				}
			}
			else
			{
				if(!OverController.practiseMode)
				{
					messageText += OverController.playerName + " you completed the run, nice work!";
					postStatusPhrase2 += " completed a run in the Wingsuit App ";
				}
				else
				{
					messageText += "Practice run completed.";
					postStatusPhrase2 += " completed a practice run in the Wingsuit App ";
				}
			}	
		}
		//crash landed
		else if(OverController.lastResult == 3)
		{	
			// Builds the injury list by appending phrases. For example, 2 broken bones, 1 fracture
			// and 1 concussion give "2 broken bones  a fracture  and a concussion. ". With every
			// count at zero it reads only minor injuries.
			string injuries = string.Empty;
			
			if(OverController.lBrokenBones == 0 && OverController.lInternalInjuries == 0 && OverController.lFractures == 0 && OverController.lConcussions == 0)
   			{
   				injuries = "only minor injuries!";
   			}
			
			
			if(OverController.lBrokenBones == 1)
			{
				injuries += " one broken bone ";
			}
			
			if(OverController.lBrokenBones > 1)
			{
				injuries += OverController.lBrokenBones + " broken bones ";
			}
			
			if(OverController.lFractures == 1)
			{
				injuries += " a fracture ";
			}
			else if(OverController.lFractures > 1)
			{
				injuries += OverController.lFractures + " fractures ";
			}
			
			if(OverController.lInternalInjuries > 0)
			{
				injuries += " Internal Injuries ";
			}
			
			if(OverController.lConcussions == 1)
			{
				injuries += " and a concussion. ";
			}
			else if(OverController.lConcussions == 2)
			{
				injuries += " and serious head trauma. ";
			}
			
			
			messageText += OverController.playerName + " you miraculously survived with " + injuries;
			if(!OverController.practiseMode)
			{
				postStatusPhrase2 += " miraculously survived a crash in the Wingsuit App ";
			}
			else{
				postStatusPhrase2 += " miraculously survived a practice run in the Wingsuit App ";
			}
		}
		
		// Builds the second-slide text. Target mode reports targets out of 8; otherwise the text
		// depends on the best-run flag and practice mode. A lastResult below 2 words it as what
		// would have happened.
		if(OverController.targetMode)
		{
			if(!OverController.practiseMode)
			{
				if(OverController.lastResult < 2)
				{
					backText += "If you had survived you would have got " + OverController.lastTargets + " out of 8 targets.";
				}
				if(OverController.lastResult > 1)
				{
					backText += "You got " + OverController.lastTargets + " out of 8 targets.";
					postStatusPhrase2 += "and got  " + OverController.lastTargets + " out of 8 targets.";
				}
			}
			else
			{
				if(OverController.lastResult < 2)
				{
					backText += "If you had survived you would have got " + OverController.lastTargets + " out of 8 targets.";
				}
				if(OverController.lastResult > 1)
				{
					backText += "This practice run got " + OverController.lastTargets + " out of 8 targets.";
					postStatusPhrase2 += "and got  " + OverController.lastTargets + " out of 8 targets.";
				}
			}
		}
		else if(OverController.bestRunScore)
		{
			if(!OverController.practiseMode)
			{
				if(OverController.lastResult < 2)
				{
					backText += "If you had survived you would have got your best ever score of " + OverController.LastRunScore().ToString("f2");
				}
				if(OverController.lastResult > 1)
				{
					backText += "Well done you achieved your best ever score of " + OverController.LastRunScore().ToString("f2") + " this run has been saved as your ghost.";
					postStatusPhrase2 += "with my best ever score of " + OverController.LastRunScore().ToString("f2");
				}
			}
			else
			{
				if(OverController.lastResult < 2)
				{
					backText += "If you had survived you would have got your best ever score of " + OverController.LastRunScore().ToString("f2");
				}
				if(OverController.lastResult > 1)
				{
					backText += "This practice run beat your best score! With a score of " + OverController.LastRunScore().ToString("f2");
					postStatusPhrase2 += "with my best ever score of " + OverController.LastRunScore().ToString("f2");
				}
			}
		}
		else if(!OverController.practiseMode)
		{
			if(OverController.lastResult < 2)
			{
				backText += "Your final score was " + OverController.LastRunScore().ToString("f2");
			}
			if(OverController.lastResult > 1)
			{
				backText += "You scored: " + OverController.LastRunScore().ToString("f2") + " try harder next time.";
				postStatusPhrase2 += "with a score of " + OverController.LastRunScore().ToString("f2");
			}
		}
		else
		{
			if(OverController.lastResult < 2)
			{
				backText += "Your practice score was " + OverController.LastRunScore().ToString("f2");
			}
			if(OverController.lastResult > 1)
			{
				backText += "Your practice score was " + OverController.LastRunScore().ToString("f2") + " try harder next time.";
				postStatusPhrase2 += "with a score of " + OverController.LastRunScore().ToString("f2");
			}
		}
		
		awardText = "You flew a distance of " + (OverController.lastDistance / 1000.0f).ToString("f2") + " km.";
		
		// Below 500 points outside target mode, the second slide is replaced by the score and a
		// hint.
		if(OverController.LastRunScore() < 500 && !OverController.targetMode)
		{
			backText = "You have scored "+OverController.LastRunScore().ToString("f2");
			backText += "\n\nHINT: Fly closer to the cliff or ground to score more points";
		}
		
		// recievedAwards is a comma-separated list; each name gets its own line on slide 4.
		if(AwardsManager.recievedAwards != string.Empty)
		{
			awardsWonText += AwardsManager.recievedAwards.Replace(",", "\n");
		}
		
		// Only runs that did not end in death mark uploads. A best run sets the level's scoresSend
		// flag, and a career score equal to the best sets careerSend; Start sends flagged scores
		// when OverController.justLoaded is set.
		if(completedRun)
		{
			if(!scoreSent)
			{
				if(OverController.bestRunScore)
				{
					PlayerPrefs.SetInt("scoresSend"+OverController.currentLevel,1);
					scoreSent = true;
				}
							
				if(OverController.lastResult > 1 && OverController.careerScore == OverController.bestCareerScore)
				{
					PlayerPrefs.SetInt("careerSend",1);
				}			
			}
		}
		
		float txPosLeft = Screen.width * 0.5f - Screen.width * 0.31f; 
		float resultWidth = Screen.width * 0.62f;
		
		switch(lastRunPosition)
		{
			case 1:
				// Precedence is balloon, then target mode, suit and level. Each DONE sets its
				// index to -1, so the next call shows the next pending award and finally the
				// message slide.
				if(newGoldBalloon > -1)
				{
					GoldenBalloonAward();
					return;
				}
				else if(newTargetUnlock > -1)
				{
					TargetAward();
					return;
				}
				else if(newUnlock > -1)
				{
					SuitAward();
					return;
				}
				else if(newLevelUnlock > -1)
				{
					LevelAward();
					return;
				}
				else{
						GUI.Label(layout.Middle(0,0,resultWidth, Screen.height * 0.55f), messageText, "BodyTextWhite");
						
						// FLY AGAIN only sets startCareer. The next call shows LOADING, clears the
						// replay and practice flags, loads the ghost flight when ghosts are on and
						// switches to LOADGAME.
						if(startCareer)
						{
							
							if(GUI.Button(layout.Middle(0.0f, -0.2f, Screen.width * 0.5f, Screen.height * 0.1f),"LOADING...", "HeadingWhite"))
							{
							}
							
							
							
							OverController.replayMode = false;
							OverController.practiseMode = false;
							
							string backString = string.Empty;
							backString = "Career Game Started";
							
							if(OverController.ghostActive)
							{
								GameObject.Find("OverController").GetComponent<OverController>().LoadFlight(OverController.currentLevel);
							}
							
							FlurryAndroid.logEvent(backString);
							doLevelLoad = false;
							menuMode = MenuMode.LOADGAME;
						}
						else if(!OverController.practiseMode)
						{
							if(GUI.Button(layout.BottomLeft(0.17f, 0.09f, Screen.width * 0.25f, Screen.height * 0.1f), "FLY AGAIN", "HeadingYellow"))
							{
								startCareer = true;
							}
						}
						
						if(GUI.Button(layout.BottomRight(0.15f, 0.09f, Screen.width * 0.25f, Screen.height * 0.1f), "NEXT", "HeadingWhite"))
						{
							lastRunPosition++;
						}
					}
			
				break;
			case 2:
				GUI.Label(layout.Middle(0,0,resultWidth, Screen.height * 0.55f), backText, "BodyTextWhite");
				if(GUI.Button(layout.Bottom(0.0f, 0.09f, Screen.width * 0.5f, Screen.height * 0.1f), "NEXT", "HeadingWhite"))
				{
					lastRunPosition++;
				}
				break;
			case 3:
				GUI.Label(layout.Middle(0,0,resultWidth, Screen.height * 0.55f), awardText, "BodyTextWhite");
				// Without awards, slide 3 ends the sequence at level select; with awards, it
				// continues to slide 4.
				if(AwardsManager.recievedAwards != string.Empty)
				{
					if(GUI.Button(layout.Bottom(0.0f, 0.09f, Screen.width * 0.5f, Screen.height * 0.1f), "NEXT", "HeadingWhite"))
					{
						lastRunPosition++;
					}
				}
				else
				{
					if(GUI.Button(layout.Bottom(0.0f, 0.09f, Screen.width * 0.5f, Screen.height * 0.1f), "FINISH", "HeadingWhite"))
					{
						menuMode = MenuMode.LEVELSELECT;	
					}
				}
				break;
			case 4:
				GUI.Label(new Rect(txPosLeft, Screen.height * 0.2f, resultWidth, Screen.height * 0.15f), "Awards Won:", "BodyTextWhite");
				GUI.Label(layout.Middle(0,0,resultWidth, Screen.height * 0.5f), awardsWonText, "BodyTextWhite");
				if(GUI.Button(layout.Bottom(0.0f, 0.09f, Screen.width * 0.5f, Screen.height * 0.1f), "FINISH", "HeadingWhite"))
				{
					menuMode = MenuMode.LEVELSELECT;	
				}
				break;
			
		}
		
		// Also marks a career upload outside practice when OverController.sendCareerScore is set
		// and careerTotalRunsStore is positive.
		if(!scoreSent)
		{
			if(!OverController.practiseMode)
			{
				if(OverController.sendCareerScore)
				{
				if(OverController.careerTotalRunsStore > 0)
				{
					PlayerPrefs.SetInt("careerSend",1);
					scoreSent = true;
				}
				}
				
			}
		}
		
		// Same touchTimer guard as the main menu, so the Escape press that arrived here does not
		// immediately leave.
		if (Input.GetKeyDown(KeyCode.Escape) && touchTimer > 0.5f)
		{
			menuMode = MenuMode.MAIN_MENU;
			touchTimer = 0.0f;
		}
	}
	  
	/// <summary>
	/// Replay browser for the selected level, with three sources: the last run if it was recorded
	/// on this level, the player's saved slot and the best-run ghost. Choosing one sets
	/// startCareer, and the next call switches OverController into replay mode and goes to
	/// LOADGAME.
	/// </summary>
	private void Replay()
	{
		MenuScreen menuScreen = new MenuScreen(this, resultsTexture, "VIEW REPLAYS");
		
		GUI.DrawTexture(layout.Top(0.0f, 0.2f, layout.resModX(630), layout.resModY(129)), OverController.levels[levelSelected].levelImage);
		GUI.Label(layout.Top(0.0f, 0.17f, layout.resModX(630), layout.resModY(129)), OverController.levels[levelSelected].title, "HeadingYellow");
		
		if(GUI.Button(layout.TopRight(0.2f, 0.2f, layout.resModX(45), layout.resModY(129)), arrowTexture))
		{
			levelSelected++;
			
			if(levelSelected >= OverController.levels.Length)
			{
				levelSelected = 0;
			}
			
			OverController.currentLevel = levelSelected;
		}
		
		if(GUI.Button(layout.TopLeft(0.2f, 0.2f, layout.resModX(45), layout.resModY(129)), arrowTextureLeft))
		{
			levelSelected--;
			
			if(levelSelected < 0)
			{
				levelSelected = OverController.levels.Length-1;
			}
			
			OverController.currentLevel = levelSelected;
		}
		
		if(startCareer)
		{
			string backString = string.Empty;
			OverController.replayMode = true;
			OverController.ghostActive = true;
			OverController.targetMode = false;
			
			backString = "Replay Started";
			
			FlurryAndroid.logEvent(backString);
			
			OverController.replaysWatched++;
			PlayerPrefs.SetInt("replaysWatched", OverController.replaysWatched);
			
			doLevelLoad = false;
			menuMode = MenuMode.LOADGAME;
		}
		
		//last flight
		if(OverController.lastFlight && OverController.lastFlightLevel == OverController.currentLevel)
		{	
			
			if(GUI.Button(layout.Middle(0.0f, -0.025f, Screen.width, layout.resModY(50)),"VIEW LAST RUN REPLAY", "BodyTextYellow"))
			{
				// Copies the last flight's position, rotation and event data into the saved-flight
				// fields, unless savedFlightPositions already equals lastFlightPositions.
				if(GameObject.Find("OverController").GetComponent<OverController>().savedFlightPositions != GameObject.Find("OverController").GetComponent<OverController>().lastFlightPositions)
				{
					OverController.savedFlight = true;
					GameObject.Find("OverController").GetComponent<OverController>().savedFlightPositions = GameObject.Find("OverController").GetComponent<OverController>().lastFlightPositions;
					GameObject.Find("OverController").GetComponent<OverController>().savedFlightRotations = GameObject.Find("OverController").GetComponent<OverController>().lastFlightRotations;
					GameObject.Find("OverController").GetComponent<OverController>().savedFlightEvents = GameObject.Find("OverController").GetComponent<OverController>().lastFlightEvents;
					OverController.savedFlightLevel = OverController.lastFlightLevel;
				}
				
				startCareer = true;
			}
			
			if(!lastRunSaved)
		{
					
			if(GUI.Button(layout.Middle(0.0f, 0.05f, Screen.width, layout.resModY(50)),"SAVE LAST RUN REPLAY (1 slot per level)", "BodyTextYellow"))
			{
				OverController.savedFlight = true;
				GameObject.Find("OverController").GetComponent<OverController>().savedFlightPositions = GameObject.Find("OverController").GetComponent<OverController>().lastFlightPositions;
				GameObject.Find("OverController").GetComponent<OverController>().savedFlightRotations = GameObject.Find("OverController").GetComponent<OverController>().lastFlightRotations;
				GameObject.Find("OverController").GetComponent<OverController>().savedFlightEvents = GameObject.Find("OverController").GetComponent<OverController>().lastFlightEvents;
				OverController.savedFlightLevel = OverController.lastFlightLevel;
				
				// Player slots use 80 plus the level index, so level 2 uses slot 82, apart from
				// the ghost slot that LoadFlight reads with the bare level index.
				int level = 80 + OverController.currentLevel;
				
				GameObject.Find("OverController").GetComponent<OverController>().SaveFlight(level);
				
				lastRunSaved = true;
			}
		}
		else
		{
			if(GUI.Button(layout.Middle(0.0f, 0.05f, Screen.width, layout.resModY(50)),"LAST RUN HAS BEEN SAVED", "BodyTextWhite"))
			{
			}
		}
			
		}
		else
		{
			if(GUI.Button(layout.Middle(0.0f, -0.025f, Screen.width, layout.resModY(50)),"NO LAST RUN FOR THIS LEVEL", "BodyTextWhite"))
			{
			}
		}
		
		// The saveslotFilled key plus the slot index holds 1 when a player replay is stored.
		if(PlayerPrefs.GetInt("saveslotFilled"+(80 + OverController.currentLevel)) == 1)
		{
			if(GUI.Button(layout.Middle(0.0f, 0.125f, Screen.width, layout.resModY(50)),"VIEW PLAYER SAVED REPLAY", "BodyTextYellow"))
			{
				int level = 80 + OverController.currentLevel;
							
				GameObject.Find("OverController").GetComponent<OverController>().LoadFlight(level);
				
				startCareer = true;
			}
		}
		else
		{
			if(GUI.Button(layout.Middle(0.0f, 0.125f, Screen.width, layout.resModY(50)),"NO PLAYER SAVED REPLAY", "BodyTextWhite"))
			{
			}
		}
		
		
		// The level 0 ghost key has no number suffix. The best-run button appears when that key
		// holds the current level and savedFlight is set.
		string ghostPrefsLevel = "ghostLevel"+OverController.currentLevel;
		
		if(OverController.currentLevel == 0)
		{
			ghostPrefsLevel = "ghostLevel";
		}
		
		if(PlayerPrefs.GetInt(ghostPrefsLevel) == OverController.currentLevel && OverController.savedFlight)
		{
			if(GUI.Button(layout.Middle(0.0f, 0.225f, Screen.width, layout.resModY(50)),"VIEW BEST RUN REPLAY", "BodyTextYellow"))
			{
				GameObject.Find("OverController").GetComponent<OverController>().LoadFlight(OverController.currentLevel);
				
				startCareer = true;
			}
		}
		else
		{
			if(GUI.Button(layout.Middle(0.0f, 0.225f, Screen.width, layout.resModY(50)), "NO BEST RUN FOR THIS LEVEL", "BodyTextWhite"))
			{
			}
		}
		
		menuScreen.setPreviousScreen(MenuMode.MAIN_MENU);
	}

	private void LevelSelect()
	{
		MenuScreen menuScreen = new MenuScreen(this, resultsTexture, "LEVEL SELECT");
		//draw level image for selected level
		if(OverController.LITE_VERSION && !OverController.levels[levelSelected].availableInLiteVersion)
		{
			if(GUI.Button(layout.Middle(0.0f, 0.1f, layout.resModX(300), layout.resModY(300)), "Upgrade to Wingsuit PRO", "BodyTextYellow"))
			{
				menuMode = MenuMode.UPGRADE;
			}
			GUI.DrawTexture(layout.Top(0.0f, 0.2f, layout.resModX(630), layout.resModY(129)), OverController.levels[levelSelected].levelImageLocked);
		}
		else
		{
			// levelUnlockArray holds 1 for unlocked levels; locked levels show their unlock
			// condition instead of stars.
			if(OverController.levelUnlockArray[levelSelected] == 1)
				{
					Vector2 starPos = new Vector2(Screen.width * 0.5f, layout.resModX(300));
					DisplayStarsNewSplit(levelSelected, starPos);
					GUI.DrawTexture(layout.Top(0.0f, 0.2f, layout.resModX(630), layout.resModY(129)), OverController.levels[levelSelected].levelImage);
				}
				else{
					GUI.Label(layout.Middle(0.0f, 0.1f, layout.resModX(300), layout.resModY(300)), "UNLOCKED AT "+OverController.levels[levelSelected].unlockDescription, "BodyTextYellow");
					GUI.DrawTexture(layout.Top(0.0f, 0.2f, layout.resModX(630), layout.resModY(129)), OverController.levels[levelSelected].levelImage);
				}
		}
		
		GUI.Label(layout.Top(0.0f, 0.17f, layout.resModX(630), layout.resModY(129)), OverController.levels[levelSelected].title, "HeadingYellow");
		
		// This changes the skin's shared label style, so the alignment persists for later labels
		// and screens.
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		
		Vector2 pos = new Vector2(Screen.width * 0.5f, Screen.height * 0.3f);
		if(OverController.levelUnlockArray[levelSelected] == 1){
			DisplayStarsNew(levelSelected, pos);
		}
		
		//button to select next level
		if(GUI.Button(layout.TopRight(0.2f, 0.2f, layout.resModX(45), layout.resModY(129)), arrowTexture))
		{
			// The star caches are cleared so that the new level's stars are read again, and the
			// target difficulty goes back to easy.
			starsCalculated = false;
			starsSplitCalculated = false;
			OverController.targetDifficulty = 0;
			levelSelected++;
			
			if(levelSelected >= OverController.levels.Length)
			{
				levelSelected = 0;
			}
			
			OverController.currentLevel = levelSelected;
			
			// The selection is also stored under selectedLevel in PlayerPrefs.
			PlayerPrefs.SetInt("selectedLevel", levelSelected);
		}
		
		if(GUI.Button(layout.TopLeft(0.2f, 0.2f, layout.resModX(45), layout.resModY(129)), arrowTextureLeft))
		{
			starsCalculated = false;
			starsSplitCalculated = false;
			OverController.targetDifficulty = 0;
			levelSelected--;
			
			if(levelSelected < 0)
			{
				levelSelected = OverController.levels.Length-1;
			}
			
			OverController.currentLevel = levelSelected;
			
			PlayerPrefs.SetInt("selectedLevel", levelSelected);
		}
		//back button
		menuScreen.setPreviousScreen(MenuMode.MAIN_MENU, true);
		
		// NEXT needs an unlocked level; in the lite version, the level must also be available
		// there.
		if((!OverController.LITE_VERSION && OverController.levelUnlockArray[levelSelected] == 1) || (OverController.LITE_VERSION && OverController.levels[levelSelected].availableInLiteVersion &&OverController.levelUnlockArray[levelSelected] == 1))
		{
			menuScreen.setNextScreen(MenuMode.MODESELECT, true);
		}
		else if(OverController.LITE_VERSION && !OverController.levels[levelSelected].availableInLiteVersion)
		{
			menuScreen.setNextScreen(MenuMode.UPGRADE, true);
		}
	}

	/// <summary>
	/// Chooses the points run or one of three target difficulties for the selected level, plus the
	/// ghost option. Showing a mode writes OverController.targetMode, targetDifficulty and
	/// practiseMode on every call, so the mode on screen when START is pressed is the one that gets
	/// played.
	/// </summary>
	private void ModeSelect()
	{
		bool levelUnlocked = true;
		
		MenuScreen menuScreen = new MenuScreen(this, resultsTexture, "MODE SELECT");
		
		GUILayout.BeginArea(layout.Middle(0,0,Screen.width, layout.resModY(50)));
		GUILayout.BeginVertical();
	    
   		GUILayout.BeginHorizontal();
		
		//ghost run 
		if(GUILayout.Button("GHOST: ", "BodyTextWhiteRA"))
		{
			// ghostOff stores the inverted flag.
			if(OverController.ghostActive)
			{
				OverController.ghostActive = !OverController.ghostActive;
				PlayerPrefs.SetInt("ghostOff", 1);
			}
			else
			{
				OverController.ghostActive = !OverController.ghostActive;
				PlayerPrefs.SetInt("ghostOff", 0);
			}
		}
		
		// Only the matching value button is drawn, and both branches toggle the same way.
		if(OverController.ghostActive)
		{
			if(GUILayout.Button(" ON ", "BodyTextYellowLA"))
			{
				if(OverController.ghostActive)
				{
					OverController.ghostActive = !OverController.ghostActive;
					PlayerPrefs.SetInt("ghostOff", 1);
				}
				else
				{
					OverController.ghostActive = !OverController.ghostActive;
					PlayerPrefs.SetInt("ghostOff", 0);
				}
			}
		}
		
		else if(GUILayout.Button(" OFF", "BodyTextYellowLA"))
		{
			if(OverController.ghostActive)
			{
				OverController.ghostActive = !OverController.ghostActive;
				PlayerPrefs.SetInt("ghostOff", 1);
			}
			else
			{
				OverController.ghostActive = !OverController.ghostActive;
				PlayerPrefs.SetInt("ghostOff", 0);
			}
		}
		
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		Vector2 pos = new Vector2(Screen.width * 0.5f, Screen.height * 0.3f);
		float starWidth = layout.resModX(40);
		float starHeight = 0.235f;
		
		switch(gameModeSelected)
		{
			case 0:
				GUI.Label(layout.Middle(0.0f, 0.15f, Screen.width, layout.resModY(50)), "POINTS RUN", "HeadingYellow");
				OverController.targetMode = false;
				OverController.practiseMode = false;
				
				float xPos = 0;
				// Starts one star width left of centre so the three stars sit centred, at offsets
				// -w, 0 and +w as fractions of the screen width.
				xPos -= starWidth/Screen.width;
				
				int levelStarsWon = CheckScoreStarsWon(levelSelected); 
				
				for(int j=0; j<3; j++)
				{
					if(j < levelStarsWon)
					{
						GUI.Label(layout.Middle(xPos, starHeight, starWidth, starWidth), levelGoldStar);
					}
					else
					{
						GUI.Label(layout.Middle(xPos, starHeight, starWidth, starWidth), levelWhiteStar);
					}
					
					xPos += (starWidth / Screen.width);
				}
				break;
			case 1:
				GUI.Label(layout.Middle(0.0f, 0.15f, Screen.width, layout.resModY(50)), "TARGET RUN : EASY", "HeadingYellow");
				OverController.targetMode = true;
				OverController.targetDifficulty = 0;
				OverController.practiseMode = false;
				// A target mode without its star must also be unlocked, or START is hidden.
				if(CheckTargetStarsWon(levelSelected, 0))
				{
					GUI.Label(layout.Middle(0.0f, starHeight, starWidth, starWidth), levelGoldStar);
				}
				else
				{
					GUI.Label(layout.Middle(0.0f, starHeight, starWidth, starWidth), levelWhiteStar);
				
					if(!CheckTargetUnlocked(levelSelected, 0))
					{
						levelUnlocked = false;
					}
				}
				break;
			case 2:
				GUI.Label(layout.Middle(0.0f, 0.15f, Screen.width, layout.resModY(50)), "TARGET RUN : MEDIUM", "HeadingYellow");
				OverController.targetMode = true;
				OverController.targetDifficulty = 1;
				OverController.practiseMode = false;
				if(CheckTargetStarsWon(levelSelected, 1))
				{
					GUI.Label(layout.Middle(0.0f, starHeight, starWidth, starWidth), levelGoldStar);
				}
				else
				{
					GUI.Label(layout.Middle(0.0f, starHeight, starWidth, starWidth), levelWhiteStar);
				
					if(!CheckTargetUnlocked(levelSelected, 1))
					{
						levelUnlocked = false;
					}
				}
				break;
			case 3:
				GUI.Label(layout.Middle(0.0f, 0.15f, Screen.width, layout.resModY(50)), "TARGET RUN : HARD", "HeadingYellow");
				OverController.targetMode = true;
				OverController.targetDifficulty = 2;
				OverController.practiseMode = false;
				if(CheckTargetStarsWon(levelSelected, 2))
				{
					GUI.Label(layout.Middle(0.0f, starHeight, starWidth, starWidth), levelGoldStar);
				}
				else
				{
					GUI.Label(layout.Middle(0.0f, starHeight, starWidth, starWidth), levelWhiteStar);
				
					if(!CheckTargetUnlocked(levelSelected, 2))
					{
						levelUnlocked = false;
					}
				}
				break;
		}
		
		// Changing mode clears the star caches; the index wraps within 0..3.
		if(GUI.Button(layout.Right(0.2f, 0.15f, layout.resModX(45), layout.resModY(129)), arrowTexture))
		{
			starsSplitCalculated = false;
			checkedTargetStarsWon = false;
			gameModeSelected++;
			if(gameModeSelected >= 4)
			{
				gameModeSelected = 0;
			}
		}
		
		if(GUI.Button(layout.Left(0.2f, 0.15f, layout.resModX(45), layout.resModY(129)), arrowTextureLeft))
		{
			starsSplitCalculated = false;
			checkedTargetStarsWon = false;
			gameModeSelected--;
			if(gameModeSelected < 0)
			{
				gameModeSelected = 3;
			}
		}
		
		GUI.DrawTexture(layout.Top(0.0f, 0.2f, layout.resModX(630), layout.resModY(129)), OverController.levels[levelSelected].levelImage);
		GUI.Label(layout.Top(0.0f, 0.17f, layout.resModX(630), layout.resModY(129)), OverController.levels[levelSelected].title, "HeadingYellow");
		
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		
		if(OverController.levelUnlockArray[levelSelected] == 1){
			DisplayStarsNew(levelSelected, pos);
		}
		
		menuScreen.setPreviousScreen(MenuMode.LEVELSELECT, true);
		
		if(levelUnlocked)
		{
			if(GUI.Button(layout.BottomRight(0.15f, 0.09f, Screen.width * 0.25f, Screen.height * 0.1f), "START", "HeadingWhite"))
			{
				// A pilot name of three or more characters starts the run directly. Otherwise the
				// pilot screen opens with readyToFly set, so it can start the run once a name is
				// entered.
				if(OverController.playerName.Length > 2)
				{
					// Loads the current level's ghost flight before the level itself loads.
					GameObject.Find("OverController").GetComponent<OverController>().LoadFlight(OverController.currentLevel);
					OverController.replayMode = false;
					doLevelLoad = false;
					menuMode = MenuMode.LOADGAME;
					touchTimer = 0.0f;
				}
				else
				{
					readyToFly = true;
					menuMode = MenuMode.PILOT;
					touchTimer = 0.0f;
				}
			}
		}

	}
	
	/// <summary>
	/// Pilot name entry and suit list. The name is clipped to 16 characters, stripped by
	/// CleanString and FilterWords on every call, and saved to PlayerPrefs only when it is longer
	/// than two characters.
	/// </summary>
	private void PilotMenu()
	{
		MenuScreen menuScreen = new MenuScreen(this, aboutTexture, "PLAYER SETUP");
		
		GUI.Label(layout.Top(-0.15f, 0.2f, layout.resModX(250), layout.resModY(50)), "PILOT NAME:", "BodyTextYellowLA");
		GUI.Label(layout.Top(0.13f, 0.2f, layout.resModX(250), layout.resModY(50)), "SUIT SELECT:", "BodyTextYellowLA");
		
		wingsuitMenu.active = true;
		wingAnimation.Play("idle");
		OverController.playerName = GUI.TextField(layout.Top(-0.15f, 0.27f, layout.resModX(250), layout.resModY(40)), OverController.playerName, 16);
		OverController.playerName = CleanString(OverController.playerName);
		OverController.playerName = FilterWords(OverController.playerName);
		
		// Mirrors the current skin before the list is drawn.
		selectedSuit = OverController.currentSkin;
		
		GUILayout.BeginArea(layout.Top(0.145f, 0.265f, 0.3f*Screen.width, 0.525f*Screen.height));
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.MinWidth(Screen.width * 0.3f), GUILayout.MaxHeight(Screen.height * 0.525f));
		
		for(int i = 0; i<OverController.wingsuitSkins.Length; i++)
		{
			string name = string.Empty;
			
			int boxHeight = 170;
			
			// The current suit uses the selected box style; other suits use the unlocked style or
			// show their unlock condition.
			if(OverController.currentSkin == i)
			{
				name = OverController.wingsuitSkins[i].name;
				GUILayout.BeginHorizontal("BoxSelected", GUILayout.Width(Screen.width * 0.26f), GUILayout.Height(layout.resModY(boxHeight)), GUILayout.MinHeight(layout.resModY(boxHeight)));
			}
			else
			{
				if(OverController.suitUnlockArray[i] == 1)
				{
					name = OverController.wingsuitSkins[i].name;
					GUILayout.BeginHorizontal("BoxUnlocked", GUILayout.Width(Screen.width * 0.26f), GUILayout.Height(layout.resModY(boxHeight)));
				}
				else
				{
					name = OverController.wingsuitSkins[i].name+"\nUNLOCKED AT "+OverController.wingsuitSkins[i].unlockDescription;
					GUILayout.BeginHorizontal("Box", GUILayout.Width(Screen.width * 0.26f), GUILayout.Height(layout.resModY(boxHeight)));
				}
			}
			
			Texture2D image = Resources.Load("SuitIcons/"+OverController.wingsuitSkins[i].iconFilename)as Texture2D;
			
			GUILayout.Label(image, GUILayout.Width(layout.resModX(75)), GUILayout.Height(layout.resModY(75)));
			
			// In the lite version, a suit tied to any package other than "0" leads to the upgrade
			// screen. Package "0", or a package in productUnlockList, makes the suit selectable
			// once suitUnlockArray marks it unlocked; any other package opens the purchase screen.
			if(OverController.wingsuitSkins[i].packageId != "0" && OverController.LITE_VERSION)
			{
				if(GUILayout.Button("Upgrade to Wingsuit PRO", "BodyTextWhiteLA", GUILayout.MinWidth((Screen.width * 0.26f) - layout.resModY(75)), GUILayout.MinHeight(layout.resModY(boxHeight))))
				{
					menuMode = MenuMode.UPGRADE;
				}
			}
			else if(OverController.wingsuitSkins[i].packageId == "0" || OverController.productUnlockList.Contains(OverController.wingsuitSkins[i].packageId))
			{
				if(GUILayout.Button(name, "BodyTextWhiteLA", GUILayout.MinWidth((Screen.width * 0.26f) - layout.resModY(75)), GUILayout.MinHeight(layout.resModY(boxHeight))))
				{
					if(OverController.suitUnlockArray[i] == 1)
					{
						OverController.currentSkin = i;
						wingsuitMenuRender.renderer.material.mainTexture = Resources.Load("Skins/"+OverController.wingsuitSkins[i].filename) as Texture;
					}
				}
			}
			else
			{
				if(GUILayout.Button(name, "BodyTextWhiteLA", GUILayout.MinWidth((Screen.width * 0.26f) - layout.resModY(75)), GUILayout.MinHeight(layout.resModY(boxHeight))))
				{
					purchaseProductId = OverController.wingsuitSkins[i].packageId;
					
					menuMode = MenuMode.PURCHASE;
				}
			}
			
			GUILayout.EndHorizontal();
		}
		
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		
		// Without readyToFly only BACK is shown. After mode select, START is added, and it needs a
		// name of three or more characters.
		if(!readyToFly)
		{
			if(GUI.Button(layout.BottomLeft(0.15f, 0.09f, Screen.width * 0.25f, Screen.height * 0.1f), "BACK", "HeadingWhite"))	
			{
				if(OverController.playerName.Length > 2)
				{
					PlayerPrefs.SetString("playerName", OverController.playerName);
				}
				menuMode = MenuMode.MAIN_MENU;
			}
		
		}
		else
		{
			if(GUI.Button(layout.BottomLeft(0.15f, 0.09f, Screen.width * 0.25f, Screen.height * 0.1f), "BACK", "HeadingWhite"))	
			{
				if(OverController.playerName.Length > 2)
				{
					PlayerPrefs.SetString("playerName", OverController.playerName);
				}
				menuMode = MenuMode.MAIN_MENU;
			}

			
			if(OverController.playerName.Length > 2)
			{
				if(GUI.Button(layout.BottomRight(0.15f, 0.09f, Screen.width * 0.25f, Screen.height * 0.1f), "START", "HeadingWhite"))
				{
					// Saves the name before switching to the loading screen.
					PlayerPrefs.SetString("playerName", OverController.playerName);
					doLevelLoad = false;	
					menuMode = MenuMode.LOADGAME;
					touchTimer = 0.0f;
				}
			}
			else
			{
				if(GUI.Button(layout.BottomRight(0.15f, 0.09f, Screen.width * 0.25f, Screen.height * 0.1f), "NO NAME!", "HeadingYellow"))
				{
					
				}
			}
		}
		
		if (Event.current.type == EventType.Repaint)
			menuCamera.Render();
	}
	
	/// <summary>
	/// Lists achievements in two passes: earned ones (awardsArray entry above 0) with a gold star
	/// first, then unearned ones (entry exactly 0) with a grey star. Names and descriptions come
	/// from the OverController instance found in Start.
	/// </summary>
	private void Achievments()
	{
		MenuScreen menuScreen = new MenuScreen(this, pilotTexture, "ACHIEVEMENTS");
		
		GUILayout.BeginArea(layout.TopLeft(0.2f, 0.2f, 0.6f*Screen.width, 0.575f*Screen.height));
		
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.MinWidth(Screen.width * 0.6f), GUILayout.MaxHeight(Screen.height * 0.575f));
		
		bool foundAwards = false;
		
		float awardSize = layout.resModX(100);
		
		for(int i = 0; i < OverController.awardsArray.Length; i++)
		{
			if(OverController.awardsArray[i] > 0)
			{
				GUILayout.BeginHorizontal();
				
				GUILayout.Label(goldStar, GUILayout.Width(awardSize), GUILayout.Height(awardSize), GUILayout.MinWidth(awardSize), GUILayout.MinHeight(awardSize), GUILayout.MaxWidth(awardSize), GUILayout.MaxHeight(awardSize));
				GUILayout.BeginVertical(GUILayout.MinHeight(awardSize));
				GUILayout.FlexibleSpace();
				GUILayout.Label (overController.awardNames[i], "BodyTextYellowLA");
				GUILayout.Label ("( " + overController.awardDesc[i] + " )", "BodyTextWhiteLA");
				GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
				
				foundAwards = true;
			}
		}
		
		for(int i = 0; i < OverController.awardsArray.Length; i++)
		{
			if(OverController.awardsArray[i] == 0)
			{
				GUILayout.BeginHorizontal();
				
				GUILayout.Label(greyStar, GUILayout.Width(awardSize), GUILayout.Height(awardSize), GUILayout.MinWidth(awardSize), GUILayout.MinHeight(awardSize), GUILayout.MaxWidth(awardSize), GUILayout.MaxHeight(awardSize));
				GUILayout.BeginVertical(GUILayout.MinHeight(awardSize));
				GUILayout.FlexibleSpace();
				GUILayout.Label (overController.awardNames[i], "BodyTextYellowLA");
				GUILayout.Label ("( " + overController.awardDesc[i] + " )", "BodyTextWhiteLA");
				GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
			}
		}
		
		GUI.contentColor = Color.white;
		
		if(!foundAwards)
		{
			GUILayout.Label("You have not been awarded any Achievements yet.", "BodyTextWhite");
		}
		
		GUILayout.EndScrollView();
		
		GUILayout.EndArea();
		
		menuScreen.setPreviousScreen(MenuMode.MAIN_MENU);
	}
	
	/// <summary>
	/// Shows the cached scores for the selected level. Either toggle button switches scoreMode
	/// between the top list and the player's own entry. MainMenu's high-score button fetches the
	/// lists, and an empty cache reads as loading.
	/// </summary>
	private void HighScores()
	{
		MenuScreen menuScreen = new MenuScreen(this, resultsTexture, "HIGH SCORES");
		
		GUI.DrawTexture(layout.Top(0.0f, 0.2f, layout.resModX(630), layout.resModY(129)), OverController.levels[levelSelected].levelImage);
		GUI.Label(layout.Top(0.0f, 0.17f, layout.resModX(630), layout.resModY(129)), OverController.levels[levelSelected].title, "HeadingYellow");
		
		if(GUI.Button(layout.TopRight(0.2f, 0.2f, layout.resModX(45), layout.resModY(129)), arrowTexture))
		{
			levelSelected++;
			
			if(levelSelected >= OverController.levels.Length)
			{
				levelSelected = 0;
			}
			
			OverController.currentLevel = levelSelected;
		}
		
		if(GUI.Button(layout.TopLeft(0.2f, 0.2f, layout.resModX(45), layout.resModY(129)), arrowTextureLeft))
		{
			levelSelected--;
			
			if(levelSelected < 0)
			{
				levelSelected = OverController.levels.Length-1;
			}
			
			OverController.currentLevel = levelSelected;			
		}
		
				
		string scoreString = string.Empty;
		
		switch(scoreMode)
		{
			case 0:
				scoreString = scoresStringWorldPlayer[levelSelected];
				GUILayout.BeginArea(layout.Middle(0,-0.025f,Screen.width, layout.resModY(50)));
				GUILayout.BeginHorizontal();
				
				if(GUILayout.Button("YOUR HIGH SCORE /", "BodyTextYellowRA"))
				{
					scoreMode = 1;
				}
				
				if(GUILayout.Button(" TOP 30 SCORES", "BodyTextWhiteLA"))
				{
					scoreMode = 1;
				}
				
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
				break;
			case 1:
				scoreString = scoresStringWorld[levelSelected];
				GUILayout.BeginArea(layout.Middle(0,-0.025f,Screen.width, layout.resModY(50)));
				GUILayout.BeginHorizontal();
				
				if(GUILayout.Button("YOUR HIGH SCORE /", "BodyTextWhiteRA"))
				{
					scoreMode = 0;
				}
				
				if(GUILayout.Button(" TOP 30 SCORES", "BodyTextYellowLA"))
				{
					scoreMode = 0;
				}
				
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
				break;
		}
		
		GUILayout.BeginArea(layout.Left(0.3f, 0.15f, 0.4f*Screen.width, 0.275f*Screen.height));
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.MinWidth(Screen.width * 0.4f), GUILayout.MaxHeight(Screen.height * 0.275f));
		
		if(scoreString != string.Empty)
		{
			// Entries are separated by ',' with empty pieces dropped, and each entry splits on '|'
			// into left and right text. For example, "AB|500,CD|400," gives two rows, and the top
			// list prefixes ranks starting at 1.
			string[] scoreArray = scoreString.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
			
			for(int i = 0; i < scoreArray.Length; i++)
			{
				// Each entry must contain '|', as the coroutines write it, because index 1 is
				// read.
				string[] eachScore = scoreArray[i].Split(new char[] {'|'});
				
				GUILayout.BeginHorizontal();
				if(scoreMode > 0)
				{
				GUILayout.Label((i+1) + ": " + eachScore[0], "BodyTextWhiteLA");
				GUILayout.Label(eachScore[1], "BodyTextWhiteRA");
				}
				else
				{
				GUILayout.Label(eachScore[0], "BodyTextWhiteLA");
				GUILayout.Label(eachScore[1], "BodyTextWhiteRA");
				}
				GUILayout.EndHorizontal();
			}
		}
		else
		{
			GUILayout.Label("SCORES LOADING....", "BodyTextWhiteLA");
		}
		
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		
		menuScreen.setPreviousScreen(MenuMode.MAIN_MENU);
	}
	#endregion
	#region Private Utils

	/// <summary>
	/// Draws seven stars in a row centred on pos.x by shifting left 3.5 star widths. They are up to
	/// three score stars, one per starred target difficulty and one for the golden balloon, with
	/// gold filled from the left. The count is cached until starsCalculated is cleared.
	/// </summary>
	private void DisplayStarsNew(int level, Vector2 pos)
	{
		float starWidth = layout.resModX(40);
		pos.x -= starWidth*3.5f;
		
		if(!starsCalculated)
		{
			starCount = 0;
			
			starCount += CheckScoreStarsWon(level);
			
			for(int j=0; j<3; j++)
			{
				if(CheckTargetStarsWon(level, j))
				{
					starCount++;
				}
			}
			
			if(CheckGoldenBallonStarWon(level))
			{
				starCount++;
			}
		starsCalculated = true;
		}
		
		for(int i=0; i<7; i++)
		{
			if(i<starCount)
			{
			GUI.Label(new Rect(pos.x, pos.y, starWidth, starWidth), levelGoldStar);
			}
			else
			{
			GUI.Label(new Rect(pos.x, pos.y, starWidth, starWidth), levelWhiteStar);
			}
			
			pos.x += starWidth;
		}
	}

	/// <summary>
	/// Draws three columns: points-mode stars with threshold labels on the right, target stars with
	/// difficulty names on the left and the balloon star in the middle. Counts are read once and
	/// cached until starsSplitCalculated is cleared.
	/// </summary>
	private void DisplayStarsNewSplit(int level, Vector2 pos)
	{
		float starWidth = layout.resModX(40);
		float lvly = 0.05f;
				
		GUI.Label(layout.Right(0.2f, -0.025f, layout.resModX(300), layout.resModY(40)), "POINTS MODE", "BodyTextYellowRA");
		
		if(!starsSplitCalculated)
		{
			starCountPoints = 0;
			
			starCountPoints += CheckScoreStarsWon(level);
		}
		
		// levelSets is indexed by level, so only levels 0 to 4 have threshold labels.
		string[][] levelSets = {l1,l2,l3,l4,l5};
		
		for(int j=0; j<3; j++)
		{
			if(j<starCountPoints)
			{
				GUI.Label(layout.Right(0.21f, lvly, starWidth, starWidth), levelGoldStar);
			}
			else
			{
				GUI.Label(layout.Right(0.21f, lvly, starWidth, starWidth), levelWhiteStar);
			}
			
			GUI.Label(layout.Right(0.265f, lvly+0.0075f, layout.resModX(200), layout.resModY(30)), levelSets[level][j], "BodyTextWhiteRA");
			
			// Rows step down by one star height, as a fraction of the screen height.
			lvly += (starWidth/Screen.height);
		}
		
		
		
		GUI.Label(layout.Left(0.2f, -0.025f, layout.resModX(300), layout.resModY(40)), "TARGET MODE", "BodyTextYellowLA");
		
		lvly = 0.05f;
		
		if(!starsSplitCalculated)
		{
			starCountTarget = 0;
			
			for(int j=0; j<3; j++)
			{
				if(CheckTargetStarsWon(level, j))
				{
					starCountTarget++;
				}
			}
		}
		
		string[] diff = {"EASY", "MEDIUM", "HARD"};
			
		for(int j=0; j<3; j++)
		{
			if(j<starCountTarget)
			{
				GUI.Label(layout.Left(0.21f, lvly, starWidth, starWidth), levelGoldStar);
			}
			else
			{
				GUI.Label(layout.Left(0.21f, lvly, starWidth, starWidth), levelWhiteStar);
			}
			
			GUI.Label(layout.Left(0.26f, lvly+0.0075f, layout.resModX(200), layout.resModY(30)), diff[j], "BodyTextWhiteLA");
			
			lvly += (starWidth/Screen.height);
		}
		
		
		lvly = 0.05f;
		
		GUI.Label(layout.Middle(0.0f, -0.025f, layout.resModX(300), layout.resModY(40)), "GOLDEN BALLOON", "BodyTextYellow");
		
		
		if(!starsSplitCalculated)
		{
			starCountGolden = 0;
			
			if(CheckGoldenBallonStarWon(level))
			{
				starCountGolden++;
			}
		}
		
		
		for(int j=0; j<1; j++)
		{
			if(j<starCountGolden)
			{
				GUI.Label(layout.Middle(0.0f, lvly, starWidth, starWidth), levelGoldStar);
			}
			else
			{
				GUI.Label(layout.Middle(0.0f, lvly, starWidth, starWidth), levelWhiteStar);
			}
		}
		if(!starsSplitCalculated) {
			starsSplitCalculated = true;
		}
	}
	
	/// <summary>
	/// PlayerPrefs key gs plus the level holds 1 once the balloon was found; a missing key reads as
	/// 0.
	/// </summary>
	private bool CheckGoldenBallonStarWon(int level)
	{
		string key = "gs"+level;
		int goldenBallon = PlayerPrefs.GetInt(key);
		
		if(goldenBallon == 1)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Counts how many of the level's first three thresholds the stored best minus 9876 reaches.
	/// With thresholds 4000, 9000 and 13000, a best of 10 000 earns 2. Only levels 0 to 4 have
	/// threshold arrays, so callers must stay in that range.
	/// </summary>
	public int CheckScoreStarsWon(int level)
	{
		int[] starScores = null;
		
		int wonStars = 0;
		
		if(level == 0)
		{
			starScores = starScores0;
		}
		else if(level == 1)
		{
			starScores = starScores1;
		}
		else if(level == 2)
		{
			starScores = starScores2;
		}
		else if(level == 3)
		{
			starScores = starScores3;
		}
		else if(level == 4)
		{
			starScores = starScores4;
		}
		
		for(int j=0; j<3; j++)
		{
			if((OverController.bestScores[level] - 9876) >= starScores[j])
			{
				wonStars++;
			}
		}
		
		return wonStars;
	}
	
	/// <summary>
	/// Reads the EPP key targetsCompleted{level}-{difficulty}, where 2 means the star is won. While
	/// checkedTargetStarsWon is false, each call rereads the key and updates targetStarsWon; once
	/// it is true, the last result is returned whatever the arguments.
	/// </summary>
	private bool CheckTargetStarsWon(int level, int targetDifficulty)
	{
		if(!checkedTargetStarsWon)
		{
			targetStarsWon = false;
			
			string key = "targetsCompleted"+level+"-"+targetDifficulty;
			int result = EPP.GetInt(key);
			if(result == 2)
			{
				targetStarsWon = true;
				return true;
			}
			targetStarsWon = false;
			return false;
		}
		else
		{
			return targetStarsWon;
		}
	}
	
	/// <summary>
	/// Uses the same key as CheckTargetStarsWon. Any value above 0 counts as unlocked, so a won
	/// star (2) also counts.
	/// </summary>
	private bool CheckTargetUnlocked(int level, int targetDifficulty)
	{
		string key = "targetsCompleted"+level+"-"+targetDifficulty;
		int result = EPP.GetInt(key);
		if(result > 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Totals the stars from all three sources in the same way as DisplayStarsNew, and returns true
	/// once at least 3 of the 7 are won.
	/// </summary>
	private bool CheckLevelUnlock(int level)
	{
		//check if level needs to be unlocked
		int[] starScores = null;
		
		int wonStars = 0;
		
		if(level == 0)
		{
			starScores = starScores0;
		}
		else if(level == 1)
		{
			starScores = starScores1;
		}
		else if(level == 2)
		{
			starScores = starScores2;
		}
		else if(level == 3)
		{
			starScores = starScores3;
		}
		else if(level == 4)
		{
			starScores = starScores4;
		}
		
		for(int j=0; j<3; j++)
		{
			if((OverController.bestScores[level] - 9876) >= starScores[j])
			{
				wonStars++;
			}
		}
		
		for(int j=0; j<3; j++)
		{
			string key = "targetsCompleted"+level+"-"+j;
			int result = EPP.GetInt(key);
			
			if(result == 2)
			{
				wonStars++;
			}
		}
		
		string ghostPrefsLevel = "gs"+level;
			
		int goldenBallon = PlayerPrefs.GetInt(ghostPrefsLevel);
			
		if(goldenBallon == 1)
		{
			wonStars++;
		}
			
		if(wonStars >= 3)
		{
			return true;
		}
		
		return false;
	}

	
	/// <summary>
	/// Writes OverController's totals and progress to PlayerPrefs, with some values written to EPP
	/// as well or instead. Award, suit and level arrays are stored as comma-joined strings, so
	/// {1,0,1} becomes "1,0,1".
	/// </summary>
	private void SaveGameState()
	{
		PlayerPrefs.SetFloat("totalDistanceFlown", OverController.totalDistanceFlown);
		PlayerPrefs.SetInt("totalFlights", OverController.totalFlights);
		PlayerPrefs.SetInt("totalChutes", OverController.totalChutes);
		PlayerPrefs.SetInt("totalCrashes", OverController.totalCrashes);
		PlayerPrefs.SetInt("bestScore", OverController.bestScore);
		for(int i = 0; i < OverController.levels.Length; i++)
		{
			// Stored as bestScores minus 9876.
			EPP.SetInt("bestScores"+i, OverController.bestScores[i] - 9876);
		}
		PlayerPrefs.SetInt("longestCareer", OverController.longestCareer);
		PlayerPrefs.SetInt("survivedRuns", OverController.survivedRuns);
		PlayerPrefs.SetInt("completedRuns", OverController.completedRuns);
		PlayerPrefs.SetInt("closeRolls", OverController.closeRolls);
		PlayerPrefs.SetInt("closeFlips", OverController.closeFlips);
		PlayerPrefs.SetInt("careerBest", OverController.careerBest);
		PlayerPrefs.SetFloat("careerDistanceFlown", OverController.careerDistanceFlown);
		PlayerPrefs.SetInt("careerScore", OverController.careerScore);
		EPP.SetInt("bestCareerScore", OverController.bestCareerScore);
		PlayerPrefs.SetInt("careerTotalRuns", OverController.careerTotalRuns);
		PlayerPrefs.SetInt("careerBrokenBones", OverController.brokenBones);
		PlayerPrefs.SetInt("careerFractures", OverController.fractures);
		PlayerPrefs.SetInt("careerConcussions", OverController.concussions);
		PlayerPrefs.SetInt("careerInternalInjuries", OverController.internalInjuries);
		PlayerPrefs.SetInt("careerSurvivedCrashes", OverController.careerSurvivedCrashes);
		
		PlayerPrefs.SetInt("currentSkin", OverController.currentSkin);
		
		string awardsString = string.Empty;
		
		for(int i=0; i < OverController.totalNoofAwards; i++)
		{
			awardsString += OverController.awardsArray[i] + ",";
		}
		
		// Drops the trailing comma. This needs at least one entry, because Remove(-1, 1) on an
		// empty string throws.
		awardsString = awardsString.Remove(awardsString.Length-1, 1);
		
		PlayerPrefs.SetString("awards", awardsString);
		EPP.SetString("awards", awardsString);
		
		//save suit unlocks
		string suitUnlocks = string.Empty;
		
		for(int i=0; i < OverController.suitUnlockArray.Length; i++)
		{
			suitUnlocks += OverController.suitUnlockArray[i] + ",";
		}
		
		suitUnlocks = suitUnlocks.Remove(suitUnlocks.Length-1, 1);
		
		PlayerPrefs.SetString("suitUnlocks", suitUnlocks);
		EPP.SetString("suitUnlocks", suitUnlocks);
		
		//save level unlocks
		string levelUnlocks = string.Empty;
		
		for(int i=0; i < OverController.levelUnlockArray.Length; i++)
		{
			levelUnlocks += OverController.levelUnlockArray[i] + ",";
		}
		
		levelUnlocks = levelUnlocks.Remove(levelUnlocks.Length-1, 1);
		
		PlayerPrefs.SetString("levelUnlocks", levelUnlocks);
		EPP.SetString("levelUnlocks", levelUnlocks);		
	}
	
	/// <summary>
	/// Picks the skin by width: below 500 is LOW, below 855 MEDIUM, below 1601 HIGH, and anything
	/// else VERY_HIGH. A 1280 px wide screen is HIGH with widthModifier 2. LOW and VERY_HIGH set
	/// buttonHeight to 80 before it is scaled.
	/// </summary>
	private void setScreenReselution()
	{
		if(Screen.width < 500)
		{
			screenSpecification = ScreenSpecification.LOW;
			menuSkin = menuSkin_LOW;
			buttonHeight = 80;
			Debug.Log("Screen Spec LOW");
		}
		else if(Screen.width < 855)
		{
			screenSpecification = ScreenSpecification.MEDIUM;
			menuSkin = menuSkin_MEDIUM;
			Debug.Log("Screen Spec MEDIUM");
		}
		else if(Screen.width < 1601)
		{
			screenSpecification = ScreenSpecification.HIGH;
			menuSkin = menuSkin_HIGH;
			widthModifier = 2.0f;
			Debug.Log("Screen Spec HIGH");
		}
		else
		{
			screenSpecification = ScreenSpecification.VERY_HIGH;
			menuSkin = menuSkin_VERY_HIGH;
			buttonHeight = 80;
			Debug.Log("Screen Spec VERY HIGH");
		}
		
		// Scaled last, so every branch ends in screen units, including those that keep the
		// inspector value.
		buttonHeight = layout.resModX(buttonHeight);
	}
	#endregion
	#region Web Coroutines
	/// <summary>
	/// Posts one level's best score with id, name and 1-based level, plus a blob and its hash from
	/// GetHString. On success it clears scoresSend for that level; on error the flag stays set and
	/// the error text goes to scoresString.
	/// </summary>
	IEnumerator SendScores(int level)
	{
		WWWForm form = new WWWForm();
		form.AddField("id", OverController.uniqueIdentifier);
		form.AddField("name", OverController.playerName);
		form.AddField("score", (OverController.bestScores[level] - 9876).ToString());
		form.AddField("level", (level+1).ToString());
		
		string info = string.Empty;
		
		// The blob is the version, platform, build type and EPP-stored best, each followed by a
		// comma, for example "V,Android,release,5000," for version V.
		info += OverController.VERSION_NO;
		info += ",";
		info += "Android";
		info += ",";

		
		if(OverController.DEBUG_MODE)
		{
			info += "debug";
		}
		else
		{
			info += "release";
		}
		
		info += ",";
		info += EPP.GetInt("bestScores"+level);
		info += ",";
		
		string hashedString = GetHString(info); 
		
		form.AddField("blob", info);
		form.AddField("hashblob", hashedString);
		
        WWW www = new WWW("http://scores.flightgame.example/sendscores.php", form);
        
        yield return www;
        
		if(www.error != null)
		{
			scoresString = www.error;
		}
		else
		{
			scoresString = www.text;
			PlayerPrefs.SetInt("scoresSend"+level,0);
		}
	}
	
	/// <summary>
	/// Fetches a level's top list. Records split on ':' and fields on ','; only three-field records
	/// are kept, as second field, '|', third field and ','. The result is upper-cased with line
	/// breaks removed, so "1,ab,500:2,cd,400" becomes "AB|500,CD|400,".
	/// </summary>
	IEnumerator LoadHighScoresWorld(int level)
	{
		WWWForm form = new WWWForm();
		form.AddField("level", (level+1));
		
        WWW www = new WWW("http://scores.flightgame.example/getscoresworld.php", form);
        
        yield return www;
        
		if(www.error != null)
		{
			Debug.Log(www.error);
		}
		else
		{
			scoresStringWorld[level] = string.Empty;
			
			string[] scoreArray = www.text.Split(new char[] {':'});
			
			foreach(string score in scoreArray)
			{
				string[] eachScore = score.Split(new char[] {','});
				
				if(eachScore.Length == 3)
				{
					scoresStringWorld[level] += eachScore[1];
					scoresStringWorld[level] += "|";
					scoresStringWorld[level] += eachScore[2]+",";
				}
			}
			
			scoresStringWorld[level] = scoresStringWorld[level].Replace("\n", string.Empty);
			scoresStringWorld[level] = scoresStringWorld[level].Replace("\r", string.Empty);
			scoresStringWorld[level] = scoresStringWorld[level].Replace(Environment.NewLine, string.Empty);
			
			scoresStringWorld[level] = scoresStringWorld[level].ToUpper();
			
			OverController.updateScores = false;
			
			// 100 or less counts as no score, matching the upload threshold in Start; otherwise
			// the player's own entry is fetched next.
			if(OverController.bestScores[level]-9876 <= 100)
			{
				scoresStringWorldPlayer[level] = "NO SCORE| ";
			}
			else
			{
				StartCoroutine(LoadHighScoresWorldPlayer(level));
			}
		}
	}
	
	/// <summary>
	/// Keeps four-field records as first field, ': ', third field, '|', fourth field and ','. For
	/// example, "7,x,ab,500" becomes "7: AB|500," after upper-casing.
	/// </summary>
	IEnumerator LoadHighScoresWorldPlayer(int level)
	{
		WWWForm form = new WWWForm();
		form.AddField("id", OverController.uniqueIdentifier);
		form.AddField("level", (level+1));
		
        WWW www = new WWW("http://scores.flightgame.example/getscoresworld_player.php", form);
        
        yield return www;
        
		if(www.error != null)
		{
			Debug.Log(www.error);
		}
		else
		{
			scoresStringWorldPlayer[level] = string.Empty;
			
			string[] scoreArray = www.text.Split(new char[] {':'});
			
			foreach(string score in scoreArray)
			{
				string[] eachScore = score.Split(new char[] {','});
				
				if(eachScore.Length == 4)
				{
					scoresStringWorldPlayer[level] += eachScore[0]+ ": " + eachScore[2];
					scoresStringWorldPlayer[level] += "|";
					scoresStringWorldPlayer[level] += eachScore[3]+",";
				}
				
			}
			
			scoresStringWorldPlayer[level] = scoresStringWorldPlayer[level].Replace("\n", string.Empty);
			scoresStringWorldPlayer[level] = scoresStringWorldPlayer[level].Replace("\r", string.Empty);
			scoresStringWorldPlayer[level] = scoresStringWorldPlayer[level].Replace(Environment.NewLine, string.Empty);
			scoresStringWorldPlayer[level] = scoresStringWorldPlayer[level].ToUpper();
		}
	}
	
	/// <summary>
	/// Posts the best career score with the careerBestRuns count from PlayerPrefs, only when the
	/// score is above 100. Success clears careerSend; otherwise the flag stays set.
	/// </summary>
	IEnumerator SendScoresCareer()
	{
		if(OverController.bestCareerScore > 100)
		{
			int runs = PlayerPrefs.GetInt("careerBestRuns");
			
			WWWForm form = new WWWForm();
			form.AddField("id", OverController.uniqueIdentifier);
			form.AddField("name", OverController.playerName);
			form.AddField("score", OverController.bestCareerScore.ToString());
			form.AddField("noofRuns", runs.ToString());
			
			WWW www = new WWW("http://scores.flightgame.example/sendscorescareer.php", form);
			
			yield return www;
			
			if(www.error != null)
			{
				scoresString = www.error;
			}
			else
			{
				scoresString = www.text;
				PlayerPrefs.SetInt("careerSend",0);
			}
		}
	}
	
	/// <summary>
	/// Turns four-field records into second field, '|', third field, ' over ', fourth field and '
	/// runs ,', and stores the result in scoresStringWorldCareer.
	/// </summary>
	IEnumerator LoadHighScoresWorldCareer()
	{
		WWW www = new WWW("http://scores.flightgame.example/getscoresworldcareer.php");
	    
	    yield return www;
	    
		if(www.error != null)
		{
			Debug.Log(www.error);
		}
		else
		{
			scoresStringWorldCareer = string.Empty;
			
			string[] scoreArray = www.text.Split(new char[] {':'});
			
			foreach(string score in scoreArray)
			{
				string[] eachScore = score.Split(new char[] {','});
				
				if(eachScore.Length == 4)
				{
					scoresStringWorldCareer += eachScore[1];
					scoresStringWorldCareer += "|";
					scoresStringWorldCareer += eachScore[2] + "  over " + eachScore[3] + " runs ,";
				}
			}
			
			scoresStringWorldCareer = scoresStringWorldCareer.Replace("\n", string.Empty);
			scoresStringWorldCareer = scoresStringWorldCareer.Replace("\r", string.Empty);
			scoresStringWorldCareer = scoresStringWorldCareer.Replace(Environment.NewLine, string.Empty);
			
			scoresStringWorldCareer = scoresStringWorldCareer.ToUpper();
		}
	}
	
	/// <summary>
	/// Uses only the second comma-separated field as the ticker text. If the text is empty
	/// afterwards, a built-in welcome line is shown and newsDownloaded stays false, so the next
	/// menu load tries again.
	/// </summary>
	IEnumerator LoadLatestNews()
	{
		WWW www = new WWW("http://scores.flightgame.example/getnews.php");
	    
	    yield return www;
	    
		if(www.error != null)
		{
			Debug.Log(www.error);
		}
		else
		{
			OverController.newsString = string.Empty;
			
			string[] newsArray = www.text.Split(new char[] {','});
			
			if(newsArray.Length > 1)
			{
				OverController.newsString += newsArray[1];
			}
			
			OverController.newsString = OverController.newsString.Replace("\n", string.Empty);
			OverController.newsString = OverController.newsString.Replace("\r", string.Empty);
			OverController.newsString = OverController.newsString.Replace(Environment.NewLine, string.Empty);
			
			OverController.newsString = OverController.newsString.ToUpper();
		}
		
		if(OverController.newsString == string.Empty)
		{
			OverController.newsString = "Welcome to Wingsuit! We value your feedback and ideas, and reviews of course!";
		}
		else
		{
			OverController.newsDownloaded = true;
		}

	}
	
	/// <summary>
	/// Removes every character except ASCII letters, digits and spaces, and also any 's' that
	/// directly follows a quote, so "it's ok!" becomes "it ok".
	/// </summary>
	string CleanString(string inputString)
	{
		Regex invalidXmlChars = new Regex(@"(?:[^a-z0-9 ]|(?<=['""])s)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant );

		return invalidXmlChars.Replace(inputString, string.Empty);
	}
	
	/// <summary>
	/// Deletes case-insensitive matches from a fixed word list, including matches inside longer
	/// words, and joins the remaining text together.
	/// </summary>
	public string FilterWords( string inputWords )
	{
		Regex swearWords = new Regex(@"(?i)(fuck|shit|cunt|twat|bastard|nigger|hitler|nazi|wank|penis)");
    
    	return swearWords.Replace(inputWords, string.Empty);
	}
	
	/// <summary>
	/// Appends private_key, hashes the ASCII bytes with MD5 and returns 32 lowercase hex digits.
	/// Encoding.ASCII turns non-ASCII characters into '?' before hashing.
	/// </summary>
	public string GetHString(string unhashed)
	{
		unhashed += private_key;
		
		byte[] bytes = Encoding.ASCII.GetBytes(unhashed);
		
		MD5 md5 = MD5.Create();
		byte[] hash = md5.ComputeHash(bytes);
		
		StringBuilder sb = new StringBuilder();
  		for (int i = 0; i < hash.Length; i++)
  		{
    		sb.Append(hash[i].ToString("x2"));
  		}
		return sb.ToString();
	}
	#endregion
	#endregion
	#region End Class
	/// <summary>
	/// Per-screen helper that is created anew on every GUI call. Its constructor paints the
	/// background and title immediately, so it must be created before the screen's other controls
	/// for them to draw on top. setPreviousScreen and setNextScreen draw navigation buttons that
	/// write menuMode and reset touchTimer.
	/// </summary>
	public class MenuScreen
	{
		private MenuMode prevMenuScreen = MenuMode.NONE;
		private MenuMode nextMenuScreen = MenuMode.NONE;
			
		public Texture2D backgroundTexture;
		public string title;	
		
		private Main_Menu mm;	
		
		public MenuScreen(Main_Menu mm, Texture2D backgroundTexture, string title)
		{
			this.mm = mm;
			this.backgroundTexture = backgroundTexture;
			this.title = title;
			
			// The background is drawn centred at menuWidth by menuHeight.
			GUI.DrawTexture(mm.layout.Middle(0, 0, mm.menuWidth, mm.menuHeight), this.backgroundTexture);
			GUI.Label(mm.layout.Top(0.0f, 0.09f, Screen.width, Screen.height * 0.1f), this.title, "HeadingWhite");
		}
		
		/// <summary>
		/// Wraps GUI.BeginScrollView with defaults for every argument left at -1. The view sits at
		/// 0.21, 0.2 and is 0.6 by 0.6 of the screen, and the content is 0.5 screen widths by 2300
		/// units times widthModifier. Touch drag adds the finger movement to the shared offset, and
		/// endScrollView must close the view.
		/// </summary>
		public void openScrollView(float xPos = -1, float yPos = -1, float width = -1, float height = -1, float scrollWidth = -1, float scrollHeight = -1)
		{
			if(yPos == -1)
			{
				yPos = 0.2f;
			}
			
			if(height == -1)
			{
				height = 0.6f;
			}
			
			if(xPos == -1)
			{
				xPos = 0.21f;
			}
			
			if(width == -1)
			{
				width = 0.6f;
			}
			
			if(scrollWidth == -1)
			{
				scrollWidth = 0.5f;
			}
			
			if(scrollHeight == -1)
			{
				scrollHeight = 2300;
			}
		
			if(Input.touchCount > 0) 
			{
				Touch touch = Input.touches[0]; 
				if (touch.phase == TouchPhase.Moved) 
				{
					mm.scrollPosition.y += touch.deltaPosition.y;
				}
			}
			
			mm.scrollPosition = GUI.BeginScrollView(new Rect(Screen.width * xPos, Screen.height * yPos, Screen.width * width, Screen.height * height), mm.scrollPosition, new Rect(0, 0, Screen.width * scrollWidth, scrollHeight * mm.widthModifier), false, true);
			
		}
		
		public void endScrollView()
		{
			GUI.EndScrollView();
		}
		
		/// <summary>
		/// Draws BACK at the bottom left when left is true, or at the bottom centre otherwise. It
		/// also maps Escape to the same screen, so every screen that uses it supports the hardware
		/// back key.
		/// </summary>
		public void setPreviousScreen(MenuMode prevMenuScreen, bool left = false, string text = "BACK")
		{
			this.prevMenuScreen = prevMenuScreen;
			
			if(left)
			{
				if(GUI.Button(mm.layout.BottomLeft(0.15f, 0.09f, Screen.width * 0.25f, Screen.height * 0.1f), text, "HeadingWhite"))
				{
					mm.menuMode = this.prevMenuScreen;
					mm.touchTimer = 0.0f;
				}
			}
			else
			{
				if(GUI.Button(mm.layout.Bottom(0.0f, 0.09f, Screen.width * 0.5f, Screen.height * 0.1f), text, "HeadingWhite"))
				{
					mm.menuMode = this.prevMenuScreen;
					mm.touchTimer = 0.0f;
				}
			}
			
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				mm.menuMode = this.prevMenuScreen;
				mm.touchTimer = 0.0f;
			}
		}
		
		/// <summary>
		/// Draws NEXT. Only the centred variant, used by the first-time tutorial, clears firstHelp
		/// and stores HELPSHOWN so that the tutorial is skipped from then on.
		/// </summary>
		public void setNextScreen(MenuMode nextMenuScreen, bool right = false, string text = "NEXT")
		{
			
			this.nextMenuScreen = nextMenuScreen;

			if(right)
			{
				if(GUI.Button(mm.layout.BottomRight(0.15f, 0.09f, Screen.width * 0.25f, Screen.height * 0.1f), text, "HeadingWhite"))
				{
					mm.menuMode = this.nextMenuScreen;
					mm.touchTimer = 0.0f;
				}
			}
			else
			{
				if(GUI.Button(mm.layout.Bottom(0.0f, 0.09f, Screen.width * 0.5f, Screen.height * 0.1f), text, "HeadingWhite"))
				{
					mm.menuMode = this.nextMenuScreen;
					mm.touchTimer = 0.0f;
					
					if(mm.firstHelp)
					{
						mm.firstHelp = false;
						PlayerPrefs.SetInt("HELPSHOWN", 1);
					}
				}
			}
		}
		
	}
	#endregion
}
