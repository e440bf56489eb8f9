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
		static bool sMouseUp;

		// Host: the key reads as pressed (GetKeyDown and GetKey) during the next frame only.
		public static void PressKey(KeyCode key)
		{
			sPending.Add(key);
		}

		// Host: puts the mouse (the finger) at a screen position and holds or releases the left button.
		// GetMouseButtonDown(0)/Up(0) are true in the first frame that sees the change.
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

		public static bool GetKey(KeyCode key)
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

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && sMouseUp;
		}

		internal static void BeginFrame()
		{
			sDown.Clear();
			sDown.UnionWith(sPending);
			sPending.Clear();
			sMouseDown = sHeld && !sWasHeld;
			sMouseUp = !sHeld && sWasHeld;
			sWasHeld = sHeld;
		}

		internal static void Reset()
		{
			sPending.Clear();
			sDown.Clear();
			sHeld = sWasHeld = sMouseDown = sMouseUp = false;
			mousePosition = Vector3.zero;
		}
	}
}
