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
	public static void Boot(bool keepPrefs = false, string proxy = "http://127.0.0.1:9")
	{
		if (!keepPrefs || Folder == null)
		{
			Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
		}
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		Engine.Reset();
		Debug.logEnabled = false;
		OverController.DEBUG_MODE = false;
		IAP.SetProductsForTest(null);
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

	public static T Find<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(); }
}
