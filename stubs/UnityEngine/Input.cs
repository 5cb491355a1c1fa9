// Stand-in for the Unity engine (UnityEngine): Input (keys, mouse, acceleration) set by whoever plays the host; the engine is not rebuilt.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public static class Input
	{
		// Held states as the host set them, and the changes since the last frame began.
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<int> buttons = new HashSet<int>();
		static readonly HashSet<KeyCode> keysWentDown = new HashSet<KeyCode>(), keysWentUp = new HashSet<KeyCode>();
		static readonly HashSet<int> buttonsWentDown = new HashSet<int>(), buttonsWentUp = new HashSet<int>();
		// The changes that count as Down/Up during the current frame.
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;

		// Host: press (down = true) or release a key; GetKeyDown/GetKeyUp see it during the next frame.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down ? keys.Add(key) : keys.Remove(key)) (down ? keysWentDown : keysWentUp).Add(key);
		}

		// Host: press or release mouse button 0, 1 or 2.
		public static void SetMouseButton(int button, bool down)
		{
			if (down ? buttons.Add(button) : buttons.Remove(button)) (down ? buttonsWentDown : buttonsWentUp).Add(button);
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }

		// Called by the frame loop at the start of each frame.
		internal static void NextFrame()
		{
			Move(keysWentDown, keysDown); Move(keysWentUp, keysUp);
			Move(buttonsWentDown, buttonsDown); Move(buttonsWentUp, buttonsUp);
		}

		static void Move<T>(HashSet<T> from, HashSet<T> to)
		{
			to.Clear();
			to.UnionWith(from);
			from.Clear();
		}

		internal static void Clear()
		{
			keys.Clear(); buttons.Clear();
			keysWentDown.Clear(); keysWentUp.Clear(); buttonsWentDown.Clear(); buttonsWentUp.Clear();
			keysDown.Clear(); keysUp.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
			multiTouchEnabled = true;
		}
	}
}
