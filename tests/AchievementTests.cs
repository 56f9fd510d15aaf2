/*
 * These tests drive the whole game through Harness: boot it, advance simulated time with Seconds,
 * and send key presses. They then check achievement state, both right after an unlock and after a
 * second Boot with keepData: true, which the tests use as a restart that keeps saved data. Timing
 * matters. Each Seconds wait gives the previous screen change time to finish before the next
 * press, so shortening a wait can leave a press landing on the wrong screen.
 */
using UnityEngine;
using Xunit;

public class AchievementTests
{
    /// <summary>
    /// Shorthand for the achievement sheet; every record passed to the unlock and query calls below
    /// comes from it.
    /// </summary>
    static UnitySheetsDataTypes.SheetAchievement Sheet { get { return UnitySheetsData.Achievement; } }

    /// <summary>
    /// Presses the key, keeps it down for the given time, releases it, then runs half a second more
    /// so the release is settled before the next input.
    /// </summary>
    static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Harness.Seconds(seconds);
        Input.SetKey(key, false);
        Harness.Seconds(0.5f);
    }

    [Fact]
    public void PlayUnlocksAchievementsThatSurviveARestart()
    {
        Harness.Boot();
        Harness.Seconds(6f);
        Harness.Press(KeyCode.Return);   // mode select
        Harness.Seconds(1f);
        Harness.Press(KeyCode.Return);   // story: level select
        Harness.Seconds(2f);
        Harness.Press(KeyCode.Return);   // first level: its email
        Harness.Seconds(8f);
        Harness.Press(KeyCode.Return);
        Harness.Seconds(8f);
        // Guards the rest of the test: the robot moves below only mean anything once the gameplay
        // screen is really up.
        Assert.IsType<UI_Screen_Gameplay>(Harness.Screen);

        Harness.Press(KeyCode.Escape);   // pause: the red robot's decal
        Harness.Seconds(1f);
        // The skinbot assertion after the restart depends on this held D between the two Escape
        // presses.
        Hold(KeyCode.D, 0.3f);
        Harness.Press(KeyCode.Escape);
        Harness.Seconds(1f);
        // Each robot gets 0.8 s of movement; the 4 s afterwards covers the win and the switch to
        // the lab report.
        Hold(KeyCode.W, 0.8f);           // both robots onto their goals
        Hold(KeyCode.UpArrow, 0.8f);
        Harness.Seconds(4f);
        Assert.IsType<UI_Screen_LabReport>(Harness.Screen);

        // Everything asserted from here on is read after the restart, so it can only pass if the
        // unlocks were stored.
        Harness.Boot(keepData: true);

        Assert.True(CALVAVEX_ScoresAndAchievements.IsAchievementUnlocked(Sheet.story_1));
        Assert.True(CALVAVEX_ScoresAndAchievements.IsAchievementUnlocked(Sheet.skinbot));
        // Checks the stored form directly: an unlock is kept in the user data as an int of 1 under
        // a key built from the achievement id.
        Assert.Equal(1, UserDataManager.PrimaryUser.GetInt("achievementUnlocked-story_1"));
        // Negative control: a story achievement for a level not played must still be locked.
        Assert.False(CALVAVEX_ScoresAndAchievements.IsAchievementUnlocked(Sheet.story_10));
    }

    [Fact]
    public void TheCreditsAchievementIsKeptAfterARestart()
    {
        Harness.Boot();
        Harness.Seconds(6f);
        // Opens the credits screen directly with the "good" argument, then waits 11 s so the
        // credits run before Escape leaves them.
        AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_EndCredits), "good");   // as the story's end opens them
        Harness.Seconds(11f);
        Harness.Press(KeyCode.Escape);
        Assert.IsType<UI_Screen_ModeSelect>(Harness.Screen);

        Harness.Boot(keepData: true);
        Assert.True(CALVAVEX_ScoresAndAchievements.IsAchievementUnlocked(Sheet.viewcredits));
    }

    [Fact]
    public void DeathCountsUnlockAtTheirThresholds()
    {
        Harness.Boot();
        for (int i = 1; i <= 50; i++)
        {
            // addToDeathCount runs at the end of each pass, so pass i sees i - 1 deaths. deaths_10
            // therefore first shows as unlocked at i = 11, after ten deaths.
            Assert.Equal(i >= 11, Sheet.deaths_10.isUnlocked);
            Assert.False(Sheet.deathlevel_50.isUnlocked);
            GE_Engine.instance.addToDeathCount(INTERACTION_COLOR.red, UserDataManager.primaryUserId);
        }
        // Only the fiftieth call unlocks deathlevel_50; deaths_100 must still be locked at 50
        // deaths.
        Assert.True(Sheet.deathlevel_50.isUnlocked);
        Assert.False(Sheet.deaths_100.isUnlocked);

        // Unlocking an already unlocked achievement again leaves it unlocked and does not throw.
        CALVAVEX_ScoresAndAchievements.UnlockAchievement(Sheet.deaths_10);
        Assert.True(Sheet.deaths_10.isUnlocked);
    }

    [Fact]
    public void ShowingAchievementsOrLeaderboardsOfflineAnswersFalse()
    {
        Harness.Boot();

        // While offline, ShowAchievements answers false, and the two leaderboard calls only have
        // to return without throwing.
        Assert.False(CALVAVEX_ScoresAndAchievements.ShowAchievements());
        CALVAVEX_ScoresAndAchievements.ShowAllLeaderboards();
        CALVAVEX_ScoresAndAchievements.ShowLeaderboard("any", LeaderboardScope.Global);
        Assert.False(CALVAVEX_ScoresAndAchievements.IsConnected());

        // the retried connection registers the sheet again, so unlocks still count, at any log level
        CALVAVEXWrappersCore.LogLevel = TSMGLogLevel.Log;
        CALVAVEX_ScoresAndAchievements.UnlockAchievement(Sheet.viewcredits);
        // Restores the log level right after the one unlock, so only that call runs at the verbose
        // level.
        CALVAVEXWrappersCore.LogLevel = TSMGLogLevel.ErrorsAndInitialisation;
        Assert.True(CALVAVEX_ScoresAndAchievements.IsAchievementUnlocked(Sheet.viewcredits));
        // The unlock calls above must not hold up the normal start: 5.5 s after boot the landing
        // screen is still reached.
        Harness.Seconds(5.5f);
        Assert.IsType<UI_Screen_Landing>(Harness.Screen);
    }
}
