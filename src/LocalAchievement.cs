/*
 * Holds an achievement ID and its progress, on a scale where 100 or more counts as complete, with
 * value equality over both fields.
 */
using System;
using UnityEngine;

//local announcment because Unity doesn't implement public constructor for Achievement
public class LocalAchievement
{
	public string id;
	public float progress;

	public LocalAchievement(string id, float progress)
	{
		this.id = id;
		this.progress = progress;
	}

	public bool completed
	{
		get
		{
			return progress >= 100;
		}
	}

	#region Object overrides

	public override bool Equals(object obj)
	{    
		LocalAchievement achievement = obj as LocalAchievement;

		if (achievement == null)
		{
			return false;
		}

		// Progress is compared exactly as a float, so any difference counts as a change for
		// Achievements.UpdateAchievement.
		return id == achievement.id && progress == achievement.progress;
	}

	public bool Equals(LocalAchievement achievement)
	{
		// The cast to object makes the null test a plain reference check.
		return (object)achievement != null && id == achievement.id && progress == achievement.progress;
	}

	public override int GetHashCode()
	{
		// Combines the same two fields Equals compares, so equal achievements hash alike.
		return id.GetHashCode() ^ progress.GetHashCode();
	}

	#endregion
}
