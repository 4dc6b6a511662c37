/*
 * Drives the main menu through Host, which clicks controls by label or texture name and exposes
 * GUI.lastFrame, the list of lines drawn in the last GUI frame. Host.Boot without keepPrefs is
 * used as a fresh start, and Boot(keepPrefs: true) as a restart that keeps stored prefs, so most
 * tests change something, restart, and check what survived. OverController's static fields are
 * read as the menu's live state. Host.Printed captures what a click logs, which is how opened
 * links, logged events and purchase results are checked. One helper reaches a private field by
 * reflection to open a screen the menu does not lead to.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void SettingsTogglesAreKeptForTheNextStartAndTheFaqOpens()
	{
		Host.Boot();
		Host.Click("icon_settings");
		// One click each flips every toggle; afterwards music and sound read off and the other
		// four read on.
		foreach (string toggle in new[] { "MUSIC:", "SFX:", "SPEED:", "SIDE SHADOW:", "FIRST PERSON:", "SMOKE TRAILS:" }) Host.Click(toggle);
		Assert.False(OverController.musicOn);
		Assert.False(OverController.sfxOn);
		Assert.True(OverController.kmph && OverController.proximity && OverController.firstPerson && OverController.smokeTrailsOff);
		// The smoke trail choice is written to PlayerPrefs as an int at the click, which the
		// restart below depends on.
		Assert.Equal(1, PlayerPrefs.GetInt("smokeTrailsOff"));
		// The FAQ click is checked by the OpenURL line it logs, captured by Host.Printed.
		Assert.Contains("OpenURL http://flightgame.example/faqs/", Host.Printed(() => Host.Click("FAQS ONLINE")));

		Host.Boot(keepPrefs: true);
		Assert.False(OverController.musicOn || OverController.sfxOn);
		Assert.True(OverController.kmph && OverController.proximity && OverController.firstPerson && OverController.smokeTrailsOff);
		Host.Click("icon_settings");
		// Each toggle's value is the line after its label with the 8-character "Button: " prefix
		// cut off, so only the button text is compared.
		Assert.Equal(new[] { " OFF", " OFF", " KMPH ", " ON ", " ON ", " OFF" }, new[] { "MUSIC:", "SFX:", "SPEED:", "SIDE SHADOW:", "FIRST PERSON:", "SMOKE TRAILS:" }.Select(t => GUI.lastFrame[Host.Line(t) + 1].Substring(8)).ToArray());
	}

	[Fact]
	public void HowToPlayCyclesFourSlidesAndIsShownFirstTimeOnly()
	{
		Host.Boot();
		// With HELPSHOWN unset, this button opens the how-to slides rather than level select.
		Host.Click("[ReadyToFlyButton]");
		Host.Expect("TAP TO LAUNCH");
		// Left from the first slide wraps round to the last, parachute slide.
		Host.Click("arrowTextureLeft");
		Host.Expect("TOUCH AND HOLD / TO DEPLOY PARACHUTE");
		Host.Click("arrowTexture");
		Host.Expect("TAP TO LAUNCH");
		// NEXT is drawn only on the last slide.
		Assert.False(Host.Shows("Button: NEXT"));
		// Three steps right from slide one reach slide four, where NEXT appears.
		for (int i = 0; i < 3; i++) Host.Click("arrowTexture");
		Host.Click("NEXT");
		Host.Expect("LEVEL SELECT");
		// Leaving the slides stores HELPSHOWN as 1, so the same button below skips straight to
		// level select.
		Assert.Equal(1, PlayerPrefs.GetInt("HELPSHOWN"));
		Host.Click("BACK");
		Host.Click("[ReadyToFlyButton]");
		Host.Expect("LEVEL SELECT");
	}

	[Fact]
	public void AboutAndStatisticsShowTheirPages()
	{
		Host.Boot();
		Host.Click("[button]");
		Host.Expect("DEVELOPED BY");
		Host.Click("BACK");
		Host.Click("icon_stats");
		// With no flights stored, the stats page shows only this message.
		Host.Expect("You don't have any stats yet. Go fly!");

		PlayerPrefs.SetInt("totalFlights", 4);
		PlayerPrefs.SetFloat("totalDistanceFlown", 2500);
		PlayerPrefs.Save();
		// Stats are read from prefs at boot, so the values written above need a restart to show.
		Host.Boot(keepPrefs: true);
		Host.Click("icon_stats");
		Assert.Equal("Label: 4", GUI.lastFrame[Host.Line("FLIGHTS:") + 1]);
		// 2500 is shown as 2.50km: divided by 1000 with two decimals.
		Host.Expect("2.50km");
	}

	[Fact]
	public void PilotNameIsCleanedAndFilteredAndUnlockedSuitsCanBeChosen()
	{
		Host.Boot();
		// The suit flags are a comma list; "1,0,1," marks suits 0 and 2 unlocked and suit 1
		// locked.
		EPP.SetString("suitUnlocks", "1,0,1,");
		Host.Boot(keepPrefs: true);
		Host.Click("icon_career");
		GUI.Type("Ace's shitbird!");
		// The name is cleaned on a later frame, so two frames pass before it is checked.
		Host.Frames(2);
		// "Ace's shitbird!" comes back as "Ace bird": the punctuation and the filtered word are
		// gone.
		Host.Expect("TextField: Ace bird");
		Host.Click("SCARLET");
		// SCARLET is suit 2, unlocked above, so choosing it sets currentSkin to 2.
		Assert.Equal(2, OverController.currentSkin);
		Host.Click("COBALT / UNLOCKED AT ALL HARD TARGETS ON ALPINE VALLEY");
		// COBALT's label carries its unlock rule; with its flag 0 the click leaves the skin
		// unchanged.
		Assert.Equal(2, OverController.currentSkin);
		Host.Click("BACK");
		// The cleaned name is stored when the page is left.
		Assert.Equal("Ace bird", PlayerPrefs.GetString("playerName"));
		Host.Click("icon_career");
		Host.Click("Upgrade to Wingsuit PRO");
		Host.Expect("Label: UPGRADE");
	}

	[Fact]
	public void ANameOfTwoLettersStartsNoFlightAndIsNotSaved()
	{
		Host.Boot();
		// HELPSHOWN set to 1 skips the how-to slides.
		PlayerPrefs.SetInt("HELPSHOWN", 1);
		Host.Click("[ReadyToFlyButton]");
		Host.Click("NEXT");
		Host.Click("START");
		// START with no saved name leads to the player setup page.
		Host.Expect("PLAYER SETUP");
		GUI.Type("Al");
		Host.Frames(2);
		// With fewer than three letters the start button reads NO NAME! instead.
		Host.Expect("Button: NO NAME!");
		Host.Click("NO NAME!");
		// The click loads nothing; scene index 1, the menu, stays loaded.
		Assert.Equal(1, Application.loadedLevel);
		Host.Click("BACK");
		// A name too short to start with is not stored.
		Assert.Equal(string.Empty, PlayerPrefs.GetString("playerName"));
	}

	[Fact]
	public void UpgradeOpensTheStoreAndLogsTheEvent()
	{
		Host.Boot();
		PlayerPrefs.SetInt("HELPSHOWN", 1);
		Host.Click("[ReadyToFlyButton]");
		// Left from the first level wraps round to the last one.
		Host.Click("arrowTextureLeft");
		Host.Expect("SUMMIT DROP");
		Host.Click("NEXT");
		// This level's NEXT leads to the store button, whose click both logs the event and opens
		// the store link.
		string printed = Host.Printed(() => Host.Click("SEE WINGSUIT PRO IN APP STORE"));
		Assert.Contains("Flurry event: User clicked upgrade link", printed);
		Assert.Contains("OpenURL market://details?id=com.fenrotec.wingsuitpro", printed);
	}

	static void OpenPurchaseScreen()
	{
		// The lite build never leads here (its pack suits lead to the upgrade screen), so the test opens it.
		Main_Menu menu = Host.Find<Main_Menu>();
		// menuMode is private, so reflection sets it; two frames let the menu draw the new mode.
		FieldInfo mode = typeof(Main_Menu).GetField("menuMode", BindingFlags.Instance | BindingFlags.NonPublic);
		mode.SetValue(menu, Main_Menu.MenuMode.PURCHASE);
		Host.Frames(2);
	}

	[Fact]
	public void PurchaseShowsThePackOnlyWithProductDataAndNeverUnlocks()
	{
		Host.Boot();
		OpenPurchaseScreen();
		// Booted with no product data, the purchase screen shows only the apology.
		Host.Expect("Sorry you can't purchase at this time");

		// Passing a product list to Boot supplies the store data the screen lists.
		Host.Boot(products: new System.Collections.Generic.List<IAPProduct> { new IAPProduct { productId = "supporterspack", title = "Supporters Pack", description = "All supporter suits", price = "$1.99" } });
		OpenPurchaseScreen();
		Host.Expect("Label: Supporters Pack");
		Host.Expect("Label: All supporter suits $1.99");
		// The purchase is not paid, so nothing is unlocked: the product list stays empty and suit
		// slot 12 stays 0.
		Assert.Contains("Purchase of supporterspack: not paid", Host.Printed(() => Host.Click("PURCHASE SUPPORTERS PACK")));
		Assert.Empty(OverController.productUnlockList);
		Assert.Equal(0, OverController.suitUnlockArray[12]);
	}

	[Fact]
	public void AchievementsListEveryAwardEarnedOnesFirst()
	{
		Host.Boot();
		// "0,0,1," marks only the third award earned.
		EPP.SetString("awards", "0,0,1,");
		Host.Boot(keepPrefs: true);
		Host.Click("icon_achievements");
		// Each award's description is a label in brackets, so 44 such lines means 44 awards
		// listed.
		Assert.Equal(44, GUI.lastFrame.Count(l => l.StartsWith("Label: ( ")));
		// The line above LOW FLIER is its star image; cutting the 7-character "Image: " prefix
		// leaves goldStar.
		Assert.Equal("goldStar", GUI.lastFrame[Host.Line("Label: LOW FLIER") - 1].Substring(7));
		// The earned award is listed above the unearned ACCEPTED.
		Assert.True(Host.Line("Label: LOW FLIER") < Host.Line("Label: ACCEPTED"));
		Host.Expect("( Finish a points run under 50 points without pulling your chute early )");
	}

	[Fact]
	public void LevelSelectWrapsShowsLocksAndStarsAndKeepsTheLevel()
	{
		Host.Boot();
		// A best of 12000 on level 0 earns two gold stars, counted in the seven lines after POINTS
		// MODE.
		EPP.SetInt("bestScores0", 12000);
		PlayerPrefs.SetInt("HELPSHOWN", 1);
		Host.Boot(keepPrefs: true);
		Host.Click("[ReadyToFlyButton]");
		Assert.Equal(2, GUI.lastFrame.Skip(Host.Line("POINTS MODE")).Take(7).Count(l => l == "Image: levelGoldStar"));
		Host.Click("arrowTexture");
		// The next level is locked, so its unlock rule shows and NEXT is hidden.
		Host.Expect("UNLOCKED AT 3 STARS ON ALPINE VALLEY");
		Assert.False(Host.Shows("Button: NEXT"));
		// Two steps left from level 1 wrap round to level 4.
		Host.Click("arrowTextureLeft");
		Host.Click("arrowTextureLeft");
		Host.Expect("Label: SUMMIT DROP");
		Host.Expect("Button: Upgrade to Wingsuit PRO");
		// The selected level is stored at once and restored as currentLevel after a restart.
		Assert.Equal(4, PlayerPrefs.GetInt("selectedLevel"));
		Host.Boot(keepPrefs: true);
		Assert.Equal(4, OverController.currentLevel);
	}

	[Fact]
	public void ModeSelectCyclesModesHidesLockedStartKeepsGhostAndStartLoadsTheLevel()
	{
		Host.Boot();
		PlayerPrefs.SetInt("HELPSHOWN", 1);
		Host.Click("[ReadyToFlyButton]");
		Host.Click("NEXT");
		// The ghost toggle turns the ghost off and stores ghostOff as 1.
		Host.Click("GHOST:");
		Assert.False(OverController.ghostActive);
		Assert.Equal(1, PlayerPrefs.GetInt("ghostOff"));
		// Right steps through the modes: points run, then target easy (difficulty 0), then medium
		// (difficulty 1).
		Host.Click("arrowTexture");
		Host.Expect("TARGET RUN : EASY");
		Assert.True(OverController.targetMode);
		Assert.Equal(0, OverController.targetDifficulty);
		Host.Click("arrowTexture");
		Host.Expect("TARGET RUN : MEDIUM");
		Assert.Equal(1, OverController.targetDifficulty);
		// Medium targets are locked, so START is hidden.
		Assert.False(Host.Shows("Button: START"));
		// Two steps left go back to the points run and clear targetMode.
		Host.Click("arrowTextureLeft");
		Host.Click("arrowTextureLeft");
		Host.Expect("POINTS RUN");
		Assert.False(OverController.targetMode);
		// With no name, START shows NO NAME! until three letters are typed.
		Host.Click("START");
		Host.Expect("Button: NO NAME!");
		GUI.Type("Ace");
		Host.Frames(2);
		Host.Click("START");
		Host.Frames(2);
		// START loads the scene of level 0.
		Assert.Equal(OverController.levels[0].name, Application.loadedLevelName);
		Host.Boot(keepPrefs: true);
		// The ghost choice survives a restart.
		Assert.False(OverController.ghostActive);
	}

	[Fact]
	public void DebugMenuOpensEachAwardScreenAndTheAlert()
	{
		Host.Boot();
		// The debug menu is drawn only while DEBUG_MODE is set; one frame lets it appear.
		Assert.False(Host.Shows("DEBUG MENU"));
		OverController.DEBUG_MODE = true;
		Host.Frames(1);
		Host.Click("DEBUG MENU");
		// Each award screen is closed with DONE before the next opens.
		Host.Click("SUIT AWARD SCREEN");
		Host.Expect("Label: COBALT");
		Host.Click("DONE");
		Host.Click("TARGET AWARD SCREEN");
		Host.Expect("ALPINE VALLEY TARGET MODE (MEDIUM)!");
		Host.Click("DONE");
		Host.Click("GOLDEN BALLOON AWARD SCREEN");
		Host.Expect("ALPINE VALLEY GOLDEN BALLOON!");
		Host.Click("DONE");
		Host.Click("LEVEL AWARD SCREEN");
		Host.Expect("CANYON RUN LEVEL!");
		Host.Click("DONE");
		// The alert is checked by the line it logs.
		Assert.Contains("Alert: Alert - This is an alert [OK]", Host.Printed(() => Host.Click("Show An Alert")));
	}
}
