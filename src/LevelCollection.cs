/*
 * Groups LevelInfo entries with the content packs that supply them. Its lock, hidden and progress
 * state are all derived from those parts rather than stored here. The packs list is not
 * serialized, so it must be filled at runtime. The indexer stamps each level it returns with this
 * collection as its owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelCollection : MonoBehaviour {
	public enum Identifier { Unknown, Demo, LevelPack1, LevelPack2, LevelPack3, LevelPack4, LevelPack5, LevelPack6, ImpossiballPack }
	public Identifier identifier = Identifier.Unknown;
	public string title;
	public string[] prerequisites;
	public Vector2 position;

	public Texture[] startSplash;
	public Texture endSplash;

	public ContentPack linkBuy;



	/// <summary>
	/// Unlocked as soon as any single pack is unlocked. With an empty packs list the loop never
	/// runs, so this returns true.
	/// </summary>
	public bool IsLocked {
		get {
			foreach (ContentPack pack in packs) {
				if (!pack.IsLocked) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Follows the same rule as IsLocked: hidden only when all packs are hidden, and true when
	/// packs is empty.
	/// </summary>
	public bool IsHidden {
		get {
			foreach (ContentPack pack in packs) {
				if (!pack.IsHidden) {
					return false;
				}
			}
			return true;
		}
	}
	[NonSerialized]
	public List<ContentPack> packs = new List<ContentPack>();

	[SerializeField]
	public List<LevelInfo> levels = new List<LevelInfo>();
	public LevelInfo this[int index] {
		get {
			LevelInfo l = levels[index];
			l.levelCollection = this;
			return l;
		}
	}
	public int Length {
		get {
			return levels.Count;
		}
	}

	public int IndexOf(LevelInfo level) {
		return levels.IndexOf(level);
	}

	public void Add(LevelInfo item) {
		levels.Add(item);
	}

	public int Progress {
		get {
			int numCompleted = 0;
			for (int i = 0; i < levels.Count; i++) {
				if (levels[i].Completed) {
					numCompleted++;
				}
			}
			return numCompleted;
		}
	}

	public int LevelsPlayed {
		get {
			int played = 0;
			for (int i = 0; i < levels.Count; i++) {
				if (levels[i].Played) {
					played++;
				}
			}
			return played;
		}
	}

	public bool Completed {
		get {
			// An empty level list counts as completed, since 0 equals 0.
			return Progress == levels.Count;
		}
	}
}
