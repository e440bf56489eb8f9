// Stand-in for UnityEngine.Input (Unity engine): keys and the mouse/finger, fed by the host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> sPending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
		static bool sHeld;
		static bool sWasHeld;
		static bool sMouseDown;

		// Host: the key reads as pressed (GetKeyDown) during the next frame only.
		public static void PressKey(KeyCode key)
		{
			sPending.Add(key);
		}

		// Host: puts the mouse (the finger) at a screen position and holds or releases the left button.
		// GetMouseButtonDown(0) is true in the first frame that sees the press.
		public static void SetMouse(Vector3 position, bool held)
		{
			mousePosition = position;
			sHeld = held;
		}

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return sDown.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && sHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && sMouseDown;
		}

		internal static void BeginFrame()
		{
			sDown.Clear();
			sDown.UnionWith(sPending);
			sPending.Clear();
			sMouseDown = sHeld && !sWasHeld;
			sWasHeld = sHeld;
		}

		internal static void Reset()
		{
			sPending.Clear();
			sDown.Clear();
			sHeld = sWasHeld = sMouseDown = false;
			mousePosition = Vector3.zero;
		}
	}
}
