// Stand-in for the player's input devices: the input half of Host, used by the player stand-in and the tests.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		// Down at the start of the next frame, up at its end (GetKeyUp is seen the frame after).
		public static void Key(string key) { key = key.ToLowerInvariant(); Input.Press(key, true); Input.taps.Add(key); }
		public static void Hold(string key) { Input.Press(key.ToLowerInvariant(), true); }
		public static void Release(string key) { Input.Press(key.ToLowerInvariant(), false); }
		public static void Mouse(float x, float y) { Input.mouse = new Vector3(x, y, 0); }
		public static void MouseDown() { Input.Press(Input.Mouse0, true); }
		public static void MouseUp() { Input.Press(Input.Mouse0, false); }
		public static void Click(string label) { GUI.pendingClick = label; }
		public static void Type(string text) { GUI.pendingText = text; }
		public static void Slide(float v) { GUI.pendingSlide = v; }
		public static List<string> Screen() { return new List<string>(GUI.lastScreen); }
	}
}
