// Stand-in for the Unity engine's host side: what the host feeds in (keys, touches, tilt, mouse, GUI clicks and typing, contacts, preferences, assets) and reads back (draws, social reports).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		public static void KeyDown(KeyCode k) { Input.Press(k); }
		public static void KeyUp(KeyCode k) { Input.Release(k); }
		public static void SetJoysticks(string[] names) { Input.joysticks = names == null ? new string[0] : (string[])names.Clone(); }
		/// <summary>Stays until changed.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.touchList = touches == null ? new Touch[0] : (Touch[])touches.Clone();
			// The first finger also acts as the mouse, as the engine simulates it from touches.
			if (Input.touchList.Length == 0) return;
			Touch t = Input.touchList[0];
			Vector2 gui = new Vector2(t.position.x, Screen.height - t.position.y);
			if (t.phase == TouchPhase.Began) Event.Queue(EventType.MouseDown, gui);
			else if (t.phase == TouchPhase.Moved) Event.Queue(EventType.MouseDrag, gui);
			else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) Event.Queue(EventType.MouseUp, gui);
		}
		public static void SetGravity(Vector3 g) { Input.gyro.gravity = g; }
		public static void SetOrientation(DeviceOrientation o) { Input.deviceOrientation = o; }

		/// <summary>Queued for the next frame's OnGUI: MouseDown, MouseDrag or MouseUp at a GUI position (top-left origin).</summary>
		public static void Mouse(EventType type, Vector2 guiPosition) { Event.Queue(type, guiPosition); }
		/// <summary>The next GUILayout.Button with this label returns true once (this frame only).</summary>
		public static void ClickGui(string label) { GUILayout.Click(label); }
		/// <summary>The Nth GUILayout.TextField (0-based, in call order) returns text once (this frame only).</summary>
		public static void TypeGui(int index, string text) { GUILayout.Type(index, text); }
		/// <summary>The last OnGUI repaint's draw calls, one line each.</summary>
		public static List<string> Drawn = new List<string>();

		/// <summary>OnTriggerEnter to both objects, each getting the other's Collider.</summary>
		public static void Enter(GameObject a, GameObject b) { SendContact(a, b, "OnTriggerEnter"); }
		public static void Exit(GameObject a, GameObject b) { SendContact(a, b, "OnTriggerExit"); }
		/// <summary>OnCollisionEnter to both objects, each getting a Collision about the other.</summary>
		public static void Collide(GameObject a, GameObject b) { SendContact(a, b, "OnCollisionEnter"); }

		static void SendContact(GameObject a, GameObject b, string message)
		{
			if (Physics.Ignored(a, b))
				return;
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			if (ca == null || cb == null)
			{
				Debug.LogWarning("Host." + message + ": both objects need a Collider (" + a.name + ", " + b.name + ")");
				return;
			}
			bool collision = message == "OnCollisionEnter";
			a.SendMessage(message, collision ? (object)new Collision(cb) : cb, SendMessageOptions.DontRequireReceiver);
			b.SendMessage(message, collision ? (object)new Collision(ca) : ca, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Where PlayerPrefs.Save writes and Reset / LoadPlayerPrefs read.</summary>
		public static string PlayerPrefsFile;
		/// <summary>Replaces the preferences in memory with the file's (none when it is missing).</summary>
		public static void LoadPlayerPrefs() { PlayerPrefs.Load(); }

		public static SortedDictionary<string, string> PlayerPrefsDump()
		{
			SortedDictionary<string, string> dump = new SortedDictionary<string, string>();
			foreach (KeyValuePair<string, object> p in PlayerPrefs.values)
				dump[p.Key] = PlayerPrefs.Text(p.Value);
			return dump;
		}

		/// <summary>"achievement ID PERCENT" / "score BOARD VALUE", in order.</summary>
		public static List<string> SocialReports = new List<string>();

		public static void RegisterResource(string path, Object asset) { Resources.registered[path] = asset; }
		public static void RegisterAsset(string name, Object asset) { AssetBundle.registered[name] = asset; }

		/// <summary>Called by Reset: input, GUI, contacts, social and assets forgotten; preferences reloaded from PlayerPrefsFile.</summary>
		internal static void ResetA2()
		{
			Input.Reset();
			Event.Reset();
			GUILayout.EndFrame();
			GUIUtility.hotControl = 0;
			Drawn.Clear();
			PlayerPrefs.Load();
			Social.Reset();
			SocialReports.Clear();
			Resources.registered.Clear();
			AssetBundle.registered.Clear();
			Physics.Reset();
		}
	}
}
