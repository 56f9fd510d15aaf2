using UnityEngine;

/// <summary>
/// Steam wrapper. No platform can be reached here, so initialising registers the Achievement
/// sheet's rows and the known leaderboards (unlocks are then kept locally by the base class, and
/// saved as they are made) and reports that the connection failed; it never counts as connected.
/// </summary>
public class CALVAVEX_ScoresAndAchievements_Steam : CALVAVEX_ScoresAndAchievements
{
	protected override void L_Initialise(bool forceLogin)
	{
		// Init has just reset both lists, so they are filled again on every call.
		foreach (string id in UnitySheetsData.Achievement.GetAchievementIDs())
		{
			achievements.Add(UnitySheetsData.Achievement[id]);
		}

		foreach (string id in LeaderboardManager.GetAllLeaderboardIDs())
		{
			leaderboards.Add(id, new LeaderboardData(id, true));
		}

		if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.ErrorsAndInitialisation)
			Debug.Log("CALVAVEX Achievements: Steam - registered " + achievements.Count + " achievements for local unlocks");

		C_ConnectionFailed("Steam is not available");
	}
}
