// Stand-in of the encrypted player-prefs plug-in: each value is kept in PlayerPrefs under a key of
// its own; no encryption is needed here.
using UnityEngine;

public static class EPP
{
	const string prefix = "EPP_";

	public static int GetInt(string key) { return PlayerPrefs.GetInt(prefix + key, 0); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(prefix + key, value); }
	public static string GetString(string key) { return PlayerPrefs.GetString(prefix + key, string.Empty); }
	public static void SetString(string key, string value) { PlayerPrefs.SetString(prefix + key, value); }
}
