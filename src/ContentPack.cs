/*
 * Holds a content pack's store data and saves its locked and hidden flags per pack name. The
 * locked flag goes through SecurePlayerPrefs and the hidden flag through plain PlayerPrefs.
 * Unlocking a pack also hides the pack set in hideOnUnlock and reports achievementId to
 * AchievementManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContentPack : MonoBehaviour {
	private const string lockedKey = "content-{0}-locked";
	private const string hiddenKey = "content-{0}-hidden";

	[SerializeField]
	private bool defaultLocked = false;

	public string title = string.Empty;
	public string description = string.Empty;
	public bool IsLocked {
		get {
			// When no key is stored, the default comes from defaultLocked; only a stored 1 reads
			// as locked.
			return SecurePlayerPrefs.GetInt(string.Format(ContentPack.lockedKey, name), defaultLocked ? 1 : 0) == 1;
		}
		set {
			SecurePlayerPrefs.SetInt(string.Format(ContentPack.lockedKey, name), value ? 1 : 0);//Set Key//Setting the 'value' as an int
		
			// These side effects run on every assignment of false, not only when the value changes
			// from locked to unlocked.
			if (!value && hideOnUnlock != null) {
				hideOnUnlock.IsHidden = true;
			}

			if (!value && achievementId != string.Empty) {
				AchievementManager.GetInstance().OnLevelPackBought(achievementId);
			}

		}
	}


	/// <summary>
	/// Removing the key makes IsLocked fall back to defaultLocked.
	/// </summary>
	public void ResetLockStateToDefault() {
		SecurePlayerPrefs.DeleteKey(string.Format(ContentPack.lockedKey, name));
	}

	public Texture storeSplash;
	public ContentPack hideOnUnlock;
	public List<LevelCollection> levelcollections;

	public string achievementId = string.Empty;

	public bool IsHidden {
		get {
			return PlayerPrefs.GetInt(string.Format (ContentPack.hiddenKey, name), 0) == 1;
		}
		set {
			PlayerPrefs.SetInt(string.Format (ContentPack.hiddenKey, name), value ? 1 : 0);
		}
	}

	[ContextMenu("Hide")]
	public void Hide() {
		IsHidden = true;
	}

	[ContextMenu("Unhide")]
	public void UnHide() {
		IsHidden = false;
	}
}
