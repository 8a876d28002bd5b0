// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle, GUIContent, Event): draws nothing, records
// one line per visible control for Host.Screen, and fires the clicks, text and slider values the player gave through Host.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = "";
		public static implicit operator GUIStyle(string name) { GUIStyle s = new GUIStyle(); s.name = name; return s; }
	}

	public class GUISkin : Object
	{
		public GUIStyle GetStyle(string styleName) { return styleName; }
	}

	public class GUIContent
	{
		public string text = "", tooltip = "";
		public Texture image;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
	}

	public class GUILayoutOption
	{
		internal float width = -1, height = -1;
	}

	public enum EventType { KeyDown = 4, Repaint = 7 }

	public class Event
	{
		public EventType type = EventType.Repaint;
		public char character;

		// KeyDown with its character when a key with one went down this frame, else Repaint.
		public static Event current
		{
			get
			{
				Event e = new Event();
				foreach (string k in Input.down)
					if (k.Length == 1 || k == "space") { e.type = EventType.KeyDown; e.character = k == "space" ? ' ' : k[0]; break; }
				return e;
			}
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin currentSkin;
		static float ox, oy;
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		internal static string pendingClick, click, pendingText, text;
		internal static float? pendingSlide, slide;
		internal static List<string> screen = new List<string>(), lastScreen = new List<string>();

		public static GUISkin skin { get { return currentSkin ?? defaultSkin; } set { currentSkin = value; } }
		public static Color color { get; set; }
		public static int depth { get; set; }
		public static bool enabled { get; set; }
		public static string tooltip { get; private set; }

		static GUI() { Reset(); }

		internal static void BeginFrame()
		{
			screen = new List<string>();
			click = pendingClick; text = pendingText; slide = pendingSlide;
			pendingClick = null; pendingText = null; pendingSlide = null;
			currentSkin = null; color = new Color(1, 1, 1, 1); enabled = true; tooltip = "";
			ox = oy = 0; offsets.Clear();
		}

		internal static void EndFrame()
		{
			lastScreen = screen;
			click = null; text = null; slide = null;
		}

		internal static void Reset()
		{
			BeginFrame();
			EndFrame();
			depth = 0;
		}

		// Recording and the player's input, shared with GUILayout.
		internal static void Add(string kind, string caption, bool control)
		{
			if (string.IsNullOrEmpty(caption)) return;
			screen.Add(kind + ": " + caption + (control && !enabled ? " [disabled]" : ""));
		}

		internal static string Name(Texture t) { return t == null ? "" : t.name; }

		internal static string Caption(GUIContent c, GUIStyle s) { return !string.IsNullOrEmpty(c.text) ? c.text : s == null ? "" : s.name; }

		/// <summary>
		/// A click goes to the first enabled control drawn this frame whose caption equals the one
		/// the player gave, and is used up there; Unity instead routes a click to the control under
		/// the mouse.
		/// </summary>
		internal static bool Clicked(string caption)
		{
			if (click == null || !enabled || click != caption) return false;
			click = null;
			return true;
		}

		internal static bool Toggled(bool value, string caption)
		{
			if (Clicked(caption)) value = !value;
			Add("toggle", caption + (value ? " [x]" : " [ ]"), true);
			return value;
		}

		internal static float Slid(float value, float left, float right)
		{
			// The player's value goes to the first enabled slider drawn this frame, clamped to its
			// range, rather than to the slider under the mouse as in Unity.
			if (slide.HasValue && enabled) { value = System.Math.Max(left, System.Math.Min(right, slide.Value)); slide = null; }
			Add("slider", value.ToString(CultureInfo.InvariantCulture), true);
			return value;
		}

		internal static void Push(Rect r) { offsets.Push(new Vector2(ox, oy)); ox += r.x; oy += r.y; }
		internal static void Pop() { Vector2 o = offsets.Pop(); ox = o.x; oy = o.y; }

		// The tooltip of the last control with one drawn at a Rect holding the mouse (GUI y runs down).
		static void Hover(Rect r, GUIContent c)
		{
			float mx = Input.mousePosition.x, my = Screen.height - Input.mousePosition.y;
			if (!string.IsNullOrEmpty(c.tooltip) && mx >= r.x + ox && mx < r.x + ox + r.width && my >= r.y + oy && my < r.y + oy + r.height)
				tooltip = c.tooltip;
		}

		public static void Label(Rect position, string text) { Add("label", text, false); }
		public static void Label(Rect position, Texture image) { Add("image", Name(image), false); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("label", text, false); }
		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Hover(position, content);
			if (string.IsNullOrEmpty(content.text)) Add("image", Name(content.image), false);
			else Add("label", content.text, false);
		}

		public static void Box(Rect position, string text, GUIStyle style) { Add("box", text, false); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Hover(position, content); Add("box", content.text, false); }
		public static void DrawTexture(Rect position, Texture image) { Add("image", Name(image), false); }

		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text, ""), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image, ""), style); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			Hover(position, content);
			string caption = Caption(content, style);
			Add("button", caption, true);
			return Clicked(caption);
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggled(value, Caption(new GUIContent(text, ""), style)); }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return Slid(value, leftValue, rightValue); }

		public static void BeginGroup(Rect position, GUIContent content) { Hover(position, content); Add("box", content.text, false); Push(position); }
		public static void EndGroup() { Pop(); }

		// Windows sit on the screen, not in the current group; the function runs at once.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content)
		{
			offsets.Push(new Vector2(ox, oy));
			ox = oy = 0;
			Hover(clientRect, content);
			Add("window", content.text, false);
			ox = clientRect.x; oy = clientRect.y;
			func(id);
			Pop();
			return clientRect;
		}

		/// <summary>
		/// Does nothing here, unlike Unity, where DragWindow lets the player drag the window and
		/// FocusWindow brings a window to the front.
		/// </summary>
		public static void DragWindow(Rect position) { }
		public static void FocusWindow(int windowID) { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { GUILayoutOption o = new GUILayoutOption(); o.width = width; return o; }
		public static GUILayoutOption Height(float height) { GUILayoutOption o = new GUILayoutOption(); o.height = height; return o; }

		// An area is a group for the GUI controls drawn inside it; layout controls get no positions.
		public static void BeginArea(Rect screenRect) { GUI.Push(screenRect); }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { GUI.Add("box", text, false); GUI.Push(screenRect); }
		public static void EndArea() { GUI.Pop(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Add("label", text, false); }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Add("image", GUI.Name(image), false); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Add("label", text, false); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUI.Add("image", GUI.Name(image), false); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(text, "button", options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			string caption = GUI.Caption(new GUIContent(text, ""), style);
			GUI.Add("button", caption, true);
			return GUI.Clicked(caption);
		}

		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Toggled(value, GUI.Caption(new GUIContent(text, ""), style)); }

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			// The whole text the player gave replaces the first enabled field's text this frame,
			// in place of Unity's keystroke editing; the field is recorded even when its text is
			// empty.
			if (GUI.text != null && GUI.enabled) { text = GUI.text; GUI.text = null; }
			GUI.screen.Add("field: " + text + (GUI.enabled ? "" : " [disabled]"));
			return text;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.Slid(value, leftValue, rightValue); }
	}
}
