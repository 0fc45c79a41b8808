// Stand-in for the Unity engine's scripting API: the immediate-mode GUI (events, controls, layout); nothing is rendered, draws are recorded in Host.Drawn.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Layout, Used }

	public enum FocusType { Passive }

	public enum ScaleMode { StretchToFill, ScaleToFit }

	public class Event
	{
		static readonly List<Event> queue = new List<Event>();

		public EventType type;
		/// <summary>In GUI coordinates: pixels from the top-left corner.</summary>
		public Vector2 mousePosition;

		internal Event(EventType type, Vector2 mousePosition)
		{
			this.type = type;
			this.mousePosition = mousePosition;
		}

		public static Event current { get; internal set; }

		public void Use() { type = EventType.Used; }

		internal static void Queue(EventType type, Vector2 position) { queue.Add(new Event(type, position)); }

		/// <summary>This frame's OnGUI passes: Layout, the queued mouse events, Repaint. Empties the queue.</summary>
		internal static List<Event> FramePasses()
		{
			List<Event> passes = new List<Event>();
			passes.Add(new Event(EventType.Layout, Vector2.zero));
			passes.AddRange(queue);
			queue.Clear();
			passes.Add(new Event(EventType.Repaint, Vector2.zero));
			return passes;
		}

		internal static void Reset()
		{
			queue.Clear();
			current = null;
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		internal static void BeginFrame() { Host.Drawn.Clear(); }

		internal static void BeginPass(Event e)
		{
			GUIUtility.nextId = 1;
			GUILayout.textFieldIndex = 0;
		}

		internal static bool Repainting { get { return Event.current != null && Event.current.type == EventType.Repaint; } }

		internal static void Draw(string line)
		{
			if (Repainting)
				Host.Drawn.Add(line.Replace("\r", "").Replace("\n", "\\n"));
		}

		internal static string Num(Rect r)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##}", r.x, r.y, r.width, r.height);
		}

		internal static string Name(Texture t) { return t == null ? "none" : t.name; }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill)
		{
			Draw("texture " + Name(image) + " " + Num(position));
		}

		public static void Box(Rect position, string text) { Draw("box " + Num(position) + " " + text); }

		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
			string what = content == null ? "" : (content.image != null ? Name(content.image) : content.text);
			Draw("box " + Num(position) + " " + what);
		}

		/// <summary>Calls the window's function at once; returns the rect unchanged.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Draw("window " + text);
			func(id);
			return clientRect;
		}

		public static void DragWindow() { }
	}

	/// <summary>A layout hint; accepted and ignored, since nothing is laid out.</summary>
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public static class GUILayout
	{
		static readonly List<string> clicks = new List<string>();
		static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
		internal static int textFieldIndex;

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }

		/// <summary>True once, on a non-layout pass, after the host clicked this label.</summary>
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUI.Draw("button " + text);
			Event e = Event.current;
			if (e == null || e.type == EventType.Layout || !clicks.Remove(text))
				return false;
			return true;
		}

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("label " + text); }

		/// <summary>Returns once what the host typed into this field (by call order), else the value given.</summary>
		public static string TextField(string text, params GUILayoutOption[] options)
		{
			int index = textFieldIndex++;
			string value;
			if (typed.TryGetValue(index, out value))
			{
				typed.Remove(index);
				text = value;
			}
			GUI.Draw("textfield " + text);
			return text;
		}

		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }

		internal static void Click(string label) { clicks.Add(label); }
		internal static void Type(int index, string text) { typed[index] = text; }

		internal static void EndFrame()
		{
			clicks.Clear();
			typed.Clear();
		}
	}

	public static class GUIUtility
	{
		internal static int nextId = 1;

		public static int hotControl { get; set; }

		/// <summary>Numbered in call order, from 1 on each pass.</summary>
		public static int GetControlID(FocusType focus) { return nextId++; }
	}

	[System.Serializable]
	public class GUIContent
	{
		public string text = "";
		public Texture image;

		public GUIContent() { }
		public GUIContent(Texture image) { this.image = image; }
	}

	[System.Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
	}

	[System.Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
	}
}
