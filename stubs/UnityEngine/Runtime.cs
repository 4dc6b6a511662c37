// Stand-in of the Unity engine (runtime services): Time, Screen, Input fed by the host, Application,
// Resources (blank placeholder textures), PlayerPrefs kept in a file, Debug, WWW doing real HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float time;
		/// <summary>
		/// Here this is just deltaTime, while Unity's smoothDeltaTime is a smoothed average of
		/// recent frame times.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// This is a fixed 960 by 640 that the host can overwrite, whereas in Unity width and
		/// height are read-only and report the real window.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		static Vector2[] fingers = new Vector2[0];
		static bool fingersLifted;
		static bool mouseUp;
		static HashSet<KeyCode> queued = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static Vector3 acceleration = new Vector3(0, 0, -1);
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		// The first finger stands in for the mouse, as on a phone.
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		/// <summary>
		/// Snaps straight to -1, 0 or 1 from the arrows or WASD and gives 0 for any other name,
		/// where Unity ramps its axes by the input settings and throws on an axis that is not set
		/// up.
		/// </summary>
		public static float GetAxis(string axis)
		{
			if (axis == "Horizontal") return (held.Contains(KeyCode.RightArrow) || held.Contains(KeyCode.D) ? 1 : 0) - (held.Contains(KeyCode.LeftArrow) || held.Contains(KeyCode.A) ? 1 : 0);
			if (axis == "Vertical") return (held.Contains(KeyCode.UpArrow) || held.Contains(KeyCode.W) ? 1 : 0) - (held.Contains(KeyCode.DownArrow) || held.Contains(KeyCode.S) ? 1 : 0);
			return 0;
		}

		// Host side: fingers stay down at these pixels until ReleaseTouches.
		public static void SetTouches(params Vector2[] positions) { fingers = positions; }
		public static void ReleaseTouches() { fingers = new Vector2[0]; fingersLifted = true; }
		// Host side: the key is down in the next frame and up in the one after.
		public static void PressKey(KeyCode key) { queued.Add(key); }

		internal static void Reset()
		{
			current = new Touch[0];
			fingers = new Vector2[0];
			fingersLifted = mouseUp = false;
			queued.Clear(); held.Clear(); down.Clear(); up.Clear();
			acceleration = new Vector3(0, 0, -1);
			deviceOrientation = DeviceOrientation.LandscapeLeft;
		}

		internal static void BeginFrame()
		{
			up = new HashSet<KeyCode>(held);
			held = new HashSet<KeyCode>(queued);
			down = new HashSet<KeyCode>(queued);
			queued.Clear();
			Touch[] next = new Touch[fingers.Length];
			for (int i = 0; i < fingers.Length; i++)
			{
				next[i].fingerId = i;
				next[i].position = fingers[i];
				if (i >= current.Length) next[i].phase = TouchPhase.Began;
				else
				{
					next[i].deltaPosition = fingers[i] - current[i].position;
					next[i].phase = next[i].deltaPosition.magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
				}
			}
			mouseUp = fingersLifted && current.Length > 0;
			fingersLifted = false;
			current = next;
		}
	}

	public static class Application
	{
		static string data;
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.SceneName(Engine.loadedLevel); } }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		/// <summary>
		/// Only prints the address, where Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		/// <summary>
		/// Only sets a flag, where Unity's Quit shuts the player down.
		/// </summary>
		public static void Quit() { Engine.quitRequested = true; }

		// A writable folder holding Resources/; the host may point it elsewhere.
		public static string dataPath
		{
			get
			{
				if (data == null) dataPath = Path.Combine(Path.GetTempPath(), "game-data");
				return data;
			}
			set
			{
				data = value;
				Directory.CreateDirectory(Path.Combine(data, "Resources"));
			}
		}
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		// No art here: every path gives a blank placeholder texture named by the path.
		public static Object Load(string path)
		{
			Object o;
			// Unity's Resources.Load returns null for a path with no asset, but here one is always
			// made and cached.
			if (!cache.TryGetValue(path, out o))
			{
				o = new Texture2D(64, 64);
				o.name = path;
				cache[path] = o;
			}
			return o;
		}

		/// <summary>
		/// Does nothing here, where Unity unloads assets nothing references and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store = new Store();
		static string file;
		static bool dirty;

		// The file that keeps the values between runs; setting it reads what it holds.
		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				store = new Store();
				if (file != null && File.Exists(file)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) ?? new Store();
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return store.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { float v; return store.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { string v; return store.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { store.ints[key] = value; dirty = true; }
		public static void SetFloat(string key, float value) { store.floats[key] = value; dirty = true; }
		public static void SetString(string key, string value) { store.strings[key] = value; dirty = true; }
		public static void Save() { dirty = true; Flush(); }

		internal static void Flush()
		{
			if (!dirty || file == null) return;
			File.WriteAllText(file, JsonSerializer.Serialize(store));
			dirty = false;
		}
	}

	public static class Debug
	{
		// The host may silence the log; errors thrown by scripts are always printed.
		public static bool logEnabled = true;
		public static void Log(object message) { if (logEnabled) Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("ERROR: " + message); }
		/// <summary>
		/// Draws nothing, where in Unity the line appears in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// Real HTTP: GET, or POST of the form fields. The standard http_proxy variable (read at each
	// request) points the game's addresses at a server on this machine.
	public sealed class WWW
	{
		static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
		System.Threading.Tasks.Task<HttpResponseMessage> request;
		string body;
		string failure;
		bool finished;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			try
			{
				HttpClient client = Client();
				request = form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields));
			}
			catch (Exception e) { failure = e.Message; finished = true; }
		}

		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? string.Empty;
			lock (clients)
			{
				HttpClient c;
				if (!clients.TryGetValue(proxy, out c))
				{
					HttpClientHandler handler = new HttpClientHandler();
					handler.UseProxy = proxy != string.Empty;
					if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
					c = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
					clients[proxy] = c;
				}
				return c;
			}
		}

		void Finish()
		{
			if (finished) return;
			finished = true;
			try
			{
				HttpResponseMessage r = request.GetAwaiter().GetResult();
				body = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { failure = e.GetBaseException().Message; }
		}

		// Reading any of these waits for the answer, so frames stay in step with the request.
		public bool isDone { get { Finish(); return true; } }
		public string text { get { Finish(); return body ?? string.Empty; } }
		public string error { get { Finish(); return failure; } }
	}
}
