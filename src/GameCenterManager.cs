/*
 * Signs the local player in through Unity's Social API and forwards every Achievements update to
 * it as achievement progress. Updates arriving while the player is not signed in are dropped, not
 * queued.
 */
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
	#region Unity

	private void Start()
	{
		// Subscribed in Start and removed in OnDestroy.
		Achievements.achievementUpdated += AchievementUpdateHandler;

		Authenticate();
	}

	private void OnDestroy()
	{
		Achievements.achievementUpdated -= AchievementUpdateHandler;
	}

	#endregion

	#region Authentication

	/// <summary>
	/// Authenticate with GameCenter if user isn't already authenticated
	/// </summary>
	public void Authenticate()
	{
		// Skips the call when a user is already signed in.
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(AuthenticationHandler);
		}
	}

	/// <summary>
	/// The Authentication callback.
	/// </summary>
	/// <param name="succes">If set to <c>true</c> succes.</param>
	private void AuthenticationHandler(bool succes)
	{
		if (succes)
		{
			Debug.Log(string.Format("Logged in as user:{0}", Social.localUser.userName));
		}
		else
		{
			Debug.Log("Failed to login to GameCenter");
		}
	}

	#endregion

	private void AchievementUpdateHandler(LocalAchievement achievement)
	{
		ReportAchievement(achievement);
	}

	#region Achievements

	/// <summary>
	/// Reports a LocalAchievement to GameCenter
	/// </summary>
	/// <param name="achievement">LocalAchievement</param>
	public void ReportAchievement(LocalAchievement achievement)
	{
		// Without a signed-in user the update is silently ignored.
		if (Social.localUser.authenticated)
		{
			var gcAchievement = Social.CreateAchievement();
			gcAchievement.id = achievement.id;
			// Progress is passed as percentCompleted directly, so it is on a 0 to 100 scale,
			// matching LocalAchievement treating 100 as complete.
			gcAchievement.percentCompleted = achievement.progress;
			gcAchievement.ReportProgress(ReportAchievementHandler);
		}
	}

	private void ReportAchievementHandler(bool succes)
	{
		if (succes)
		{
			Debug.Log("Achievement reported succesfully.");
		}
		else
		{
			Debug.Log("Achievement reporting failed. Retry later.");
		}
	}

	#endregion
}
