// Stand-in for the Unity engine's scripting API: keys, joysticks, touches, device tilt, screen and system info, all set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The keys the game reads.</summary>
	public enum KeyCode
	{
		Return, Escape, A, D, R, S, W,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum DeviceOrientation { Unknown, Portrait, LandscapeLeft, LandscapeRight, FaceUp }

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
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static string[] joysticks = new string[0];
		internal static Touch[] touchList = new Touch[0];

		public static DeviceOrientation deviceOrientation { get; internal set; }
		public static Gyroscope gyro { get; private set; } = new Gyroscope();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		internal static void Press(KeyCode key)
		{
			if (held.Add(key))
				down.Add(key);
		}

		internal static void Release(KeyCode key) { held.Remove(key); }

		/// <summary>End of frame: key edges and the one-shot GUI clicks and typing last one frame.</summary>
		internal static void EndFrame()
		{
			down.Clear();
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
			joysticks = new string[0];
			touchList = new Touch[0];
			deviceOrientation = DeviceOrientation.Unknown;
			gyro = new Gyroscope();
			Screen.width = 1024;
			Screen.height = 768;
			Screen.dpi = 160;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
		public static float dpi { get; internal set; } = 160;
		/// <summary>Nothing here has a cursor to lock, so nothing is kept.</summary>
		public static bool lockCursor { set { } }
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope { get { return true; } }
	}
}
