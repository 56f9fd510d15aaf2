/*
 * Drives the story end to end through a simulated harness. Each test boots with StartStory, moves
 * simulated time forward with Harness.Seconds or Frames, presses or holds keys, then checks the
 * active screen, the current room, engine flags and the captured log. The shared static log
 * receives every line raised through Debug.logged, and tests match "Voice:" and "Music:" entries
 * in it to learn what played. Tests that edit shared sheet rows, such as subtitle text or timings,
 * restore them in finally so later tests see the data unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using Xunit;

/// <summary>
/// The story's emails and cutscenes, the narrator with its subtitles, the story events and
/// endings, the challenge modes and the subtitle checker.
/// </summary>
public class StoryTests
{
    /// <summary>
    /// Static, so every test shares it. StartStory clears it, and so do tests that want only the
    /// lines written after a given point.
    /// </summary>
    static readonly List<string> log = new List<string>();

    /// <summary>
    /// The subscription sits in the static constructor, so it is added once per type. xUnit makes a
    /// new instance for each test, so subscribing per instance would log every line several times.
    /// </summary>
    static StoryTests()
    {
        Debug.logged += line => log.Add(line);
    }

    /// <summary>Boots, sets the primary user's settings, then starts the story at a room as Level Select does.</summary>
    static void StartStory(int room, int challenge = 0, bool subtitles = false)
    {
        // Both settings are written after Boot and before startGame, so they are already stored
        // when the story starts. The log is cleared after Boot so boot output never satisfies
        // Logged, and the single frame lets the first story screen appear.
        Harness.Boot();
        UserDataManager.PrimaryUser.SetInt("challengeMode", challenge);
        UserDataManager.PrimaryUser.SetInt("subtitles", subtitles ? 1 : 0);
        log.Clear();
        AppMain.instance.setState(MAINSTATE.game);
        GE_Engine.instance.startGame(GAMETYPE.twoP, room, "twoP");
        Harness.Frames(1);
    }

    /// <summary>
    /// Null while an email or cutscene screen comes before the room.
    /// </summary>
    static GE_DeathRoom Room { get { return GE_Engine.instance.currentRoom; } }

    /// <summary>
    /// Substring match, so "Voice: DS_tooManyDeaths" also matches numbered variants such as a line
    /// ending in "_01".
    /// </summary>
    static bool Logged(string line) { return log.Any(l => l.Contains(line)); }

    static string[] Texts(Component root)
    {
        // Collects currentString from every MGTextField under root, including nested children.
        return root.GetComponentsInChildren<MGTextField>().Select(t => t.currentString).ToArray();
    }

    [Fact]
    public void EmailOpensBeforeItsRoomRevealsTypesSpeaksAndEndsByItself()
    {
        StartStory(0);
        Assert.IsType<UI_Screen_Email>(Harness.Screen);
        Assert.Null(Room);

        // Ten seconds in, the full body text is on screen and its voice line has started.
        Harness.Seconds(10f);
        string body = UnitySheetsData.Copy[UnitySheetsData.Email["email_welcome"].body].GetCopy();
        Assert.Contains(body, Texts(Harness.Screen));
        Assert.True(Logged("Voice: email_welcome_vo_01"));

        // The email closes by itself between 13.5 and 15 seconds in. Playlist index 0 is the room
        // named twoP_01.
        Harness.Seconds(3.5f);
        Assert.IsType<UI_Screen_Email>(Harness.Screen);
        Harness.Seconds(1.5f);
        Assert.IsType<UI_Screen_Gameplay>(Harness.Screen);
        Assert.Equal("twoP_01", Room.name);
        Assert.Equal(ENGINESTATE.gameplay, GE_Engine.instance.CurrentState);
    }

    [Theory]
    [InlineData(KeyCode.Return)]
    [InlineData(KeyCode.Escape)]
    public void EmailEndsAtOnceOnConfirmOrBack(KeyCode key)
    {
        StartStory(0);
        // The voice is checked as playing first, so the check after the key press shows the key
        // also stopped it.
        Harness.Seconds(4f);
        Assert.True(MGSoundManager.instance.voicePlaying);

        Harness.Press(key);
        Assert.IsType<UI_Screen_Gameplay>(Harness.Screen);
        Assert.Equal("twoP_01", Room.name);
        Assert.False(MGSoundManager.instance.voicePlaying);
    }

    [Fact]
    public void CutsceneShowsBeforeItsRoomThenTheRoomStarts()
    {
        // Index 2 is twoP_03, following the index-plus-one naming shown with index 0.
        StartStory(2);
        Assert.IsType<UI_Screen_CommandPrompt_Connected>(Harness.Screen);
        Assert.Null(Room);

        Harness.Seconds(3f);
        Assert.True(Logged("Voice: cutscene_uplink_vo_01"));
        Harness.Seconds(6f);
        Assert.IsType<UI_Screen_Gameplay>(Harness.Screen);
        Assert.Equal("twoP_03", Room.name);
    }

    [Fact]
    public void NarratorIntroShowsSubtitlesInTheChosenLanguage()
    {
        // The narrator rows for the first room. Their German text is replaced with the English
        // lines plus " (DE)", so the test can tell which language is shown without relying on real
        // translations. The original arrays are kept in saved.
        var rows = UnitySheetsData.Subtitles.Cast<DSubtitles>().Where(s => s.id.StartsWith("vo_twoP_01_")).ToArray();
        var saved = rows.Select(r => r.content_de).ToArray();
        try
        {
            foreach (var r in rows)
                r.content_de = r.content_en.Select(l => l + " (DE)").ToArray();
            StartStory(0, subtitles: true);
            DTranslation.currentLanguage = DTranslation.Language.DE;
            // Return skips the email so the room and its narration begin.
            Harness.Press(KeyCode.Return);
            Harness.Seconds(3f);

            Assert.True(Logged("Voice: vo_twoP_01_0"));
            Assert.NotNull(UIO_Subtitles.Instance);
            string[] shown = Texts(UIO_Subtitles.Instance);
            Assert.Contains("[ IRIS ]", shown);
            Assert.Contains(shown, s => s.EndsWith("(DE)"));

            // pausing takes them off screen and resuming brings them back
            Harness.Press(KeyCode.Escape);
            // The first Escape pauses the game and hides the subtitles. The second resumes, and
            // one second is allowed for them to return.
            Assert.False(UIO_Subtitles.Instance.gameObject.activeInHierarchy);
            Harness.Press(KeyCode.Escape);
            Harness.Seconds(1f);
            Assert.True(UIO_Subtitles.Instance.gameObject.activeInHierarchy);
        }
        finally
        {
            for (int i = 0; i < rows.Length; i++)
                rows[i].content_de = saved[i];
        }
    }

    [Fact]
    public void NarratorSpeaksWithoutSubtitlesWhenTheyAreOff()
    {
        StartStory(0);
        Harness.Press(KeyCode.Return);
        Harness.Seconds(3f);
        Assert.True(Logged("Voice: vo_twoP_01_0"));
        // The overloaded Unity == is used here rather than Assert.Null, so a destroyed component
        // also counts as absent.
        Assert.True(UIO_Subtitles.Instance == null);
    }

    [Fact]
    public void SubtitlesAreLaidOutAgainWhenTheWindowSizeChanges()
    {
        StartStory(0, subtitles: true);
        Harness.Press(KeyCode.Return);
        Harness.Seconds(3f);
        // The layout is computed for the current size first. Then the window is resized, and after
        // half a second the lowest text line must sit at bottomBorder plus a scaled 125, to one
        // decimal place.
        UIO_Subtitles.Instance.RecalculateViewport();
        Harness.Frames(1);
        Screen.SetSize(1440, 1080);
        Harness.Seconds(0.5f);
        Assert.Equal(MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(125f), UIO_Subtitles.Instance.GetComponentsInChildren<MGTextField>().Min(t => t.y), 1);
    }

    [Fact]
    public void ReversedControlsComeWithTheBannerThenEnd()
    {
        StartStory(2);
        // Return skips the cutscene. Twelve seconds later the reversed-controls event is running
        // and its banner shows the uppercased copy.
        Harness.Press(KeyCode.Return);
        Harness.Seconds(12f);
        Assert.Equal("reverseControls", Room.currentlyActiveStoryEvent);
        Assert.NotNull(UIO_NotificationBanner.Instance);
        Assert.Contains(UnitySheetsData.Copy.txt_ui_navigationalAdversityTest.GetCopy().ToUpper(), Texts(UIO_NotificationBanner.Instance));

        GE_PlayerBase red = Room.players[0];
        float z = red.z;
        // S backs away from the goal row; reversed, it walks towards it
        Input.SetKey(KeyCode.S, true);
        Harness.Seconds(0.3f);
        Input.SetKey(KeyCode.S, false);
        // A rise in z of more than 0.05 means red moved towards the goal row while S was held.
        Assert.True(red.z > z + 0.05f);

        // Thirty seconds later the event has cleared to an empty string, the level event is marked
        // ended and the closing voice line has played.
        Harness.Seconds(30f);
        Assert.Equal("", Room.currentlyActiveStoryEvent);
        Assert.True(GE_Engine.instance.endedLevelEvent);
        Assert.True(Logged("Voice: DS_messing_reverse_off_01"));
    }

    [Fact]
    public void MassSpawnCopiesTheRobotsThenResetsTheRoom()
    {
        // Index 3 starts twoP_04. By 11 seconds more than 25 robots exist and the room has not
        // reset. By 24 seconds it has reset exactly once and is back to its two robots.
        StartStory(3);
        Harness.Seconds(11f);
        Assert.True(Room.GetComponentsInChildren<GE_PlayerBase>().Length > 25);
        Assert.True(Logged("Voice: DS_messing_multispawn_01"));
        Assert.Equal(0, GE_Engine.instance.roomResetCount);

        Harness.Seconds(13f);
        Assert.Equal(1, GE_Engine.instance.roomResetCount);
        Assert.Equal(2, Room.GetComponentsInChildren<GE_PlayerBase>().Length);
    }

    [Fact]
    public void FinalDoorOpensToTheExitThatEndsInTheGoodCreditsWhichReturnToModeSelect()
    {
        StartStory(6);
        // The lift is built before Return, inside room 6 of the twoP playlist, so it is part of
        // the room when play starts. It listens on the endOfGame tag with an activated height of
        // 5.
        GameObject lift = new GameObject("Lift");  // a level object on the end-of-game tag
        lift.transform.SetParent(DLevel.GetLevelPlaylist("twoP")[6].GetDeathRoom().transform, false);
        GE_TriggeredMover mover = lift.AddComponent<GE_TriggeredMover>();
        mover.triggerTag = "endOfGame";
        mover.activatedPosition = new Vector3(0f, 5f, 0f);
        Harness.Press(KeyCode.Return);
        Input.SetKey(KeyCode.W, true);          // red and blue head for the exit
        Input.SetKey(KeyCode.UpArrow, true);
        Harness.Seconds(10f);
        // After 10 seconds both robots are still short of z 1.8 and the end tag has not fired.
        Assert.True(Room.players[0].z < 1.8f && Room.players[1].z < 1.8f);   // the door holds them back
        Assert.False(Room.tagIsTriggered("endOfGame"));

        // By 40 seconds the finalDoor event is running and both the door and endOfGame tags have
        // fired.
        Harness.Seconds(30f);
        Input.SetKey(KeyCode.W, false);
        Input.SetKey(KeyCode.UpArrow, false);
        Assert.Equal("finalDoor", Room.currentlyActiveStoryEvent);
        Assert.True(Room.tagIsTriggered("door"));
        Assert.True(Room.tagIsTriggered("endOfGame"));
        Assert.Equal(0f, Room.GetComponentsInChildren<GE_TriggeredMover>().Single(m => m.name == "Lift").transform.position.y, 2);  // fired once, not held
        Assert.True(Logged("Voice: finalStoryVO_03"));  // the goodbye

        // Twenty-five seconds later the credits show the good ending with its music. Escape from
        // the credits goes to mode select.
        Harness.Seconds(25f);
        Assert.IsType<UI_Screen_EndCredits>(Harness.Screen);
        Assert.Equal("good", Harness.Screen.customInputVal);
        Assert.True(Logged("Music: ds_musicCreditsGood"));

        Harness.Press(KeyCode.Escape);
        Assert.IsType<UI_Screen_ModeSelect>(Harness.Screen);
    }

    [Fact]
    public void DyingInTheLastRoomEndsInTheBadCredits()
    {
        // Killing red six seconds into the last room leads to the bad credits and their voice line
        // within 30 seconds.
        StartStory(6);
        Harness.Press(KeyCode.Return);
        Harness.Seconds(6f);
        Room.players[0].die();
        Harness.Seconds(30f);
        Assert.IsType<UI_Screen_EndCredits>(Harness.Screen);
        Assert.Equal("bad", Harness.Screen.customInputVal);
        Assert.True(Logged("Voice: finalStoryVO_04"));

        // the next run of the story through the door ends well again
        Harness.Press(KeyCode.Escape);
        // The room is restarted without StartStory, so there is no new Boot and the stored
        // settings stay as they were. Firing endOfGame directly must give the good ending, which
        // shows the bad result is not carried into the next run.
        AppMain.instance.setState(MAINSTATE.game);
        GE_Engine.instance.startGame(GAMETYPE.twoP, 6, "twoP");
        Harness.Press(KeyCode.Return);
        Harness.Seconds(6f);
        Room.triggerByTag("endOfGame");
        Harness.Seconds(25f);
        Assert.Equal("good", Harness.Screen.customInputVal);
    }

    [Fact]
    public void AllChallengesTurnOnSnowAndOldTimeyFiltersAndSlideTheRobots()
    {
        // The enum is cast to int because the setting is stored with SetInt.
        StartStory(1, (int)ChallengeMode.All);
        Harness.Seconds(4.5f);
        var cam = UI_MenuSystem.instance.uiCam;
        Assert.True(cam.GetComponent<CameraFilterPack_3D_Snow>().enabled);
        Assert.True(cam.GetComponent<CameraFilterPack_TV_Old_Movie>().enabled);

        // A slippery robot keeps sliding once the key is let go (about 0.07 units on a normal floor).
        GE_PlayerBase red = Room.players[0];
        // W is held for 0.2 seconds and the position is sampled one frame after release. Red must
        // then slide more than 0.3 further in the next 0.3 seconds.
        Input.SetKey(KeyCode.W, true);
        Harness.Seconds(0.2f);
        Input.SetKey(KeyCode.W, false);
        Harness.Frames(1);
        float released = red.z;
        Harness.Seconds(0.3f);
        Assert.True(red.z - released > 0.3f);
    }

    [Fact]
    public void RainingBombsFallOnTheRobotsAndABlastThrowsOneOffTheFloor()
    {
        StartStory(1, (int)ChallengeMode.RainingBombs);
        Harness.Seconds(4.5f);
        GE_PlayerBase red = Room.players[0];    // at the floor's edge
        // The bomb goes under the room, 0.7 units along x from red. It gets one frame before
        // Explode is called, and red must be dead 2.5 seconds later.
        Transform bomb = UnityEngine.Object.Instantiate(UIAssets.LevelObjectPrefabs.bomb, Room.transform);
        bomb.position = red.transform.position + new Vector3(0.7f, 0f, 0f);
        Harness.Frames(1);
        bomb.GetComponent<GE_Bomb>().Explode();
        Harness.Seconds(2.5f);
        Assert.True(red.isDead);

        // Eight seconds on, at least one GE_Bomb is under the room.
        Harness.Seconds(8f);
        Assert.NotEmpty(Room.GetComponentsInChildren<GE_Bomb>());
    }

    [Fact]
    public void ALevelWonUnderAChallengeIsMarkedInLevelSelect()
    {
        StartStory(1, (int)ChallengeMode.All);
        Harness.Seconds(5f);
        // Winning under All gives a challenge score of 3. Recording Slippery for the same level
        // afterwards leaves the score at 3.
        GE_Engine.instance.levelWin();
        Harness.Seconds(3f);
        Assert.IsType<UI_Screen_LabReport>(Harness.Screen);
        Assert.Equal(3, GE_Settings.getChallengeScore(UserDataManager.primaryUserId));
        GE_Settings.setHasCompletedWithChallenge(DLevel.GetLevelPlaylist("twoP")[1], GAMETYPE.twoP, ChallengeMode.Slippery);
        Assert.Equal(3, GE_Settings.getChallengeScore(UserDataManager.primaryUserId));  // All counted it

        // Level select opens for the twoP playlist. Exactly one All marker is fully opaque, and it
        // belongs to twoP_02, which is playlist index 1.
        AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_LevelSelect), "twoP");
        Harness.Seconds(1f);
        var marked = Harness.Screen.GetComponentsInChildren<MGUIObject>()
            .Where(o => o.name == "gChallengeCompleteAll" && o.getColor().a == 1f).ToArray();
        Assert.Single(marked);
        Assert.Equal("twoP_02", marked[0].GetComponentInParent<UIO_LevelSelectButton>().level.prefabName);
    }

    [Fact]
    public void NarratorNagsAtTheTenthDeathThenEverySixth()
    {
        StartStory(1);
        Harness.Seconds(4f);
        int lines = 0;
        for (int deaths = 1; deaths <= 22; deaths++)
        {
            // Before each death the voice is stopped and the log cleared, so only that death's
            // lines are checked. Nags at deaths 10, then 16 and 22 (every sixth), give 3 across 22
            // deaths.
            MGSoundManager.instance.StopVoice();
            log.Clear();
            GE_Engine.instance.addToDeathCount(INTERACTION_COLOR.red, UserDataManager.primaryUserId);
            if (Logged("Voice: DS_tooManyDeaths"))
            {
                Assert.True(deaths == 10 || deaths == 16 || deaths == 22, "nag at death " + deaths);
                lines++;
            }
        }
        Assert.Equal(3, lines);
    }

    [Fact]
    public void NarratorCallsOutIdleRobots()
    {
        StartStory(1);
        // There is no idle line at 44 seconds, and the line for both robots has played by 50.
        Harness.Seconds(44f);
        Assert.False(Logged("Voice: DS_inactivity"));
        Harness.Seconds(6f);
        Assert.True(Logged("Voice: DS_inactivity_redandblue_01"));
    }

    [Fact]
    public void NarratorRemarksOnAnEarlyDeathOnlyOnce()
    {
        StartStory(1);
        Harness.Seconds(4f);
        // a seed whose first draw passes the one-in-five chance
        int seed = 0;
        do { Random.InitState(++seed); } while (Random.value <= 0.8f);
        Random.InitState(seed);
        GE_Engine.instance.TryPlayDeathVO();
        Assert.True(Logged("Voice: DS_diedAtStartOfLevel"));
        Assert.True(GE_Engine.instance.playedEarlyDeathVO);
    }

    [Theory]
    [InlineData(0, "DS_reactions_good")]
    [InlineData(8, "DS_reactions_bad")]
    public void NarratorReactsToTheWinByTheDeaths(int deaths, string line)
    {
        // Index 5 is twoP_06. Any voice still playing is stopped, red's deaths are set, and then
        // the level is won. With 0 deaths the good reaction is expected, and with 8 the bad one.
        StartStory(5);
        Harness.Seconds(8f);
        MGSoundManager.instance.StopVoice();
        GE_Engine.instance.redDeathsInLevel = deaths;
        GE_Engine.instance.levelWin();
        Harness.Seconds(1f);
        Assert.Equal(ENGINESTATE.winState, GE_Engine.instance.CurrentState);
        Assert.True(Logged("Voice: " + line));
    }

    [Fact]
    public void SubtitleTesterLogsNoErrorsOrEachMismatch()
    {
        // Only the frame driver is reset here, with no Boot. A fresh tester logs "NO ERRORS!" in
        // its first frame when the sheet data is untouched.
        FrameDriver.Reset();
        log.Clear();
        new GameObject("SubtitleTester").AddComponent<SubtitleTester>();
        Harness.Frames(1);
        Assert.True(Logged("NO ERRORS!"));

        DSubtitles row = DSubtitles.GetSubtitles("DS_midLevel_01");
        float[] timings = row.timings;
        try
        {
            // Two timings no longer match the row's line count, so the tester reports a length
            // mismatch with the row id. The shared row's timings are restored in finally.
            row.timings = new float[] { 0f, 1f };
            log.Clear();
            new GameObject("SubtitleTester").AddComponent<SubtitleTester>();
            Harness.Frames(1);
            Assert.True(Logged("LENGTH MISMATCH! ID: DS_midLevel_01"));
            Assert.False(Logged("NO ERRORS!"));
        }
        finally
        {
            row.timings = timings;
        }
    }
}
