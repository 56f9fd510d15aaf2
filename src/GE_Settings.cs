/*
 * Reads and writes per-player settings and progress through UserDataManager as named int, float
 * and string values. Option getters read the primary user and fall back to defaults. Progress
 * writers cover level times, challenge completions, deaths and perfect streaks; they get the
 * players to update from GetPlayingUsers and write each one's values by key. Some writers call
 * others: setLevelTime bumps the story, party or vault completion counter on a first clear. Those
 * counters and addDeathsTotal unlock achievements by threshold. Keys are built by joining a prefix
 * with level names, colors or challenge numbers, so a reader must build the same key as its
 * writer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

public class GE_Settings
{
    /// <summary>
    /// Deaths counted since the last resetSession, kept only in memory; totalDeaths instead comes
    /// from stored user values.
    /// </summary>
    private static int _sessionDeaths = 0;
    
    public static void resetSession()
    {
        _sessionDeaths = 0;
    }
    
    public static int deathsInSession { get { return _sessionDeaths; } }
    /// <summary>
    /// Reads only the primary user's count, while addDeathsTotal writes this key for every playing
    /// user.
    /// </summary>
    public static int totalDeaths { get { return UserDataManager.PrimaryUser.GetInt("totalDeaths", 0); } }

    /// <summary>
    /// Defaults to full volume, 1.0, while the key has never been set.
    /// </summary>
    public static float narrationVol
    {
        get {
            return UserDataManager.PrimaryUser.GetFloat("narrationVol", 1.0f);
        }
        set {
            UserDataManager.PrimaryUser.SetFloat("narrationVol", value);
        }
    }

    /// <summary>
    /// Any nonzero stored value counts as on, and an unset key defaults to on.
    /// </summary>
    public static bool DS4SFX
    {
        get {
            return (UserDataManager.PrimaryUser.GetInt("ds4SFX", 1) == 0) ? false : true;
        }
    }

    /// <summary>
    /// With no primary user, vibration reports on, the same as the stored default of 1.
    /// </summary>
    public static bool controllerVibration
    {
        get {
            if(UserDataManager.PrimaryUser == null) {
                return true;
            }
            return (UserDataManager.PrimaryUser.GetInt("controllerVibration", 1) == 0) ? false : true;
        }
    }

    /// <summary>
    /// Off unless a nonzero value is stored, and also off when there is no primary user.
    /// </summary>
    public static bool subtitlesEnabled
    {
        get
        {
            if (UserDataManager.PrimaryUser == null)
                return false;
            return (UserDataManager.PrimaryUser.GetInt("subtitles", 0) == 0) ? false : true;
        } 
    }
    
    public static bool colorblindMode
    {
        get {
            if (UserDataManager.PrimaryUser == null) {
                return false;
            }
            return (UserDataManager.PrimaryUser.GetInt("colorblindMode", 0) == 0) ? false : true;
        }
    }

    /// <summary>
    /// The stored int is cast straight to ChallengeMode without validation; with no primary user
    /// the result is ChallengeMode.None.
    /// </summary>
    public static ChallengeMode challengeMode
    {
        get
        {
            if (UserDataManager.PrimaryUser == null) {
                return ChallengeMode.None;
            }
            int mode = UserDataManager.PrimaryUser.GetInt("challengeMode", 0);
            return (ChallengeMode)mode;
        }
    }

    /// <summary>
    /// True when the requested mode is the active one, or when All is active and any defined mode
    /// other than None is asked for. Example: active All and asked Slippery gives true; active
    /// Slippery and asked All gives false. A requested value outside ChallengeMode gives false even
    /// if it equals the active value.
    /// </summary>
    public static bool getChallengeEnabled(ChallengeMode challenge)
    {
        var current = challengeMode;

        if (!Enum.IsDefined(typeof(ChallengeMode), challenge))
            return false;

        if ((challenge == current || (current == ChallengeMode.All && challenge != ChallengeMode.None)))
        {
            return true;
        }

        return false;
    }

    //////////////	OPTIONS	//////////////

    public static void setDecalChoice(INTERACTION_COLOR inColor, int val)
    {
        // Appending the enum writes its name into the key, so getDecalChoice must build the key
        // the same way to find it.
        UserDataManager.PrimaryUser.SetInt("decalChoice_"+inColor, val);
    }
    public static int getDecalChoice(INTERACTION_COLOR inColor)
    {
        // -1 means no choice is stored, and it is also the result when there is no primary user.
        if(UserDataManager.PrimaryUser != null)
            return UserDataManager.PrimaryUser.GetInt("decalChoice_"+inColor, -1);
        return -1;
    }

    //////////////	LEVEL TIMES	//////////////

    public static void setLevelTime(DLevel level, int inTime, GAMETYPE gameType)
    {
        var playerUserIds = GetPlayingUsers(gameType);
        foreach(var userId in playerUserIds)
        {
            // A positive time on a level with no stored time counts as a first completion for that
            // user. The playlist picks the counter: twoP goes to story, fourP to party and
            // anything else to vault. This check must run before the time is written below; once a
            // time is stored, replays no longer count. The story and party counters also check
            // GE_Engine.CurrentLevelList themselves.
            if(inTime > 0 && getLevelTime(level.prefabName, userId) == 0)
            {
                if(level.playlist == "twoP")
                {
                    addLevelCompleteStory(userId);
                }
                else if(level.playlist == "fourP")
                {
                    addLevelCompleteParty(userId);
                }
                else
                {
                    addLevelCompleteVault(userId);
                }
            }

            // Only ever set player time if they haven't been set before; if they have, minimum the time set
            if (getLevelTime(level.prefabName, userId) <= 0)
            {
                // The first time is written outright, since a minimum against the default of 0
                // would never keep a positive time.
                UserDataManager.SetInt(userId, "levelTime_" + level.prefabName, inTime, ValueSetMode.Overwrite);
            }   
            else
            {
                UserDataManager.SetInt(userId, "levelTime_" + level.prefabName, inTime, ValueSetMode.Minimum);
            }       		            

            // Keep track of user progress in level lists            
            UserDataManager.SetInt(userId, "playListHighestLevelCompleted_" + level.playlist, level.GetPlaylistIndex(), ValueSetMode.Maximum);        
        }
    }
    
    /// <summary>
    /// 0 means this user has no stored time for the level; setLevelTime and
    /// GetFurthestLevelCompleted treat that as not yet completed.
    /// </summary>
    public static int getLevelTime(string inLevelName, int userId)
    {
        return UserDataManager.GetInt(userId, "levelTime_" + inLevelName, 0);
    }
    
    /// <summary>
    /// Running total of the points that setHasCompletedWithChallenge adds.
    /// </summary>
    public static int getChallengeScore(int userId)
    {
        return UserDataManager.GetInt(userId, "levelChallengeScore", 0);
    }

    /// <summary>
    /// For each playing user, sets the any-challenge flag, then awards points only on the first
    /// completion of this level with this mode. All is worth 3, minus 1 for each of Slippery,
    /// OldTimey and RainingBombs already done on this level. A single mode is worth 1, unless All
    /// is already done on this level. Example: with Slippery already cleared, All adds 3 - 1 = 2;
    /// clearing OldTimey after All adds 0. Repeating a mode adds nothing.
    /// </summary>
    public static void setHasCompletedWithChallenge(DLevel level, GAMETYPE gameType, ChallengeMode challenge)
    {
        // None sets no flags and awards no points.
        if (challenge == ChallengeMode.None)
            return;

        var playerUserIds = GetPlayingUsers(gameType);
        foreach (var userId in playerUserIds)
        {
            UserDataManager.SetInt(userId, "levelChallenge", 1, ValueSetMode.Overwrite);

            bool hasCompleted = getHasCompletedLevelWithChallenge(level.prefabName, userId, challenge);
            if (!hasCompleted)
            {
                UserDataManager.SetInt(userId, "levelChallenge_" + level.prefabName + "_" + (int)challenge, 1, ValueSetMode.Overwrite);

                if (challenge == ChallengeMode.All)
                {
                    int score = 3;

                    // Subtract points for challenge modes already completed
                    if (getHasCompletedLevelWithChallenge(level.prefabName, userId, ChallengeMode.Slippery))
                        score -= 1;
                    if (getHasCompletedLevelWithChallenge(level.prefabName, userId, ChallengeMode.OldTimey))
                        score -= 1;
                    if (getHasCompletedLevelWithChallenge(level.prefabName, userId, ChallengeMode.RainingBombs))
                        score -= 1;

                    UserDataManager.SetInt(userId, "levelChallengeScore", getChallengeScore(userId) + score, ValueSetMode.Overwrite);
                }
                else if (!getHasCompletedLevelWithChallenge(level.prefabName, userId, ChallengeMode.All))
                {
                    UserDataManager.SetInt(userId, "levelChallengeScore", getChallengeScore(userId) + 1, ValueSetMode.Overwrite);
                }
            }
        }
    }

    /// <summary>
    /// Set by setHasCompletedWithChallenge for any mode other than None, on any level.
    /// </summary>
    public static bool getHasCompletedAnyLevelWithChallenge(int userId)
    {
        return UserDataManager.GetInt(userId, "levelChallenge", 0) != 0;
    }

    public static bool getHasCompletedLevelWithChallenge(string inLevelName, int userId, ChallengeMode challenge)
    {
        return UserDataManager.GetInt(userId, "levelChallenge_" + inLevelName + "_" + (int)challenge, 0) != 0;
    }

    // Not inclusive
    public static int GetFurthestLevelCompleted(string playlist, int userId)
    {
        // Returns the index of the first level in the playlist that has no stored time, which
        // equals the number of leading completed levels. Example: times on levels 0 and 1 but none
        // on 2 give 2. If every level has a time, the result is the last index, Count - 1. An
        // empty playlist gives -1.
        var levelsInPlaylist = DLevel.GetLevelPlaylist(playlist);

        for (int i = 0; i < levelsInPlaylist.Count; i++)
        {
            if (getLevelTime(levelsInPlaylist[i].prefabName, userId) == 0)
            {
                return i;
            }
        }

        return levelsInPlaylist.Count - 1;
    }

    //////////////	LEVEL DEATHS	//////////////

    public static void setNumDeaths(string inLevelName, INTERACTION_COLOR inColor, GAMETYPE gameType, int inNumDeaths)
    {		
        // Users come from the engine's current game type. The key is levelTime_ followed by the
        // level and the color, so it differs from setLevelTime's key only by the color suffix.
        // getNumDeaths reads the same key.
        var playerUserIds = GetPlayingUsers(GE_Engine.instance.currentGameType);
        foreach (var userId in playerUserIds)
        {
            UserDataManager.SetInt(userId, "levelTime_" + inLevelName + "_" + inColor, inNumDeaths, ValueSetMode.Overwrite);
        }
    }

    public static int getNumDeaths(string inLevelName, INTERACTION_COLOR inColor, int userId)
    {		
        return UserDataManager.GetInt(userId, "levelTime_"+inLevelName+"_"+inColor, 0);
    }

    /// <summary>
    /// Adds one to totalDeaths for each playing user of the engine's current game type. The passed
    /// gameType picks which extra counter rises: story for twoP, party for fourP, and neither for
    /// any other type. Achievements are then checked against each user's new total.
    /// </summary>
    public static void addDeathsTotal(GAMETYPE gameType, int userId)
    {
        var playerUserIds = GetPlayingUsers(GE_Engine.instance.currentGameType);
        foreach (var targetUserId in playerUserIds)
        {
            int deathsTotal = UserDataManager.GetInt(targetUserId, "totalDeaths", 0);
            deathsTotal++;
            UserDataManager.SetInt(targetUserId, "totalDeaths", deathsTotal, ValueSetMode.Overwrite);

            switch (gameType)
            {
                case GAMETYPE.twoP:
                addDeathsStory(targetUserId);
                break;

                case GAMETYPE.fourP:
                addDeathsParty(targetUserId);
                break;
            }

            // Unlock achievements
            if(deathsTotal >= 999) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.deaths_999); }
            // Thresholds use >=, so an unlock is requested again on every later death, and a total
            // past several thresholds requests each of them.
            if(deathsTotal >= 250) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.deaths_250); } 
            if(deathsTotal >= 100) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.deaths_100); }
            if(deathsTotal >= 10) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.deaths_10); }
        }

        // Incremented once per call, outside the loop, so one call adds a single session death
        // whatever the number of players.
        _sessionDeaths++;
    }	

    /// <summary>
    /// Has no game-type check of its own; addDeathsTotal decides whether this or addDeathsParty
    /// runs.
    /// </summary>
    public static void addDeathsStory(int userId)
    {
        int deaths = UserDataManager.GetInt(userId, "deathsStory", 0);
        deaths++;
        UserDataManager.SetInt(userId, "deathsStory", deaths, ValueSetMode.Overwrite);
    }

    public static void addDeathsParty(int userId)
    {
        int deaths = UserDataManager.GetInt(userId, "deathsParty", 0);
        deaths++;
        UserDataManager.SetInt(userId, "deathsParty", deaths, ValueSetMode.Overwrite);
    }

    public static void addLevelCompleteStory(int userId)
    {
        // The count only rises while the engine's current list is twoP, even when setLevelTime
        // chose this counter from the level's playlist.
        if(GE_Engine.CurrentLevelList != "twoP")
        {
            return;
        }

        int completes = UserDataManager.GetInt(userId, "levelsCompleteStory", 0);
        completes++;
        UserDataManager.SetInt(userId, "levelsCompleteStory", completes, ValueSetMode.Overwrite);
        Debug.Log("ADD LEVEL COMPLETE STORY: " + completes);

        //Unlockm achievements
        if(completes >= 1) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.story_1); }
        // Every threshold is checked on each count; for example, the 10th completion requests both
        // story_1 and story_10.
        if(completes >= 10) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.story_10); }
        if(completes >= 20) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.story_20); }
        if(completes >= 40) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.story_40); }
        if(completes >= 60) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.story_60); }
        if(completes >= 80) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.complete_story); }
    }

    public static void addLevelCompleteParty(int userId)
    {
        // Same pattern as the story counter, but it needs the fourP list and has thresholds 1, 10
        // and 40.
        if(GE_Engine.CurrentLevelList != "fourP")
        {
            return;
        }

        int completes = UserDataManager.GetInt(userId, "levelsCompleteParty", 0);
        completes++;
        UserDataManager.SetInt(userId, "levelsCompleteParty", completes, ValueSetMode.Overwrite);
        Debug.Log("ADD LEVEL COMPLETE PARTY: " + completes);

        //Unlockm achievements
        if(completes >= 1) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.party_1); }
        if(completes >= 10) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.party_10); }
        if(completes >= 40) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.complete_party); }
    }

    public static void addLevelCompleteVault(int userId)
    {
        // Unlike the story and party counters, this has no level-list check and unlocks nothing.
        int completes = UserDataManager.GetInt(userId, "levelsCompleteVault", 0);
        completes++;
        UserDataManager.SetInt(userId, "levelsCompleteVault", completes, ValueSetMode.Overwrite);   
        Debug.Log("ADD LEVEL COMPLETE VAULT: " + completes);
    }

    //////////////	Other Achievements	//////////////

    public static void IncrementPerfectLevels(string levelName)
    {
        var playerUserIds = GetPlayingUsers(GE_Engine.instance.currentGameType);
        foreach (var userId in playerUserIds)
        {
            // perfectStreakLevels holds names that each end with ';', such as A;B;. Adding ';' in
            // front before searching makes every name match whole: looking up B searches ;A;B; for
            // ;B;, and a search for A never matches a level named A_2. A listed level is skipped,
            // unless the streak is 0, in which case it is counted and appended again.
            string perfectStreakLevels = UserDataManager.GetString(userId, "perfectStreakLevels", string.Empty);
            int perfectStreak = UserDataManager.GetInt(userId, "perfectLevelStreak", 0);

            // Make sure level isn't already added (ie player replaying same level)
            if (!(";" + perfectStreakLevels).Contains(";" + levelName + ";") || perfectStreak == 0)
            {
                perfectStreak++;

                UserDataManager.SetString(userId, "perfectStreakLevels", perfectStreakLevels + levelName + ";");
                // The streak counts the levels recorded since the last reset;
                // ResetPerfectLevelStreakForUser clears both the list and the count.
                UserDataManager.SetInt(userId, "perfectLevelStreak", perfectStreak, ValueSetMode.Overwrite);

                // Unlock achievements
                if (perfectStreak >= 9) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.perfect_9); }
                if (perfectStreak >= 6) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.perfect_6); }
                if (perfectStreak >= 3) { CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.perfect_3); }
            }
        }      
    }

    public static void ResetPerfectLevelStreaks()
    {
        // Clears the list and count for every playing user, so the next IncrementPerfectLevels
        // call starts a new streak.
        var playerUserIds = GetPlayingUsers(GE_Engine.instance.currentGameType);
        foreach (var userId in playerUserIds)
        {
            ResetPerfectLevelStreakForUser(userId);
        }
    }

    public static void ResetPerfectLevelStreakForUser(int userId)
    {
        UserDataManager.SetString(userId, "perfectStreakLevels", string.Empty);
        UserDataManager.SetInt(userId, "perfectLevelStreak", 0, ValueSetMode.Overwrite);
    }

    // Returns list of user IDs we want to save data to
    public static List<int> GetPlayingUsers(GAMETYPE gametype)
    {
        var activeUserIds = UserDataManager.GetActiveUserIds();

        List<int> playerUserIds = new List<int>();

        for (int i = 0; i < activeUserIds.Count; i++)
        {
            // A user's position in the active list decides inclusion. twoP takes only the users at
            // indices 0 and 1, and fourP takes all of them. Any other game type gives an empty
            // list, so callers write nothing.
            if((gametype == GAMETYPE.twoP && i <= 1) || 
                (gametype == GAMETYPE.fourP))
            {
                playerUserIds.Add(activeUserIds[i]);
            }
        }

        return playerUserIds;
    }

    // Calculate percent based on levels completed, which is a measure of game progression
    public static float GetGameProgress(int userId)
    {
        // Adds the story and party completion counters and scales by 120; for example, 30
        // completions give 25.0. The result is not clamped to 100.
        var playerData = UserDataManager.GetUser(userId);
        int levelsCompleted = playerData.GetInt("levelsCompleteStory", 0)
             + playerData.GetInt("levelsCompleteParty", 0);

        Debug.Log("LEVELS COMPLETED: " + levelsCompleted + " / 120");
        return levelsCompleted / 120f * 100.0f;
    }
}
