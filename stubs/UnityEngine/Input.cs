// Stand-in for the Unity engine's scripting API: keys, joysticks, touches, device tilt, screen and system info, all set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0, Mouse1, Mouse2,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	/// <summary>One finger on the screen; position in pixels from the bottom-left corner.</summary>
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;

		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
		}
	}

	public class Gyroscope
	{
		public Vector3 gravity = new Vector3(0, 0, -1);
		public bool enabled;
		public float updateInterval = 1f / 60;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static string[] joysticks = new string[0];
		internal static Touch[] touchList = new Touch[0];

		public static DeviceOrientation deviceOrientation { get; internal set; }
		public static Gyroscope gyro { get; private set; } = new Gyroscope();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		internal static void Press(KeyCode key)
		{
			if (held.Add(key))
				down.Add(key);
		}

		internal static void Release(KeyCode key)
		{
			if (held.Remove(key))
				up.Add(key);
		}

		/// <summary>End of frame: key edges and the one-shot GUI clicks and typing last one frame.</summary>
		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			GUILayout.EndFrame();
			// A touch lasts one frame past its end; one that began or moved is stationary next frame.
			touchList = System.Array.FindAll(touchList, t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
			for (int i = 0; i < touchList.Length; i++)
				touchList[i] = new Touch(touchList[i].fingerId, touchList[i].position, Vector2.zero, TouchPhase.Stationary);
		}

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			joysticks = new string[0];
			touchList = new Touch[0];
			deviceOrientation = DeviceOrientation.Unknown;
			gyro = new Gyroscope();
			Screen.width = 1024;
			Screen.height = 768;
			Screen.dpi = 160;
			Screen.lockCursor = false;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static float dpi { get; set; } = 160;
		public static bool lockCursor { get; set; }
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope { get { return true; } }
	}
}
