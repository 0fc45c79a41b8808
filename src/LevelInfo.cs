/*
 * Describes one level and saves per-player results in PlayerPrefs under keys built from the
 * level's name. Levels that share a name therefore share their saved state. Completed and Played
 * are stored as 0 or 1, BestTime as a float that defaults to 0, and Award as its enum name string.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LevelInfo {
	public enum AwardType { None = 0, Gold = 1, Silver = 2, Bronze = 3 }

	const string key = "level-{0}-completed";
	
	public bool Completed {
		get {
			return PlayerPrefs.GetInt(string.Format (key, name), 0) == 1; //Get Key
		}
		set {
			PlayerPrefs.SetInt(string.Format(key, name), value ? 1 : 0); //Set Key
		}
	}

	const string playedKey = "level-{0}-player";

	public bool Played {
		get {
			return PlayerPrefs.GetInt(string.Format (playedKey, name), 0) == 1; //Get Key
		}
		set {
			PlayerPrefs.SetInt(string.Format(playedKey, name), value ? 1 : 0); //Set Key
		}
	}

	const string awardKey = "level-{0}-award";

	const string bestTimeKey = " level-{0}-besttime";

	public float BestTime {
		get {
			return PlayerPrefs.GetFloat (string.Format (bestTimeKey, name), 0); //Get Key
		}
		set {
			PlayerPrefs.SetFloat(string.Format(bestTimeKey, name), value); //Set Key
		}
	}

	public AwardType Award {
		get {
			string awardString = PlayerPrefs.GetString (string.Format (awardKey, name), AwardType.None.ToString()); //Get Key

			// A missing key parses the default "None". A stored string that is not an AwardType
			// name makes Enum.Parse throw.
			AwardType award = (AwardType)Enum.Parse(typeof(AwardType), awardString);

			return award;
		}
		set {
			PlayerPrefs.SetString(string.Format(awardKey, name), value.ToString()); //Set Key
		}
	}

	public string number;
	public string name;
	public GameObject prefab;
	public bool hasLeaderboards;
	/// <summary>
	/// Not serialized; it is set when the level is read through LevelCollection's indexer.
	/// </summary>
	[NonSerialized]
	public LevelCollection levelCollection;
	public float timeLimitGold = 3;
	public float timeLimitSilver = 6;
	public float timeLimitBronze = 9;
}
