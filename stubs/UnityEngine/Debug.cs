// Stand-in for the Unity engine's scripting API: Debug logging, one line per message on standard output.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("Log", message); }
		public static void Log(object message, Object context) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }

		internal static void Write(string level, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			System.Console.WriteLine("[" + level + "] " + text.Replace("\r", "").Replace("\n", "\\n"));
		}

		// A script's exception is logged and the frame goes on.
		internal static void LogException(System.Exception e)
		{
			if (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string frame = "";
			if (e.StackTrace != null)
			{
				// the first frame outside the runtime library, else the very first
				string[] lines = e.StackTrace.Split('\n');
				string first = lines[0].Trim();
				foreach (string l in lines)
					if (!l.Trim().StartsWith("at System.")) { first = l.Trim(); break; }
				if (first.StartsWith("at ")) first = first.Substring(3);
				int file = first.IndexOf(" in ");
				frame = " at " + (file > 0 ? first.Substring(0, file) : first);
			}
			Write("Exception", e.GetType().Name + ": " + e.Message + frame);
		}
	}
}
