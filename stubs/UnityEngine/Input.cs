// Stand-in for UnityEngine.Input (Unity engine): reads what the host (the Player or a test) feeds for
// the current frame: keys, mouse buttons and position, axes, touches. Presses and releases last one
// frame; Engine.Step clears them at the end of the frame.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static List<Touch> touches = new List<Touch>();
		static Vector3 _mousePosition;

		// ---- what the game reads ----
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool anyKeyDown { get { return down.Count > 0 || mouseDown[0]; } }

		/// <summary>The host moves the mouse; the "Mouse X"/"Mouse Y" axes get the move for this frame.</summary>
		public static Vector3 mousePosition {
			get { return _mousePosition; }
			set {
				axes["Mouse X"] = GetAxis("Mouse X") + (value.x - _mousePosition.x) * 0.1f;
				axes["Mouse Y"] = GetAxis("Mouse Y") + (value.y - _mousePosition.y) * 0.1f;
				_mousePosition = value;
			}
		}

		// ---- what the host feeds ----
		public static void SetKey(KeyCode key, bool pressed) {
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		public static void SetMouseButton(int button, bool pressed) {
			if (pressed && !mouseHeld[button]) mouseDown[button] = true;
			if (!pressed && mouseHeld[button]) mouseUp[button] = true;
			mouseHeld[button] = pressed;
		}
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void AddTouch(Touch touch) { touches.Add(touch); }

		internal static void EndFrame() {
			down.Clear(); up.Clear(); axes.Clear(); touches.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
		}
		internal static void ResetState() {
			held.Clear();
			for (int i = 0; i < 3; i++) mouseHeld[i] = false;
			_mousePosition = Vector3.zero;
		}
	}
}
