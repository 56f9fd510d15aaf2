/*
 * Looks up a leaderboard's string ID by its Leaderboards value in a static dictionary; the indexer
 * throws KeyNotFoundException for any value that is not present.
 */
using UnityEngine;
using System.Collections.Generic;


public class LeaderboardManager {

	private static Dictionary<Leaderboards, string> leaderboardIDs = new Dictionary<Leaderboards, string>();

	public LeaderboardManager() {}

	public static string[] GetAllLeaderboardIDs() {
		return new string[] {};
	}

	public static string GetLeaderboardID(Leaderboards leaderboardName) {
		return leaderboardIDs[leaderboardName];
	}
}
