using UnityEngine;

namespace iO
{
	/// <summary>
	/// iO's achievements and leaderboards, over the engine's Social service.
	/// </summary>
	public static class Social
	{
		public static void Initialize()
		{
			Debug.Log("iO Social initialized");
		}

		/// <summary>
		/// Does nothing when the local player is already signed in.
		/// </summary>
		public static void AuthenticateLocalPlayer()
		{
			if (!UnityEngine.Social.localUser.authenticated)
			{
				UnityEngine.Social.localUser.Authenticate(OnAuthenticated);
			}
		}

		public static bool IsLocalPlayerAuthenticated()
		{
			return UnityEngine.Social.localUser.authenticated;
		}

		/// <summary>
		/// progress is passed on unchanged as the achievement's percentage.
		/// </summary>
		public static void SubmitAchievementProgress(string id, float progress)
		{
			UnityEngine.Social.ReportProgress(id, progress, success =>
			{
				Debug.Log(string.Format("iO achievement {0} ({1}) reported: {2}", id, progress, success ? "ok" : "failed"));
			});
		}

		public static void SubmitLeaderboardScore(long score, string board)
		{
			UnityEngine.Social.ReportScore(score, board, success =>
			{
				Debug.Log(string.Format("iO score {0} on {1} reported: {2}", score, board, success ? "ok" : "failed"));
			});
		}

		static void OnAuthenticated(bool success)
		{
			if (success)
			{
				Debug.Log("iO Social: local player authenticated");
			}
			else
			{
				Debug.Log("iO Social: local player authentication failed");
			}
		}
	}
}
