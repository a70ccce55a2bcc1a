// Stands in for UnityEngine.Input: touches, mouse buttons and keys as the host feeds them.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Ended }

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// Host: SimulateTouch / SimulateMouse / SimulateKey feed input that the next Engine.Step frame sees (the mouse position stays).
	public static class Input
	{
		static int frame = -1;
		static readonly List<Touch> touches = new List<Touch>();
		static readonly List<int> buttonsDown = new List<int>(), buttonsUp = new List<int>();
		static readonly List<KeyCode> keysDown = new List<KeyCode>();

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return ThisFrame() ? touches.Count : 0; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return ThisFrame() && buttonsDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return ThisFrame() && buttonsUp.Contains(button); }
		public static bool GetKeyDown(KeyCode key) { return ThisFrame() && keysDown.Contains(key); }

		public static void SimulateTouch(TouchPhase phase, Vector2 position)
		{
			Feed();
			touches.Add(new Touch { phase = phase, position = position });
		}

		public static void SimulateMouse(int button, bool down, Vector3 position)
		{
			Feed();
			mousePosition = position;
			(down ? buttonsDown : buttonsUp).Add(button);
		}

		public static void SimulateKey(KeyCode key)
		{
			Feed();
			keysDown.Add(key);
		}

		// Input fed between frames belongs to the frame that follows.
		static bool ThisFrame() { return Time.frameCount == frame; }

		static void Feed()
		{
			if (frame == Time.frameCount + 1) return;
			frame = Time.frameCount + 1;
			touches.Clear();
			buttonsDown.Clear();
			buttonsUp.Clear();
			keysDown.Clear();
		}
	}
}
