/*
 * Static front end for platform achievements and leaderboards. Init creates one shared component
 * of the CALVAVEX_ScoresAndAchievements_Steam subclass, resets the achievement list and
 * leaderboard dictionary to empty, then wires callbacks and starts the connection. Each public
 * call checks the connection and forwards to a virtual L_ method; the subclass overrides these,
 * and the base versions only log. Connection and logout results come back through the C_ methods,
 * which run the stored one-shot callbacks and then clear them. Achievement lookups go through the
 * static list, and leaderboard lookups go through the dictionary keyed by leaderboard string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CALVAVEX_ScoresAndAchievements : MonoBehaviour
{
    /// <summary>
    /// The single shared component, created on the first Init and reused by every later Init.
    /// </summary>
    protected static CALVAVEX_ScoresAndAchievements Instance;
    /// <summary>
    /// Matched with IndexOf, and DAchievement does not override Equals, so callers must pass the
    /// same object instance that the list holds.
    /// </summary>
    protected static List<DAchievement> achievements;
    /// <summary>
    /// Local cache of each leaderboard's best score, keyed by the string used in ShowLeaderboard,
    /// SubmitScore and GetScore.
    /// </summary>
    protected static Dictionary<string, LeaderboardData> leaderboards;

    /// <summary>
    /// Each Init overwrites this callback, so a callback still pending from an earlier Init is
    /// dropped without ever running.
    /// </summary>
    private Action<bool> onConnectionResult;
    /// <summary>
    /// Set only when a logout is actually sent, and cleared by C_LoggedOut after it runs.
    /// </summary>
    private Action onLogoutResults;


    /// <summary>
    /// Becomes true as soon as Init hands off to the subclass, before any connection result
    /// arrives, so it does not mean the player is connected.
    /// </summary>
    public static bool IsInitialised { get; private set; }


    #region Public Calls

    /// <summary>
    /// Init passes false as forceConnect, while Login passes true; the subclass's L_Initialise
    /// decides what that flag changes.
    /// </summary>
    public static void Init(Action<bool> connectionResults = null)
    { Init(false, connectionResults); }
    public static void Login(Action<bool> connectionResults = null)
    { Init(true, connectionResults); }
    static void Init(bool forceConnect, Action<bool> connectionResults = null)
    {
        if (Instance == null)
            Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_ScoresAndAchievements_Steam>();
        Instance.onConnectionResult = connectionResults;
        // Every Init replaces both collections with new empty ones, including the Init calls made
        // by the reconnect paths, so entries added before it are discarded.
        achievements = new List<DAchievement>();
        leaderboards = new Dictionary<string, LeaderboardData>();

        if (Instance == null)
        {
            if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Exception)
                Debug.Log("CALVAVEX Achievements: Instantiation failed");
            IsInitialised = false;
            if (connectionResults != null) connectionResults(false);
            return;
        }

        // Callbacks are wired before L_Initialise starts connecting, and IsInitialised is set
        // right after that call returns.
        Instance.L_SetUpCallbacks();
        Instance.L_Initialise(forceConnect);
        IsInitialised = true;
    }

    /// <summary>
    /// Forwards to the subclass; the base L_IsConnected always returns false.
    /// </summary>
    public static bool IsConnected()
    { return Instance.L_IsConnected(); }
    public static void Logout(Action logoutCallback = null)
    {
        // When the player is already disconnected, the callback runs immediately and
        // synchronously; otherwise it waits for C_LoggedOut.
        if (!IsConnected())
        {
            if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
                Debug.Log("CALVAVEX Achievements: Logout Error - Already logged out");

            if (logoutCallback != null) logoutCallback();

            return;
        }

        Instance.onLogoutResults = logoutCallback;

        Instance.L_Logout();
    }

    public static bool ShowAchievements()
    {
        // When disconnected, this starts a forced login and returns false. If that login succeeds,
        // C_ReconnectForAchievements calls this method again, and the achievements are shown then.
        if (!IsConnected())
        {
            Init(true, Instance.C_ReconnectForAchievements);
            return false;
        }

        Instance.L_ShowAchievements();
        return true;
    }

    public static void UnlockAchievement(DAchievement achievement)
    {
        // Offline the unlock is only kept locally; the platform call below needs the connection.
        if (!IsConnected() && CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
            Debug.Log("CALVAVEX Achievements: Unlock Achievement - No Connection");
        // A value of -1 means this exact object is not in the list, either because it was never
        // added or because Init has since cleared the list.
        int index = achievements.IndexOf(achievement);
        if (index != -1)
        {
			// Both lines log through LogError with no LogLevel check, so they print at every log
			// level.
			UnityEngine.Debug.LogError("CALVAVEX UnlockAchievement: TryUnlockAchievement "+achievement.id+achievements[index].isUnlocked);
			UnityEngine.Debug.LogError("CALVAVEX Achievements: Unlock Achievement " + achievements[index].id);
            // Local unlock is recorded and saved before the platform call, so it persists even if
            // the platform call fails or there is no connection.
            achievements[index].Unlock();
            UserDataManager.SaveUserData(UserDataManager.primaryUserId);
            if (IsConnected())
                Instance.L_UnlockAchievement(achievements[index]);
        }
        else if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Warning)
            Debug.Log("CALVAVEX Achievements: Unlock Achievement Warning - No achievement defined: " + achievement);
    }

    public static void RevealAchievement(DAchievement achievement)
    {
        // Unlike UnlockAchievement, revealing does nothing at all while offline; nothing is kept
        // locally.
        if (!IsConnected())
        {
            if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
                Debug.Log("CALVAVEX Achievements: Reveal Achievement - No Connection");
            return;
        }

        int index = achievements.IndexOf(achievement);
        if (index != -1)
            Instance.L_RevealAchievement(achievements[index]);
        else if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Warning)
            Debug.Log("CALVAVEX Achievements: Reveal Achievement Warning - No achievement defined: " + achievement);
    }

    public static bool IsAchievementUnlocked(DAchievement achievement)
    {
        // An unknown achievement returns false, which callers cannot tell apart from one that is
        // still locked.
        int index = achievements.IndexOf(achievement);
        if (index != -1)
            return achievements[index].isUnlocked;
        else if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Warning)
            Debug.Log("CALVAVEX Achievements: Is Achievement Unlocked Warning - No achievement defined: " + achievement);

        return false;
    }

    public static bool IsAchievementHidden(DAchievement achievement)
    {
        int index = achievements.IndexOf(achievement);
        if (index != -1)
            return !achievements[index].isUnlocked && achievements[index].isHidden;
        else if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Warning)
            Debug.Log("CALVAVEX Achievements: Is Achievement Hidden Warning - No achievement defined: " + achievement);

        return false;
    }

    public static void ShowAllLeaderboards()
    {
        if (!IsConnected())
        {
            if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
                Debug.Log("CALVAVEX Leaderboards: Show All Leaderboards - No Connection");
            // On a successful reconnect, C_ReconnectForLeaderboards calls ShowAllLeaderboards
            // again.
            Init(true, Instance.C_ReconnectForLeaderboards);
            return;
        }

        Instance.L_ShowAllLeaderboards();
    }

    public static void ShowLeaderboard(string leaderboard, LeaderboardScope scope)
    {
        if (!IsConnected())
        {
            if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
                Debug.Log("CALVAVEX Leaderboards: Show Leaderboard - No Connection");
            // The reconnect callback shows all leaderboards, not the one that was requested here.
            Init(true, Instance.C_ReconnectForLeaderboards);
            return;
        }

        // Only leaderboards already present in the dictionary can be shown; any other name just
        // logs a warning.
        if (leaderboards.ContainsKey(leaderboard))
            Instance.L_ShowLeaderboard(leaderboard, scope);
        else if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Warning)
            Debug.Log("CALVAVEX Achievements: Show Leaderboard Warning - No Leaderboard defined: " + leaderboard);
    }

    public static void SubmitScore(string leaderboard, int newScore)
    {
        // Offline scores are not sent and are not stored in the local cache either.
        if (!IsConnected())
        {
            if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
                Debug.Log("CALVAVEX Leaderboards: Submit Score - No Connection");
            return;
        }

        if (leaderboards.ContainsKey(leaderboard))
        {
            // Every score is sent to the platform, but the cache changes only on an improvement.
            // For example, with positiveIsBetter true, a cached 100 and a new 80, the 80 is
            // submitted and the cache stays at 100.
            Instance.L_SubmitScore(leaderboard, newScore);
            if (leaderboards[leaderboard].positiveIsBetter ? leaderboards[leaderboard].score < newScore : leaderboards[leaderboard].score > newScore)
                leaderboards[leaderboard].SetScore(newScore);
        }
        else if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Warning)
            Debug.Log("CALVAVEX Achievements: Submit Score Warning - No Leaderboard defined: " + leaderboard);
    }

    public static int GetScore(string leaderboard)
    {
        // Returns -1 when disconnected as well as when the leaderboard is unknown. A known board
        // with no submitted score returns its starting value, int.MinValue or int.MaxValue.
        if (IsConnected() && leaderboards.ContainsKey(leaderboard))
            return leaderboards[leaderboard].score;

        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Warning)
            Debug.Log("CALVAVEX Leaderboard: Get Score - No leaderboard defined: " + leaderboard);
        return -1;
    }

    #endregion


    #region C - Callbacks

    /// <summary>
    /// Called by the subclass. The callback is cleared right after it runs, so each stored callback
    /// fires at most once.
    /// </summary>
    protected void C_ConnectionSuccessful()
    {
        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
            Debug.Log("CALVAVEX Achievements: Connection Successful");
        if (onConnectionResult != null) onConnectionResult(true);
        onConnectionResult = null;
    }

    protected void C_ConnectionFailed(string error)
    {
        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Exception)
            Debug.Log("CALVAVEX Achievements: Connection Failed - " + error);
        if (onConnectionResult != null) onConnectionResult(false);
        onConnectionResult = null;
    }

    protected void C_LoggedOut()
    {
        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
            Debug.Log("CALVAVEX Achievements: Logged out");
        if (onLogoutResults != null) onLogoutResults();
        onLogoutResults = null;
    }

    /// <summary>
    /// Re-enters the public call only when the connection succeeded; on failure nothing happens.
    /// </summary>
    void C_ReconnectForAchievements(bool success)
    { if (success) ShowAchievements(); }

    void C_ReconnectForLeaderboards(bool success)
    { if (success) ShowAllLeaderboards(); }

    #endregion


    #region L - Local Calls

    /// <summary>
    /// Base implementations for use when no platform subclass overrides them: most only log, and
    /// L_IsConnected reports that the player is not connected.
    /// </summary>
    protected virtual void L_Initialise(bool forceLogin)
    {
        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log) { }
    }

    protected virtual void L_SetUpCallbacks()
    { }

    protected virtual bool L_IsConnected()
    {
        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log) { }
        return false;
    }

    protected virtual void L_Logout()
    {
        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
            Debug.Log("CALVAVEX Achievements: Logout - No Plugin");
    }

    protected virtual void L_ShowAchievements()
    {
        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
            Debug.Log("CALVAVEX Achievements: Show Achievements - No Plugin");
    }

    protected virtual void L_UnlockAchievement(DAchievement achievement)
    {
        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
            Debug.Log("CALVAVEX Achievements: Unlock Achievement - No Plugin");
    }

    protected virtual void L_RevealAchievement(DAchievement achievement)
    {
        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
            Debug.Log("CALVAVEX Achievements: Reveal Achievement - No Plugin");
    }

    protected virtual void L_ShowAllLeaderboards()
    {
        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
            Debug.Log("CALVAVEX Leaderboards: Show All Leaderboards - No Plugin");
    }

    protected virtual void L_ShowLeaderboard(string leaderboard, LeaderboardScope scope)
    {
        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
            Debug.Log("CALVAVEX Leaderboards: Show Leaderboard - No Plugin");
    }

    protected virtual void L_SubmitScore(string leaderboard, int newScore)
    {
        if (CALVAVEXWrappersCore.LogLevel >= TSMGLogLevel.Log)
            Debug.Log("CALVAVEX Leaderboards: Submit Score - No Plugin");
    }

    #endregion
}

/// <summary>
/// Cached best score for one leaderboard, where the direction flag says whether higher or lower
/// scores are better.
/// </summary>
public class LeaderboardData
{
    public string ID { get; private set; }
    public int score { get; private set; }
    public bool positiveIsBetter { get; private set; }

    public LeaderboardData(string ID, bool positiveIsBetter)
    {
        this.ID = ID;
        this.positiveIsBetter = positiveIsBetter;

        // The score starts at the worst possible value for its direction, so the first real score
        // always counts as better. For example, with positiveIsBetter false it starts at
        // int.MaxValue, and a submitted 30 replaces it.
        score = positiveIsBetter ? int.MinValue : int.MaxValue;
    }

    /// <summary>
    /// The update is unconditional here; SubmitScore does the comparison before calling it.
    /// </summary>
    public void SetScore(int newScore)
    { score = newScore; }
}
