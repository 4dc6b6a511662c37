// The host example: starts the game at scene 0, then reads commands, one a line, from standard input.
//   frames N | screen | click TEXT | type TEXT | touch X Y [X Y ...] | release | key NAME | tilt X Y Z | quit
// Settings: --prefs FILE (where PlayerPrefs are kept, default playerprefs.json), --data DIR (Application.dataPath).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = "playerprefs.json", data = "game-data";
		// Arguments are read as flag-value pairs. A flag with nothing after it is ignored, and an
		// unknown flag skips its value too, so "--x 1 --data d" still sets the data folder.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--data") data = args[i + 1];
		}
		// Both settings are set before Scenes.Boot loads scene 0, so the scenes it builds read the
		// chosen paths.
		PlayerPrefs.path = prefs;
		Application.dataPath = data;
		Scenes.Boot();

		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// The command is the first word and rest is everything after it, trimmed; "touch 10 20
			// 30 40" gives command touch and words 10, 20, 30, 40.
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
			string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (command)
				{
					case "frames":
						int n = int.Parse(rest);
						// A negative count runs no frames, and a quit raised by the game part-way
						// through stops the batch.
						for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.RunFrame();
						break;
					case "screen":
						PrintScreen();
						break;
					case "click": GUI.Click(rest); break;
					case "type": GUI.Type(rest); break;
					case "touch":
						// Words are taken in pairs, so an odd last word is dropped: "touch 1 2 3"
						// sets one finger at (1, 2).
						Vector2[] fingers = new Vector2[words.Length / 2];
						for (int i = 0; i < fingers.Length; i++) fingers[i] = new Vector2(Number(words[2 * i]), Number(words[2 * i + 1]));
						Input.SetTouches(fingers);
						break;
					case "release": Input.ReleaseTouches(); break;
					case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
					case "tilt": Input.acceleration = new Vector3(Number(words[0]), Number(words[1]), Number(words[2])); break;
					case "quit": Engine.quitRequested = true; break;
					case "": break;
					default: Console.WriteLine("unknown command: " + command); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				// Only parse, argument and index failures are reported, and the loop goes on;
				// other exceptions leave Main.
				Console.WriteLine("bad command: " + line);
			}
		}
		PlayerPrefs.Save();
		return 0;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void PrintScreen()
	{
		Console.WriteLine("== screen: scene " + Application.loadedLevel + " (" + Application.loadedLevelName + "), frame " + Engine.frameCount + " ==");
		foreach (string shown in GUI.lastFrame) Console.WriteLine(shown);
		foreach (GUIText text in UnityEngine.Object.FindObjectsOfType<GUIText>())
			if (text.enabled && text.text != string.Empty) Console.WriteLine("GUIText " + text.name + ": " + text.text);
	}
}
