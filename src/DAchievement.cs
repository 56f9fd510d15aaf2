/*
 * One achievement definition. Its unlocked state is not a field: it is read from and written to
 * the primary user's saved ints under "achievementUnlocked-" plus the id.
 */
using UnityEngine;

public class DAchievement {
	public string id;
	public int PSTrophyPackIndex;
	public bool isHidden;

	public DAchievement() {

	}

	public DAchievement(string id, int PSTrophyPackIndex, bool isHidden) {
		this.id = id;
		this.PSTrophyPackIndex = PSTrophyPackIndex;
		this.isHidden = isHidden;
	}

	public bool isUnlocked {
		get {
			return UserDataManager.PrimaryUser.GetInt("achievementUnlocked-" + id, 0) > 0;
		}

	}

	public bool Unlock() {
		UserDataManager.PrimaryUser.SetInt("achievementUnlocked-" + id, 1);
		return isUnlocked;
	}
}
