// Stand-in of the Unity engine (immediate-mode GUI) as a text screen: every Label, Button,
// DrawTexture and TextField call adds one line to the frame's screen record. A button answers true
// in the frame after the host clicked its text (or texture name); a text field gives what the host typed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }

	public class Event
	{
		public EventType type = EventType.Repaint;
		public static Event current = new Event();
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public TextAnchor alignment;
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		static List<string> record = new List<string>();
		static string clickQueued, clickNow, typedQueued, typedNow;

		public static GUISkin skin = new GUISkin();
		public static Color contentColor = Color.white;
		// What the last frame showed, one line a call.
		public static List<string> lastFrame = new List<string>();

		// Host side.
		public static void Click(string text) { clickQueued = text.Trim(); }
		public static void Type(string text) { typedQueued = text; }

		internal static void Reset()
		{
			record = new List<string>();
			lastFrame = new List<string>();
			clickQueued = clickNow = typedQueued = typedNow = null;
			skin = new GUISkin();
		}

		internal static void BeginFrame()
		{
			record = new List<string>();
			clickNow = clickQueued;
			typedNow = typedQueued;
			clickQueued = typedQueued = null;
			Event.current.type = EventType.Repaint;
		}

		internal static void EndFrame()
		{
			lastFrame = record;
			clickNow = typedNow = null;
		}

		static string Show(string text) { return (text ?? string.Empty).Replace("\n", " / "); }
		static string Show(Texture t) { return t == null ? "(none)" : t.name; }
		internal static void Add(string kind, string text) { record.Add(kind + ": " + text); }

		internal static bool Pressed(string kind, string text)
		{
			Add(kind, text);
			if (clickNow == null || clickNow != (text ?? string.Empty).Trim()) return false;
			clickNow = null;
			return true;
		}

		internal static string Field(string text, int maxLength)
		{
			if (typedNow != null)
			{
				text = typedNow.Length > maxLength ? typedNow.Substring(0, maxLength) : typedNow;
				typedNow = null;
			}
			Add("TextField", text);
			return text;
		}

		public static void Label(Rect position, string text) { Add("Label", Show(text)); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("Label", Show(text)); }
		public static void Label(Rect position, Texture image) { Add("Image", Show(image)); }
		public static void DrawTexture(Rect position, Texture image) { Add("Image", Show(image)); }
		// A button with no text is shown, and clicked, by its style's name in brackets.
		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Pressed("Button", Show(text).Trim() == string.Empty ? "[" + style.name + "]" : Show(text)); }
		public static bool Button(Rect position, Texture image) { return Pressed("Button", Show(image)); }
		public static string TextField(Rect position, string text, int maxLength) { return Field(text, maxLength); }
		/// <summary>
		/// Scroll positions always come back unchanged here, so scrolling has no effect. Unity
		/// returns the position after the user's drag or wheel input. The same holds for
		/// GUILayout.BeginScrollView.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public static class GUILayout
	{
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(new Rect(), text); }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Label(new Rect(), image); }
		/// <summary>
		/// The style and options are dropped, so a button with empty text is named by skin.button's
		/// name. Unity draws it with the style given.
		/// </summary>
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(new Rect(), text); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxHeight(float height) { return new GUILayoutOption(); }
	}
}
