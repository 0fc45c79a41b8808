/*
 * Turns LevelManager's level start and completion callbacks, and calls from other code, into
 * achievement reports sent both to iO.Social and to GooglePlayMaster. Start subscribes to the
 * callbacks and fills two tables that map each level collection identifier to its achievement ID.
 * Each callback recounts from the full level data rather than tracking increments: levels played
 * on start, then completed collections and medal totals on completion. Nothing here records what
 * has already been reported, so every threshold already reached is submitted again on each check.
 * One instance is kept as a singleton, set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before Start, which subscribes to its callbacks; OnDestroy also
	/// dereferences it.
	/// </summary>
	public LevelManager levelManager;

	/// <summary>
	/// Maps a collection identifier to its iO.Social achievement ID; filled in Start with eight
	/// entries, including ImpossiballPack.
	/// </summary>
	private Dictionary<LevelCollection.Identifier, string> levelPackLeaderboardId;
	/// <summary>
	/// Same mapping for Google Play IDs, but with no ImpossiballPack entry; CheckLevelCollection
	/// relies on skipping that identifier.
	/// </summary>
	private Dictionary<LevelCollection.Identifier, string> levelPackGooglePlayLeaderboardId;

	//singleton
	private static AchievementManager instance = null;
	/// <summary>
	/// Returns null, after logging an error, until an AchievementManager has run Awake.
	/// </summary>
	public static AchievementManager GetInstance()
	{
		if (instance == null)
		{
			Debug.LogError("Could not get AchievementManager instance because it does not exists! Are you sure there is an AchievementManager in the scene?");
		}
		return instance;
	}

	/// <summary>
	/// The first manager to wake keeps the slot; a later one logs an error and is not stored,
	/// though its own Start still subscribes it to the level callbacks.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Debug.LogError("It looks like there are two AchievementManagers in this scene. This should not happen!");
		}
	}

	void Start()
	{
		// Both handlers are removed again in OnDestroy; the ID tables are built right after this,
		// in the same call.
		levelManager.onLevelStartCallback += this.OnLevelStarted;
		levelManager.onLevelCompletedCallback += this.OnLevelCompleted;

		// init level pack - leaderboard ID dictionary
		levelPackLeaderboardId = new Dictionary<LevelCollection.Identifier, string>();
		levelPackGooglePlayLeaderboardId = new Dictionary<LevelCollection.Identifier, string>();

		levelPackLeaderboardId[LevelCollection.Identifier.Demo] = "iO.achCompleteTrial";
		levelPackLeaderboardId[LevelCollection.Identifier.LevelPack1] = "iO.achLevelSet1";
		levelPackLeaderboardId[LevelCollection.Identifier.LevelPack2] = "iO.achLevelSet2";
		levelPackLeaderboardId[LevelCollection.Identifier.LevelPack3] = "iO.achLevelSet3";
		levelPackLeaderboardId[LevelCollection.Identifier.LevelPack4] = "iO.achLevelSet4";
		levelPackLeaderboardId[LevelCollection.Identifier.LevelPack5] = "iO.achLevelSet5";
		levelPackLeaderboardId[LevelCollection.Identifier.LevelPack6] = "iO.achLevelSet6";
		levelPackLeaderboardId[LevelCollection.Identifier.ImpossiballPack] = "iO.achImpossiballSet";

		// No line for ImpossiballPack here, so looking it up in this table would throw
		// KeyNotFoundException.
		levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.Demo] = "GOOGLE_PLAY_ACH_COMPLETE_TRIAL";
		levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.LevelPack1] = "GOOGLE_PLAY_ACH_LEVEL_SET_1";
		levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.LevelPack2] = "GOOGLE_PLAY_ACH_LEVEL_SET_2";
		levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.LevelPack3] = "GOOGLE_PLAY_ACH_LEVEL_SET_3";
		levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.LevelPack4] = "GOOGLE_PLAY_ACH_LEVEL_SET_4";
		levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.LevelPack5] = "GOOGLE_PLAY_ACH_LEVEL_SET_5";
		levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.LevelPack6] = "GOOGLE_PLAY_ACH_LEVEL_SET_6";
	}

	/// <summary>
	/// Clears the singleton, when it is this manager, so GetInstance reports the manager missing after
	/// destroy.
	/// </summary>
	void OnDestroy()
	{
		if (instance == this)
			instance = null;

		// Unsubscribing stops LevelManager from calling into this destroyed component.
		levelManager.onLevelStartCallback -= this.OnLevelStarted;
		levelManager.onLevelCompletedCallback -= this.OnLevelCompleted;
	}

	/// <summary>
	/// The started level itself is ignored; the played count is rebuilt from every collection.
	/// </summary>
	void OnLevelStarted(LevelInfo justStartedLevel)
	{
		CheckForLevelsPlayed();
	}

	/// <summary>
	/// Runs the pack check first, then the medal check; both rescan all levels, not just the
	/// completed one.
	/// </summary>
	void OnLevelCompleted(LevelInfo justCompletedLevel)
	{
		CheckForLevelPackCompletion();
		CheckMedalsUnlocked();
	}

	void CheckForLevelPackCompletion()
	{
		// Walks collections through the content packs, whereas the played and medal counts use
		// LevelManager's indexed collection list.
		foreach (ContentPack contentPack in levelManager.content)
		{
			foreach (LevelCollection levelCollection in contentPack.levelcollections)
			{
				CheckLevelCollection(levelCollection);
			}
		}
	}

	void CheckLevelCollection(LevelCollection levelCollection)
	{
		// Only finished collections report, and each one reports again on every later level
		// completion.
		if (levelCollection.Completed)
		{
			// Collections with identifier Unknown have no achievement ID and only log an error.
			if (levelCollection.identifier != LevelCollection.Identifier.Unknown)
			{
				// Progress 1f is sent as the value for a finished achievement; an identifier other
				// than the eight keyed in Start would make this indexer throw.
				iO.Social.SubmitAchievementProgress(levelPackLeaderboardId[levelCollection.identifier], 1f);
				// Skipped because the Google Play table has no ImpossiballPack key.
				if (levelCollection.identifier != LevelCollection.Identifier.ImpossiballPack)
				{
					GooglePlayMaster.UnlockAchievement(levelPackGooglePlayLeaderboardId[levelCollection.identifier]);
				}
			}
			else
			{
				Debug.LogError("[Error] No leaderboard available for the current level set!");
			}
		}
	}

	void CheckForLevelsPlayed()
	{
		// Despite its name, this holds the total of levels played, not unlocked.
		int levelsUnlocked = GetTotalNumberOfLevelsPlayed();
		Debug.Log("Levels played: " + levelsUnlocked);

		// Each threshold is checked on its own, so a total of 60 reports 50, 25 and 10, while 150,
		// 125, 100 and 75 do nothing.
		HandleLevelsPlayedAchievement(levelsUnlocked, 150);
		HandleLevelsPlayedAchievement(levelsUnlocked, 125);
		HandleLevelsPlayedAchievement(levelsUnlocked, 100);
		HandleLevelsPlayedAchievement(levelsUnlocked, 75);
		HandleLevelsPlayedAchievement(levelsUnlocked, 50);
		HandleLevelsPlayedAchievement(levelsUnlocked, 25);
		HandleLevelsPlayedAchievement(levelsUnlocked, 10);
	}

	int GetTotalNumberOfLevelsPlayed()
	{
		// loop through all levelCollections and count the levels played
		int totalNumberOfLevelsPlayed = 0;

		// The collection count is read again on each pass, and LevelsPlayed of every collection is
		// added to the total.
		for (int levelCollectionIndex = 0; levelCollectionIndex < levelManager.GetLevelCollectionCount(); levelCollectionIndex++)
		{
			LevelCollection levelCollection = levelManager.GetLevelCollection(levelCollectionIndex);
			totalNumberOfLevelsPlayed += levelCollection.LevelsPlayed;
		}
		// The extra log line appears only when running in the Unity editor.
		if (Application.isEditor)
		{
			Debug.Log(string.Format("Number of levels played: {0}", totalNumberOfLevelsPlayed));
		}
		return totalNumberOfLevelsPlayed;
	}

	void HandleLevelsPlayedAchievement(int levelsUnlocked, int numberOfLevelsForUnlock)
	{
		// Uses >=, so every threshold already passed is resubmitted on each level start.
		if (levelsUnlocked >= numberOfLevelsForUnlock)
		{
			// iO social
			iO.Social.SubmitAchievementProgress(string.Format("iO.achPlay{0}Levels", numberOfLevelsForUnlock), 1f);

			// google play
			switch (numberOfLevelsForUnlock)
			{
			case 10:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_PLAY_10_LEVELS");
				break;
			case 25:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_PLAY_25_LEVELS");
				break;
			case 50:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_PLAY_50_LEVELS");
				break;
			case 75:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_PLAY_75_LEVELS");
				break;
			case 100:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_PLAY_100_LEVELS");
				break;
			case 125:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_PLAY_125_LEVELS");
				break;
			case 150:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_PLAY_150_LEVELS");
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Counts gold, silver and bronze awards over all levels, then derives cumulative totals for
	/// the tiered medal achievements.
	/// </summary>
	void CheckMedalsUnlocked()
	{
		// loop through all levelCollections and levels and count medals earned
		int goldMedals = 0;
		int silverMedals = 0;
		int bronzeMedals = 0;

		for (int levelCollectionIndex = 0; levelCollectionIndex < levelManager.GetLevelCollectionCount(); levelCollectionIndex++)
		{
			LevelCollection levelCollection = levelManager.GetLevelCollection(levelCollectionIndex);
				// Each call scans the whole collection's level list again, once per medal type.
				goldMedals += GetNumberOfMedals(LevelInfo.AwardType.Gold, levelCollection);
				silverMedals += GetNumberOfMedals(LevelInfo.AwardType.Silver, levelCollection);
				bronzeMedals += GetNumberOfMedals(LevelInfo.AwardType.Bronze, levelCollection);
		}

		// The cumulative totals count a medal toward every lower tier: with 5 gold, 3 silver and 2
		// bronze, the total and bronze-or-better are 10, silver-or-better is 8.
		int totalNumberOfMedals = bronzeMedals + silverMedals + goldMedals;
		int totalNumberOfBronzeMedals = bronzeMedals + silverMedals + goldMedals;
		int totalNumberOfSilverMedals = silverMedals + goldMedals;
		Debug.Log(string.Format("Total medals: {0} - Bronze: {1}({2}) - Silver: {3}({4}) - Gold: {5}", totalNumberOfMedals, bronzeMedals, totalNumberOfBronzeMedals, silverMedals, totalNumberOfSilverMedals, goldMedals));

		// Thresholds are independent; a total of 60 reports 50 and 25 only.
		CheckTotalMedalsAchievement(totalNumberOfMedals, 125);
		CheckTotalMedalsAchievement(totalNumberOfMedals, 100);
		CheckTotalMedalsAchievement(totalNumberOfMedals, 75);
		CheckTotalMedalsAchievement(totalNumberOfMedals, 50);
		CheckTotalMedalsAchievement(totalNumberOfMedals, 25);

		// Gold achievements use the raw gold count, since no tier sits above gold.
		if (goldMedals >= 150)
		{
			iO.Social.SubmitAchievementProgress("iO.ach150GoldMedals", 1f);
			GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_150_GOLD_MEDALS");
		}
		// The silver goals count silver or gold medals.
		if (totalNumberOfSilverMedals >= 150)
		{
			iO.Social.SubmitAchievementProgress("iO.ach150SilverMedals", 1f);
			GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_150_SILVER_MEDALS");
		}
		// The bronze goals count any medal, the same figure as the total.
		if (totalNumberOfBronzeMedals >= 150)
		{
			iO.Social.SubmitAchievementProgress("iO.ach150BronzeMedals", 1f);
			GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_150_BRONZE_MEDALS");
		}
		if (goldMedals >= 10)
		{
			iO.Social.SubmitAchievementProgress("iO.ach10Gold", 1f);
			GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_10_GOLD_MEDALS");
		}
		if (totalNumberOfSilverMedals >= 10)
		{
			iO.Social.SubmitAchievementProgress("iO.ach10Silver", 1f);
			GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_10_SILVER_MEDALS");
		}
		if (totalNumberOfBronzeMedals >= 10)
		{
			iO.Social.SubmitAchievementProgress("iO.ach10BronzeMedals", 1f);
			GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_10_BRONZE_MEDALS");
			Debug.Log("BRONZE 10");
		}
		// One gold medal anywhere is enough for this achievement.
		if (goldMedals >= 1)
		{
			iO.Social.SubmitAchievementProgress("iO.achGetGold", 1f);
			GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_GET_GOLD");
		}
	}

	/// <summary>
	/// Counts the levels whose Award equals awardType exactly, so each level adds to at most one
	/// medal type.
	/// </summary>
	int GetNumberOfMedals(LevelInfo.AwardType awardType, LevelCollection levelCollection)
	{
		int medalCount = 0;
		foreach (LevelInfo level in levelCollection.levels)
		{
			if (level.Award == awardType)
			{
				medalCount++;
			}
		}
		return medalCount;
	}

	void CheckTotalMedalsAchievement(int totalMedals, int targetMedals)
	{
		// Same shape as HandleLevelsPlayedAchievement; e.g. 50 gives the iO ID "iO.ach50Medals".
		if (totalMedals >= targetMedals)
		{
			// iO Social
			iO.Social.SubmitAchievementProgress(string.Format("iO.ach{0}Medals", targetMedals), 1f);

			// google play unlock achievement
			switch (targetMedals)
			{
			case 25:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_25_MEDALS");
				break;
			case 50:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_50_MEDALS");
				break;
			case 75:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_75_MEDALS");
				break;
			case 100:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_100_MEDALS");
				break;
			case 125:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_125_MEDALS");
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Expects the running grow count; targets are checked with exact equality in CheckExpands.
	/// </summary>
	public void OnPlayerGrow(int newGrowCount)
	{
		CheckExpands(newGrowCount, 10000);
		CheckExpands(newGrowCount, 1000);
		CheckExpands(newGrowCount, 100);
	}

	public void OnPlayerShrink(int newShrinkCount)
	{
		CheckShrinks(newShrinkCount, 10000);
		CheckShrinks(newShrinkCount, 1000);
		CheckShrinks(newShrinkCount, 100);
	}

	void CheckExpands(int expands, int targetExpands)
	{
		// Equality, not >=, so each target reports once, when the count is exactly 100, 1000 or
		// 10000; a count that jumps past a target never reports it.
		if (expands == targetExpands)
		{
			// iO social
			iO.Social.SubmitAchievementProgress(string.Format("iO.achExpand{0}Times", targetExpands), 1f);

			// google play
			switch (targetExpands)
			{
			case 100:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_EXPAND_100_TIMES");
				break;
			case 1000:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_EXPAND_1000_TIMES");
				break;
			case 10000:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_EXPAND_10000_TIMES");
				break;
			default:
				break;
			}
		}
	}

	void CheckShrinks(int shrinks, int targetShrinks)
	{
		// Exact match, as in CheckExpands, so each shrink target reports only on the call where
		// the count equals it.
		if (shrinks == targetShrinks)
		{
			// iO social
			iO.Social.SubmitAchievementProgress(string.Format("iO.achShrink{0}Times", targetShrinks), 1f);

			// google play
			switch (targetShrinks)
			{
			case 100:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_SHRINK_100_TIMES");
				break;
			case 1000:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_SHRINK_1000_TIMES");
				break;
			case 10000:
				GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_SHRINK_10000_TIMES");
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// The caller's ID goes to iO.Social unchanged, while Google Play always gets the one shared
	/// buy-a-pack achievement, whichever pack was bought.
	/// </summary>
	public void OnLevelPackBought(string achievementId)
	{
		// iO social
		iO.Social.SubmitAchievementProgress(achievementId, 1f);

		// google play
		GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACH_BUY_LEVEL_PACK");
	}
}
