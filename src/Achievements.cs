/*
 * Stores achievement progress in PlayerPrefs under "achievement-" plus the achievement ID, and
 * raises the static achievementUpdated event when a write actually changes the stored value. Only
 * progress is persisted; completion is derived from it by LocalAchievement.
 */
using System;
using UnityEngine;

public class Achievements
{
	private const string progressFormat = "achievement-{0}";
	private const string debugAchievementFormat = "Achievement updated with id:{0} progress:{1} completed:{2}";

	//Eventplumbing
	public delegate void AchievementUpdateHandler(LocalAchievement achievement);
	/// <summary>
	/// Static, so subscribers must remove their handler when destroyed or stay referenced.
	/// </summary>
	public static event AchievementUpdateHandler achievementUpdated;

	public static void UpdateAchievement(LocalAchievement achievement)
	{
		// An ID never written loads with progress 0.
		LocalAchievement oldAchievement = LoadAchievement(achievement.id);

		// Skips the write, event and log when id and progress match what is stored.
		if (!achievement.Equals(oldAchievement))
		{
			WriteAchievement(achievement);

			if (achievementUpdated != null)
			{
				achievementUpdated(achievement);
			}

			Debug.Log(string.Format(debugAchievementFormat, achievement.id, achievement.progress, achievement.completed));
		}
	}

	//restores achievement without triggering event
	public static void RestoreAchievement(LocalAchievement achievement)
	{
		WriteAchievement(achievement);
	}

	private static void WriteAchievement(LocalAchievement achievement)
	{
		// Only the progress float is stored; completed is not saved but derived from progress on
		// load.
		PlayerPrefs.SetFloat(string.Format(progressFormat, achievement.id), achievement.progress);
	}

	public static LocalAchievement LoadAchievement(string id)
	{
		//load achievement infromation
		float progress = PlayerPrefs.GetFloat(string.Format(progressFormat, id), 0);
    
		//return instance of achievement
		return new LocalAchievement(id, progress);
	}

	public static void SaveAchievements()
	{
		// PlayerPrefs.Save writes pending preference changes to disk; nothing here calls it
		// automatically.
		PlayerPrefs.Save();
	}
}
