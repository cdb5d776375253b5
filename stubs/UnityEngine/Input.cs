// Stand-in for Unity's UnityEngine.Input and KeyCode: no device; player/ holds keys and mouse buttons for
// a number of frames and sets the mouse position. A hold given now covers frames frameCount+1 .. frameCount+N;
// "down" is its first frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		// first and last frame of each hold
		static readonly Dictionary<KeyCode, (int from, int to)> keys = new Dictionary<KeyCode, (int, int)>();
		static readonly Dictionary<int, (int from, int to)> buttons = new Dictionary<int, (int, int)>();

		public static Vector3 mousePosition { get; private set; }
		public static Vector2 mouseScrollDelta => new Vector2(0f, 0f);
		public static bool GetKeyDown(KeyCode key) => keys.TryGetValue(key, out var h) && h.from == Time.frameCount;
		public static bool GetMouseButtonDown(int button) => buttons.TryGetValue(button, out var h) && h.from == Time.frameCount;

		// player/: hold a key or mouse button for the next N frames; move the mouse.
		public static void Hold(KeyCode key, int frames) { if (frames > 0) keys[key] = (Time.frameCount + 1, Time.frameCount + frames); }
		public static void HoldMouseButton(int button, int frames) { if (frames > 0) buttons[button] = (Time.frameCount + 1, Time.frameCount + frames); }
		public static void SetMouse(float x, float y) { mousePosition = new Vector3(x, y, 0f); }

		internal static void Reset() { keys.Clear(); buttons.Clear(); mousePosition = new Vector3(0f, 0f, 0f); }
	}
}
