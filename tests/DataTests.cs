/*
 * These tests check what the game keeps between runs: settings, level times, free-form user
 * strings, the chosen language, and a damaged save file. They also check the level and sound data
 * read from UnitySheetsData. Most tests set state through the same calls the game's screens use,
 * restart with Harness.Boot(keepData: true), and read the values back. The timed waits and key
 * presses follow the screen flow, so they only work in the order written.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Boots, waits past the startup screen, enters the mode menu with Return, then opens settings
    /// with Tab, waiting after each step.
    /// </summary>
    static void OpenSettings()
    {
        Harness.Boot();
        Harness.Seconds(6f);
        Harness.Press(KeyCode.Return);
        Harness.Seconds(1f);
        Harness.Press(KeyCode.Tab);
        Harness.Seconds(1f);
    }

    static TextMeshPro Text(string text)
    {
        // Returns the first TextMeshPro whose text matches exactly, or null when none does, so
        // callers can assert on its absence too.
        return Object.FindObjectsOfType<TextMeshPro>().FirstOrDefault(t => t.text == text);
    }

    [Fact]
    public void SettingAndLevelTimeSurviveARestart()
    {
        OpenSettings();
        // Four DownArrow presses reach a settings row that RightArrow then toggles; the
        // subtitlesEnabled assertion after the restart depends on exactly this row.
        for (int i = 0; i < 4; i++)
        {
            Harness.Press(KeyCode.DownArrow);
            Harness.Seconds(0.3f);
        }
        Harness.Press(KeyCode.RightArrow);
        Harness.Press(KeyCode.Escape);
        // a room's win stores the time and saves
        GE_Settings.setLevelTime(UnitySheetsData.Level["twoP_01"], 42, GAMETYPE.twoP);
        // The value contains a colon, a semicolon and an equals sign, so the checks show such
        // characters come back unchanged from both stores.
        UserDataManager.SetString(UserDataManager.primaryUserId, "note", "a:b;c=d");
        UserDataManager.SaveUserData(UserDataManager.primaryUserId);
        // The user is saved through both paths, and each is read back on its own after the
        // restart: the manager's data and LoadFromPlayerPrefs.
        UserDataManager.PrimaryUser.SaveToPlayerPrefs();

        Harness.Boot(keepData: true);

        Assert.True(GE_Settings.subtitlesEnabled);
        Assert.Equal(42, GE_Settings.getLevelTime("twoP_01", UserDataManager.primaryUserId));
        Assert.Equal("a:b;c=d", UserDataManager.GetString(UserDataManager.primaryUserId, "note"));
        UserData fromPrefs = UserData.LoadFromPlayerPrefs(UserDataManager.primaryUserId);
        Assert.Equal(UserDataManager.primaryUserId, fromPrefs.userId);
        Assert.Equal("a:b;c=d", fromPrefs.GetString("note"));
    }

    [Fact]
    public void DamagedSaveFileStartsAFreshUser()
    {
        Harness.Boot();
        GE_Settings.setLevelTime(UnitySheetsData.Level["twoP_01"], 42, GAMETYPE.twoP);
        UserDataManager.SaveUserData(UserDataManager.primaryUserId);
        string save = Path.Combine(Harness.DataDir, "Saves", "ds_save.dat");
        // Dropping the first ten characters damages the save file; the next boot must fall back to
        // a fresh user 0 with no level times and still reach the landing screen.
        File.WriteAllText(save, File.ReadAllText(save).Substring(10));

        Harness.Boot(keepData: true);
        Harness.Seconds(5.5f);

        Assert.Equal(0, UserDataManager.PrimaryUser.userId);
        Assert.Equal(0, GE_Settings.getLevelTime("twoP_01", 0));
        Assert.IsType<UI_Screen_Landing>(Harness.Screen);
    }

    [Fact]
    public void LevelTimeKeepsTheBestAndProgressTheFurthest()
    {
        Harness.Boot();
        DLevel first = DLevel.GetLevelPlaylist("twoP")[0];
        DLevel second = DLevel.GetLevelPlaylist("twoP")[1];

        // Three times are stored for the first level: 30, 20 and 25. Only the best, 20, is kept,
        // and the later 40 does not replace it.
        GE_Settings.setLevelTime(first, 30, GAMETYPE.twoP);
        GE_Settings.setLevelTime(first, 20, GAMETYPE.twoP);
        GE_Settings.setLevelTime(first, 25, GAMETYPE.twoP);
        GE_Settings.setLevelTime(second, 50, GAMETYPE.twoP);
        GE_Settings.setLevelTime(first, 40, GAMETYPE.twoP);

        Assert.Equal(20, GE_Settings.getLevelTime(first.prefabName, 0));
        // Finishing the second level records progress index 1, and finishing the first level
        // afterwards does not lower it.
        Assert.Equal(1, UserDataManager.GetInt(0, "playListHighestLevelCompleted_twoP"));

        // With no stored value, Minimum mode still stores 9; Maximum mode with 3 then keeps the 9.
        UserDataManager.SetInt(0, "fresh", 9, ValueSetMode.Minimum);
        Assert.Equal(9, UserDataManager.GetInt(0, "fresh"));
        UserDataManager.SetInt(0, "fresh", 3, ValueSetMode.Maximum);
        Assert.Equal(9, UserDataManager.GetInt(0, "fresh"));
    }

    [Fact]
    public void TextFollowsTheStoredLanguageWithItsFontAndSize()
    {
        OpenSettings();
        // The English label's size is the baseline for the CJK size check below.
        float englishSize = Text("LANGUAGE").fontSize;

        Harness.Press(KeyCode.RightArrow);
        // One RightArrow moves from English to Spanish, so the settings title is now shown in
        // Spanish.
        Assert.NotNull(Text("AJUSTES"));

        // on to Japanese: EN ES CNS CNT DE RU PT FR JA
        for (int i = 0; i < 7; i++)
            Harness.Press(KeyCode.RightArrow);
        // After 1 + 7 presses the index is 8, which is JA in the order listed above.
        TextMeshPro label = Text("言語");
        // Japanese text switches to the CJK font asset and a larger font size than English.
        Assert.Equal(UIAssets.FontLink.NotoSansCJKjp, label.font);
        Assert.True(label.fontSize > englishSize);

        Harness.Press(KeyCode.Escape);
        Harness.Boot(keepData: true);
        // After the restart, both the current language and the copy lookups come back in Japanese.
        Assert.Equal(DTranslation.Language.JA, DTranslation.currentLanguage);
        Assert.Equal("モード", UnitySheetsData.Copy.txt_ui_mode.GetCopy());
    }

    [Fact]
    public void PlaylistsListTheirLevelsInOrderWithRoomsAndRatings()
    {
        Harness.Boot();
        foreach (string playlist in new[] { "twoP", "fourP" })
        {
            // Each playlist must match the sheet's own rows for it, in the same order, and hold
            // more than one level.
            var levels = DLevel.GetLevelPlaylist(playlist);
            var fromSheet = UnitySheetsData.Level.Cast<DLevel>().Where(l => l.playlist == playlist).ToList();
            Assert.True(levels.Count > 1);
            Assert.Equal(fromSheet, levels);
            for (int i = 0; i < levels.Count; i++)
            {
                Assert.Equal(i, levels[i].GetPlaylistIndex());
                GE_DeathRoom room = levels[i].GetDeathRoom();
                Assert.Equal(levels[i].prefabName, room.name);
                // Inactive children are included in the count; a two-player room must have 2 spawn
                // squares and a four-player room 4.
                int spawns = room.GetComponentsInChildren<GE_FloorSquare>(true).Count(f => f.floorType == ENUM_FLOORTYPE.spawnPoint);
                Assert.Equal(playlist == "twoP" ? 2 : 4, spawns);
            }
        }

        // A level built with thresholds 0, 2, 5 and 8: its rating is the number of thresholds
        // strictly below the death count. For example, 5 deaths is above 0 and 2, giving 2, and 9
        // deaths is above all four, giving 4.
        DLevel level = new UnitySheetsDataTypes.Level("", "x_01", "x", "", new string[0], 0, new int[] { 0, 2, 5, 8 }, 1, "", DLevel.eVoType.NONE, false, "", "", "", "");
        int[] expected = { 0, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4 };
        for (int deaths = 0; deaths < expected.Length; deaths++)
            Assert.Equal(expected[deaths], level.GetPlayerRating(deaths));
    }

    [Fact]
    public void SoundsPickTheirFilesByTheirRules()
    {
        Harness.Boot();
        string[] files = { "a", "b", "c" };
        DSound once = new DSound("s", false, 1f, false, false, true, false, files, new[] { "alt0", "alt1" });
        // Three draws from "once" return each file exactly once in some order; the fourth draw
        // gives the empty string.
        var drawn = new[] { once.GetRandomSound(), once.GetRandomSound(), once.GetRandomSound() };
        Assert.Equal(files, drawn.OrderBy(f => f));
        Assert.Equal(string.Empty, once.GetRandomSound());

        // Three draws empty the pool; the fourth refills it with all three files and takes one,
        // leaving 2.
        DSound refill = new DSound("r", false, 1f, false, false, true, true, files, new string[0]);
        for (int i = 0; i < 3; i++)
            refill.GetRandomSound();
        Assert.Contains(refill.GetRandomSound(), files);
        Assert.Equal(2, refill.pooledFilesRemaining);

        // With the DT build flag set, "once" answers from its second list; the flag is cleared
        // again right after.
        AppMain.instance.specialBuildFlag = "DT";
        Assert.Equal("alt1", once.GetRandomSound());
        AppMain.instance.specialBuildFlag = "";

        // Looking up a file gives back the sheet record that lists it, and GetIndexOfFileName
        // gives the file's position: "c" is at 2.
        Assert.Same(UnitySheetsData.Sound[0], DSound.GetSoundOfFile(UnitySheetsData.Sound[0].files[0]));
        Assert.Equal(2, once.GetIndexOfFileName("c"));
    }
}
