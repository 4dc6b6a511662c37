// Runs the game as the host example joins it: the same scene builders and frame loop, a fresh
// PlayerPrefs file for each test (or a kept one, to see a second start), clicks by button text.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
	public static string Folder;

	// A first start, or with keepPrefs the next start after the one before.
	public static void Boot(bool keepPrefs = false, string proxy = "http://127.0.0.1:9", System.Collections.Generic.List<IAPProduct> products = null)
	{
		PlayerPrefs.Save();
		if (!keepPrefs || Folder == null)
		{
			Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
		}
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		Engine.Reset();
		Debug.logEnabled = false;
		OverController.DEBUG_MODE = false;
		OverController.controlMode = 0;
		IAP.SetProductsForTest(products);
		PlayerPrefs.path = Path.Combine(Folder, "prefs.json");
		Application.dataPath = Path.Combine(Folder, "data");
		Scenes.Boot();
		Frames(3);
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.RunFrame();
		Assert.Empty(Engine.errors);
	}

	public static void Click(string text)
	{
		Assert.True(Shows("Button: " + text), "no button " + text + " on screen:\n" + string.Join("\n", GUI.lastFrame));
		GUI.Click(text);
		Frames(2);
	}

	public static bool Shows(string text) { return GUI.lastFrame.Any(l => l.Contains(text)); }

	public static void Expect(string text)
	{
		Assert.True(Shows(text), "'" + text + "' not on screen:\n" + string.Join("\n", GUI.lastFrame));
	}

	// What the game printed (opened addresses, analytics, alerts) while the action ran.
	public static string Printed(Action action)
	{
		TextWriter before = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try { action(); }
		finally { Console.SetOut(before); }
		return printed.ToString();
	}

	public static int Line(string text) { return GUI.lastFrame.FindIndex(l => l.Contains(text)); }

	public static T Find<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(); }
}

public static class Flight
{
	// Through the menu to the first level's points run (or a target run of a difficulty), up to
	// the calibration screen.
	public static void ToCalibration(int targetDifficulty = -1, bool keepPrefs = false)
	{
		Host.Boot(keepPrefs);
		PlayerPrefs.SetInt("HELPSHOWN", 1);
		OverController.playerName = "Ace";
		Host.Click("[ReadyToFlyButton]");
		Host.Click("NEXT");
		for (int i = 0; i <= targetDifficulty; i++) Host.Click("arrowTexture");
		Host.Click("START");
		Host.Frames(3);
	}

	// Then taps to calibrate, taps to jump, and waits out the launch.
	public static Wingsuit Launch(int targetDifficulty = -1, bool keepPrefs = false)
	{
		ToCalibration(targetDifficulty, keepPrefs);
		Tap(55, 80);
		Tap(3, 60);
		return Host.Find<Wingsuit>();
	}

	public static void Tap(int hold, int after)
	{
		Input.SetTouches(new Vector2(480, 320));
		Host.Frames(hold);
		Input.ReleaseTouches();
		Host.Frames(after);
	}

	public static void Swipe(float dx, float dy)
	{
		Input.SetTouches(new Vector2(480, 320));
		Host.Frames(2);
		Input.SetTouches(new Vector2(480 + dx, 320 + dy));
		Host.Frames(2);
		Input.ReleaseTouches();
		Host.Frames(2);
	}

	public static Transform Flyer { get { return GameObject.Find("wingsuit_animated").transform; } }

	// Puts the flyer this high over the ground below it, as if it had flown there.
	public static RaycastHit PlaceAbove(float height)
	{
		RaycastHit hit;
		Assert.True(Physics.Raycast(Flyer.position, -Vector3.up, out hit));
		Flyer.position = hit.point + Vector3.up * height;
		return hit;
	}

	public static object Field(object target, string name)
	{
		return target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
	}

	// Runs frames until the menu is back (at most n).
	public static void UntilMenu(int n)
	{
		for (int i = 0; i < n && Application.loadedLevel != 1; i++) Host.Frames(1);
		Assert.Equal(1, Application.loadedLevel);
		Host.Frames(2);
	}
}
