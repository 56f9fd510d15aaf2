/*
 * Extension method that copies the id of each entry in a SheetAchievement sheet, in order, into a
 * new string array.
 */
using UnityEngine;


public static class ExtensionAchievementManager {

	public static string[] GetAchievementIDs(this UnitySheetsDataTypes.SheetAchievement achievements) {
		string[] ids = new string[achievements.Length];
		for (int a = 0; a < achievements.Length; a++) {
			ids[a] = achievements[a].id;
		}
		return ids;
	}
}
