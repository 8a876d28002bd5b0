// Stand-in for Unity's Input: keys by name, virtual buttons mapped to keys, mouse button 0 and the mouse position, all fed by Host.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly Dictionary<string, string> buttons = new Dictionary<string, string> {
			{ "Zoom", "left ctrl" }, { "Game Speed Down", "[" }, { "Game Speed Up", "]" }, { "Clear Selection", "space" } };
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		// Presses (true) and releases the player asked for, in their order, applied at the start of the next frame; taps are
		// released at its end.
		internal static readonly List<KeyValuePair<string, bool>> pending = new List<KeyValuePair<string, bool>>();
		internal static readonly List<string> taps = new List<string>();
		internal static Vector3 mouse;
		internal const string Mouse0 = "mouse 0";

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetKey(string name) { return held.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyUp(string name) { return up.Contains(name.ToLowerInvariant()); }
		public static bool GetButton(string name) { string k; return buttons.TryGetValue(name, out k) && GetKey(k); }
		public static bool GetButtonDown(string name) { string k; return buttons.TryGetValue(name, out k) && GetKeyDown(k); }
		public static bool GetMouseButton(int button) { return button == 0 && held.Contains(Mouse0); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down.Contains(Mouse0); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up.Contains(Mouse0); }

		internal static void BeginFrame()
		{
			foreach (KeyValuePair<string, bool> p in pending)
				if (p.Value ? held.Add(p.Key) : held.Remove(p.Key)) (p.Value ? down : up).Add(p.Key);
			pending.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			foreach (string k in taps) Press(k, false);
			taps.Clear();
		}

		internal static void Press(string key, bool down) { pending.Add(new KeyValuePair<string, bool>(key, down)); }

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear();
			pending.Clear(); taps.Clear();
			mouse = new Vector3(0, 0, 0);
		}
	}
}
