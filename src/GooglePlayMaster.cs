using UnityEngine;

/// <summary>
/// Google Play achievements, reported through the engine's Social service.
/// </summary>
public static class GooglePlayMaster
{
	/// <summary>
	/// Reports the achievement as fully completed (100 percent).
	/// </summary>
	public static void UnlockAchievement(string id)
	{
		Social.ReportProgress(id, 100.0, success =>
		{
			if (success)
			{
				Debug.Log(string.Format("Google Play achievement unlocked: {0}", id));
			}
			else
			{
				Debug.Log(string.Format("Google Play achievement unlock failed: {0}", id));
			}
		});
	}
}
