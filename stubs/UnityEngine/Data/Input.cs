// Stand-in for the Unity engine: Input with no touches, keys or motion; a test may press a key for one frame
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, L = 108, S = 115, W = 119, UpArrow = 273, RightArrow = 275, LeftArrow = 276 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Vector3 rotationRate { get { return Vector3.zero; } }
		public Vector3 userAcceleration { get { return Vector3.zero; } }
	}

	public static class Input
	{
		static readonly Dictionary<KeyCode, int> s_pressed = new Dictionary<KeyCode, int>();

		static Touch[] s_touches = new Touch[0];
		public static Touch[] touches { get { return s_touches; } }
		// The touches the screen reports from now on (none by default), as a test's finger would make them.
		public static void SimulateTouches(params Touch[] current) { s_touches = current; }
		public static Gyroscope gyro { get; } = new Gyroscope();
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }

		// The key reads as pressed down during the first frame that asks for it after this call, and no longer.
		public static void SimulateKeyDown(KeyCode key) { s_pressed[key] = -1; }
		public static bool GetKeyDown(KeyCode key)
		{
			if (!s_pressed.TryGetValue(key, out int frame)) return false;
			if (frame == -1) s_pressed[key] = frame = Time.frameCount;
			if (frame == Time.frameCount) return true;
			s_pressed.Remove(key);
			return false;
		}
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
	}
}
