// Stand-in for the Unity engine's scripting API: the social platform (sign-in, achievements, scores) as a local service that keeps its reports.
using System;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { set; }
		double percentCompleted { set; }
		void ReportProgress(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public string userName { get; set; }

			/// <summary>
			/// Sign-in here always succeeds at once under a fixed name with no prompt, whereas
			/// Unity's platform services such as Game Center answer later and can report failure
			/// through the callback.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				userName = "LocalPlayer";
				if (callback != null)
					callback(true);
			}
		}

		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public void ReportProgress(Action<bool> callback) { Social.ReportProgress(id, percentCompleted, callback); }
		}

		static LocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		public static IAchievement CreateAchievement() { return new Achievement(); }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Report(string.Format(CultureInfo.InvariantCulture, "achievement {0} {1}", achievementID, progress), callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Report(string.Format(CultureInfo.InvariantCulture, "score {0} {1}", board, score), callback);
		}

		/// <summary>Kept in Host.SocialReports and logged while signed in; the callback tells whether it was.</summary>
		static void Report(string line, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
			{
				Host.SocialReports.Add(line);
				Debug.Log("Social: " + line);
			}
			if (callback != null)
				callback(ok);
		}

		internal static void Reset() { user = new LocalUser(); }
	}
}
