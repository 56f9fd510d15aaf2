/*
 * Drives the menu screens end to end with simulated key presses, Rewired joystick buttons and
 * mouse clicks. It then checks which screen is current, what the active text fields show, what was
 * logged and which user settings were stored. Each test boots through Harness and waits in
 * simulated seconds or frames so screen changes can finish before asserting. For the highlighted
 * item it reads a private field by reflection. Every Debug log line is captured from construction
 * until Dispose, so tests can assert on music and sounds played and on the absence of lines
 * starting with "Exception".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this list only ever holds lines logged during
    /// the current test.
    /// </summary>
    readonly List<string> _log = new List<string>();

    /// <summary>
    /// Subscribing and unsubscribing the same method group matches because delegates to the same
    /// method on the same target compare equal.
    /// </summary>
    public MenuTests() { Debug.logged += _log.Add; }

    /// <summary>
    /// The log event is static, so without this removal every later test would keep writing into
    /// this instance's list.
    /// </summary>
    public void Dispose() { Debug.logged -= _log.Add; }

    /// <summary>
    /// A boot as a fresh start of the program: the menu's static memory is cleared first.
    /// </summary>
    static void BootToModeSelect(bool keepData = false)
    {
        // With keepData true, stored user data survives the boot, which the settings test uses to
        // check that choices persist after a restart.
        Harness.Boot(keepData);
        // 5.5 seconds carries past the startup logo, which the first test shows is still up at 4.5
        // seconds and gone by 5.5, onto Landing, where Return opens Mode Select.
        Harness.Seconds(5.5f);
        Harness.Press(KeyCode.Return);
        Harness.Seconds(0.5f);
    }

    static void Step(KeyCode key, int times = 1)
    {
        // All presses are sent back to back, then a single half-second wait lets the resulting
        // move or screen change settle before any assertion.
        for (int i = 0; i < times; i++)
            Harness.Press(key);
        Harness.Seconds(0.5f);
    }

    static void Button(string action)
    {
        // One joystick is ensured so player 0 has a device, then the action is held for exactly
        // one frame and released for another, giving a single press edge.
        Rewired.ReInput.SetJoystickCount(1);
        Rewired.ReInput.SetButton(0, action, true);
        Harness.Frames(1);
        Rewired.ReInput.SetButton(0, action, false);
        Harness.Frames(1);
    }

    static void Click(Vector3 world)
    {
        // The world point goes through the menu's UI camera into screen space. The pointer is
        // moved there a frame before pressing so hover can register, and press and release happen
        // on separate frames.
        Vector3 at = UI_MenuSystem.instance.uiCam.WorldToScreenPoint(world);
        Input.SetMousePosition(at);
        Harness.Frames(1);
        Input.SetMouse(at, 0, true);
        Harness.Frames(1);
        Input.SetMouse(at, 0, false);
        Harness.Seconds(0.5f);
    }

    static MGBaseObject Highlighted()
    {
        // GetValue throws if the current screen does not derive from UI_Screen_DeathSquared_Base,
        // so callers must only use this on such screens.
        return (MGBaseObject)typeof(UI_Screen_DeathSquared_Base).GetField("_currentControllerObj", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Harness.Screen);
    }

    static string[] Texts()
    {
        // Only fields active in the hierarchy are returned, so hidden labels cannot satisfy a
        // Contains check.
        return Harness.Screen.GetComponentsInChildren<MGTextField>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.currentString).ToArray();
    }

    static UIO_SelectorStackItem Item(string label)
    {
        // First throws when no item carries that selectionID, so a wrong label fails the test at
        // once.
        return Harness.Screen.GetComponentsInChildren<UIO_SelectorStackItem>().First(i => i.selectionID == label);
    }

    void NoExceptions()
    {
        // Catches errors that were logged rather than thrown, which would otherwise let the test
        // pass.
        Assert.DoesNotContain(_log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void StartShowsTheLogoThenLandingWithMusicVersionAndRobots()
    {
        Harness.Boot();
        Harness.Seconds(4.5f);
        Assert.IsType<UI_Screen_Startup>(Harness.Screen);
        Harness.Seconds(1f);

        Assert.IsType<UI_Screen_Landing>(Harness.Screen);
        // Music and sounds are observed through the captured log lines, not through any audio
        // state.
        Assert.Contains("Music: ds_musicMenu (loop)", _log);
        Assert.Contains("v" + AppMain.instance.displayInternalVersion, Texts());
        GE_DeathRoom backdrop = UI_MenuSystem.instance._deathRoom;
        Assert.Equal(new[] { INTERACTION_COLOR.red, INTERACTION_COLOR.blue, INTERACTION_COLOR.yellow, INTERACTION_COLOR.green }, backdrop.players.Select(p => p.interactionColor));

        // the title stack: four robots in decal mode, each wearing a hat, standing still
        UI_Botstack stack = Harness.Screen.GetComponentInChildren<UI_Botstack>();
        GE_PlayerBase[] bots = stack.GetComponentsInChildren<GE_PlayerBase>();
        Assert.Equal(4, bots.Length);
        Assert.All(stack.hatPoints, h => Assert.Equal(1, h.childCount));
        // The exact Vector3 comparison three seconds later means even tiny drift of the top robot
        // fails the test.
        Vector3 top = bots[3].transform.position;
        Harness.Seconds(3f);
        Assert.Equal(top, bots[3].transform.position);
        Assert.All(bots, b => Assert.False(b.isDead));
        TitleBotShadow[] shadows = stack.GetComponentsInChildren<TitleBotShadow>();
        // Each shadow must follow one robot in the same order and match its yaw to three decimal
        // places.
        Assert.Equal(bots.Select(b => b.transform), shadows.Select(s => s.target));
        Assert.All(shadows, s => Assert.Equal(s.target.eulerAngles.y, s.transform.eulerAngles.y, 3));
        NoExceptions();
    }

    [Fact]
    public void LandingOpensModeSelectByReturnActionXOrClickAndEscapeQuits()
    {
        // Each confirm input gets its own fresh boot, so one input cannot leave the menu on Mode
        // Select for the next.
        foreach (Action confirm in new Action[] { () => Harness.Press(KeyCode.Return), () => Button("ActionX"), () => Click(Vector3.zero) })
        {
            Harness.Boot();
            Harness.Seconds(5.5f);
            confirm();
            Harness.Seconds(0.5f);
            Assert.IsType<UI_Screen_ModeSelect>(Harness.Screen);
            Assert.False(Application.quitRequested);    // the click's release is not a click on QUIT
        }

        Harness.Boot();
        Harness.Seconds(5.5f);
        // Escape on Landing must request quit at once, with no settle wait needed.
        Harness.Press(KeyCode.Escape);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ModeSelectOpensEachModeAndHighlightsTheLastChoiceOnReturn()
    {
        BootToModeSelect();
        // The first stack item opens Level Select, and the playlist name travels to it in
        // customInputVal.
        Step(KeyCode.Return);
        Assert.IsType<UI_Screen_LevelSelect>(Harness.Screen);
        Assert.Equal("twoP", Harness.Screen.customInputVal);
        Step(KeyCode.Escape);
        Assert.Contains("Sound: sfx_ui_back", _log);

        // The log is cleared after moving, so the forward sound asserted next can only come from
        // this Return.
        Step(KeyCode.DownArrow);
        _log.Clear();
        Step(KeyCode.Return);
        Assert.Contains("Sound: sfx_ui_forward", _log);
        Assert.Equal("fourP", Harness.Screen.customInputVal);
        Step(KeyCode.Escape);
        Assert.IsType<UI_Screen_ModeSelect>(Harness.Screen);
        // Coming back, the highlight returns to the last chosen item rather than the top of the
        // stack.
        Assert.Equal("PARTY", ((UIO_SelectorStackItem)Highlighted()).selectionID);

        // One row below PARTY is VAULT, and confirming the first vault opens the vault_four list.
        Step(KeyCode.DownArrow);
        Step(KeyCode.Return);
        Assert.IsType<UI_Screen_VaultSelect>(Harness.Screen);
        Step(KeyCode.Return);
        Assert.IsType<UI_Screen_LevelSelect>(Harness.Screen);
        Assert.Equal("vault_four", Harness.Screen.customInputVal);
        // Every text field must start at or to the right of the screen's left border.
        Assert.All(Harness.Screen.GetComponentsInChildren<MGTextField>(), t => Assert.True(t.x >= MGUIScreenBase.leftBorder));
        NoExceptions();
    }

    [Fact]
    public void AStackMovesOnFromTheItemTheScreenSelected()
    {
        BootToModeSelect();
        // The stack order is STORY, PARTY, VAULT, QUIT. After the screen has moved the highlight
        // to VAULT, a direct one-step move on the stack must continue from there to QUIT, leaving
        // exactly one item selected.
        Step(KeyCode.DownArrow, 2);
        Harness.Screen.GetComponentInChildren<UIO_SelectorStack>().moveThroughStack(0, 1);
        Assert.Equal(new[] { "QUIT" }, Harness.Screen.GetComponentsInChildren<UIO_SelectorStackItem>().Where(i => i.selected).Select(i => i.selectionID));
    }

    [Fact]
    public void ModeSelectBackSettingsAndQuit()
    {
        BootToModeSelect();
        // Tab opens Settings from Mode Select, and each Escape then unwinds one screen at a time.
        Step(KeyCode.Tab);
        Assert.IsType<UI_Screen_Settings>(Harness.Screen);
        Step(KeyCode.Escape);
        Assert.IsType<UI_Screen_ModeSelect>(Harness.Screen);
        Step(KeyCode.Escape);
        Assert.IsType<UI_Screen_Landing>(Harness.Screen);

        Step(KeyCode.Return);
        // Landing QUIT sits three rows below STORY. Merely highlighting it must not quit; only
        // confirming does.
        Step(KeyCode.DownArrow, 3);
        Assert.False(Application.quitRequested);
        Step(KeyCode.Return);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LevelSelectShowsProgressAndStartsTheChosenLevel()
    {
        BootToModeSelect();
        // Progress is written after boot but before the list opens, so the screen must read it
        // when built: 75 seconds on the first level, 3 red deaths and 1 blue.
        DLevel first = DLevel.GetLevelPlaylist("twoP")[0];
        GE_Settings.setLevelTime(first, 75, GAMETYPE.twoP);
        GE_Settings.setNumDeaths(first.prefabName, INTERACTION_COLOR.red, GAMETYPE.twoP, 3);
        GE_Settings.setNumDeaths(first.prefabName, INTERACTION_COLOR.blue, GAMETYPE.twoP, 1);
        Step(KeyCode.Return);

        string[] texts = Texts();
        Assert.Contains(MGTools.buildFullTimeCodeFromSeconds(75), texts);
        Assert.Contains("03", texts);
        Assert.Contains("SHARP EDGES", texts);
        // With only the first level timed, the first two rows are open and each other row shows
        // the locked text exactly once.
        Assert.Equal(DLevel.GetLevelPlaylist("twoP").Count - 2, texts.Count(t => t == UnitySheetsData.Copy.txt_ui_locked.GetCopy()));
        // No challenge mark may show while no challenge has been won.
        Assert.DoesNotContain(Harness.Screen.GetComponentsInChildren<MGSpriteComponent>(), s => s.spriteName == "gChallengeComplete");

        // arrow key, d-pad and stick each move the highlight one row; a locked row takes no confirm
        Step(KeyCode.DownArrow);
        Button("dpadDown");
        // Arrow then d-pad leaves the highlight on index 2, the first locked row, so the Return
        // that follows must leave the screen unchanged.
        Assert.Equal(2, ((UIO_LevelSelectButton)Highlighted()).levelIndex);
        Step(KeyCode.Return);
        Assert.IsType<UI_Screen_LevelSelect>(Harness.Screen);
        // A full upward stick held for two frames moves back exactly one row to index 1, because a
        // held direction only repeats after a delay.
        Rewired.ReInput.SetAxis(0, "Move Vertical", 1f);
        Harness.Frames(2);
        Rewired.ReInput.SetAxis(0, "Move Vertical", 0f);
        Harness.Seconds(0.5f);
        Assert.Equal(1, ((UIO_LevelSelectButton)Highlighted()).levelIndex);

        Step(KeyCode.Return);
        // Confirming index 1 starts roomNum 1, so the row index maps straight to the room number.
        Assert.Equal(MAINSTATE.game, AppMain.instance.currentState);
        Assert.Equal(1, GE_Engine.instance.roomNum);
        Assert.Equal("twoP", GE_Engine.CurrentLevelList);
        NoExceptions();
    }

    [Fact]
    public void LevelSelectShowsChallengeMarksOnceAnyChallengeIsWon()
    {
        BootToModeSelect();
        DLevel first = DLevel.GetLevelPlaylist("twoP")[0];
        GE_Settings.setLevelTime(first, 75, GAMETYPE.twoP);
        // A single Slippery win on the first level is enough to show marks on its row.
        GE_Settings.setHasCompletedWithChallenge(first, GAMETYPE.twoP, ChallengeMode.Slippery);
        Step(KeyCode.Return);

        UIO_LevelSelectButton row = Harness.Screen.GetComponentsInChildren<UIO_LevelSelectButton>().First(b => b.levelIndex == 0);
        MGSpriteComponent[] marks = row.GetComponentsInChildren<MGSpriteComponent>().Where(s => s.spriteName == "gChallengeComplete").ToArray();
        // All three marks appear once any challenge is won; the won one shows at alpha 1 and the
        // other two dimmed to 0.3.
        Assert.Equal(3, marks.Length);
        Assert.Equal(new[] { 1f, 0.3f, 0.3f }, marks.Select(m => m.GetComponent<MGUIObject>().getColor().a));
    }

    [Fact]
    public void LevelsUnlockInOrderUpToTheFirstNotCompleted()
    {
        BootToModeSelect();
        List<DLevel> story = DLevel.GetLevelPlaylist("twoP");
        // Levels 0 and 2 get times but level 1 does not. Unlocking walks the list in order and
        // stops after the first level without a time, so only indexes 0 and 1 open.
        GE_Settings.setLevelTime(story[0], 40, GAMETYPE.twoP);
        GE_Settings.setLevelTime(story[2], 40, GAMETYPE.twoP);
        Step(KeyCode.Return);

        // a time on level 3 does not open it while level 2 has none
        string locked = UnitySheetsData.Copy.txt_ui_locked.GetCopy();
        // The expected sequence is "locked" for every index above 1, matched against the rows
        // ordered by levelIndex.
        Assert.Equal(story.Select((l, i) => i > 1), Harness.Screen.GetComponentsInChildren<UIO_LevelSelectButton>().OrderBy(b => b.levelIndex)
            .Select(b => b.GetComponentsInChildren<MGTextField>().Any(t => t.currentString == locked)));

        // a locked row of a list without level numbers (a vault's) is set up too
        DLevel maze = DLevel.GetLevelPlaylist("vault_four")[1];
        // The row is built directly on the current screen from a vault level, with false as the
        // last argument, and must still show the locked text.
        UIO_LevelSelectButton row = Harness.Screen.createObj<UIO_LevelSelectButton>(maze.prefabName);
        row.setLevelData(2, "02", maze.displayName, maze, GAMETYPE.fourP, false);
        Assert.Contains(row.GetComponentsInChildren<MGTextField>(), t => t.currentString == locked);
    }

    [Fact]
    public void AHeldDirectionRepeatsAfterADelay()
    {
        BootToModeSelect();
        Step(KeyCode.Return);
        // The first move happens at once and the repeats start after a delay. At 0.55 s the
        // highlight is on index 1, at 0.65 s on 2, and at 0.85 s on 4, so repeats then come about
        // every 0.1 s.
        Input.SetKey(KeyCode.DownArrow, true);
        Harness.Seconds(0.55f);
        Assert.Equal(1, ((UIO_LevelSelectButton)Highlighted()).levelIndex);
        Harness.Seconds(0.1f);
        Assert.Equal(2, ((UIO_LevelSelectButton)Highlighted()).levelIndex);
        Harness.Seconds(0.2f);
        Assert.Equal(4, ((UIO_LevelSelectButton)Highlighted()).levelIndex);
        Input.SetKey(KeyCode.DownArrow, false);
    }

    [Fact]
    public void TheListScrollsToKeepTheHighlightedLevelInView()
    {
        BootToModeSelect();
        // PARTY is chosen here, so the list is the longer fourP one.
        Step(KeyCode.DownArrow);
        Step(KeyCode.Return);
        UIO_LevelSelectButton top = Harness.Screen.GetComponentsInChildren<UIO_LevelSelectButton>().First(b => b.levelIndex == 0);
        float topY = top.y;
        // Holding Down for two seconds runs the repeat all the way to the last row.
        Input.SetKey(KeyCode.DownArrow, true);
        Harness.Seconds(2f);
        Input.SetKey(KeyCode.DownArrow, false);
        Harness.Seconds(1f);

        Assert.Equal(DLevel.GetLevelPlaylist("fourP").Count - 1, ((UIO_LevelSelectButton)Highlighted()).levelIndex);
        // The first row must have risen more than 100 units, showing the list scrolled to keep the
        // highlight visible.
        Assert.True(top.y > topY + 100f);
    }

    [Fact]
    public void TheUnlockSequenceOpensEveryLevelAndAWrongStepStartsItAgain()
    {
        BootToModeSelect();
        Step(KeyCode.Return);
        // The sequence is first entered with an extra Up after its fifth key. That wrong step must
        // reset progress, so the flag stays 0 even though the correct tail follows.
        KeyCode[] code = { KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.DownArrow };
        foreach (KeyCode k in code.Take(5).Concat(new[] { KeyCode.UpArrow }).Concat(code.Skip(5)))
            Harness.Press(k);
        Assert.Equal(0, UserDataManager.PrimaryUser.GetInt("UnlockAllLevels", 0));

        // Entered correctly, the sequence returns to Mode Select, and reopening the list shows no
        // locked row.
        foreach (KeyCode k in code)
            Harness.Press(k);
        Harness.Seconds(0.5f);
        Assert.IsType<UI_Screen_ModeSelect>(Harness.Screen);
        Step(KeyCode.Return);
        Assert.DoesNotContain(UnitySheetsData.Copy.txt_ui_locked.GetCopy(), Texts());
    }

    [Fact]
    public void SettingsChoicesTakeEffectAndAreKeptAfterARestart()
    {
        BootToModeSelect();
        // Right on the first row switches the language to ES. The settings screen is rebuilt, so a
        // new instance replaces the old one.
        Step(KeyCode.Tab);
        MGUIScreenBase before = Harness.Screen;
        Step(KeyCode.RightArrow);
        Assert.Equal(DTranslation.Language.ES, DTranslation.currentLanguage);
        Assert.NotSame(before, Harness.Screen);
        Assert.IsType<UI_Screen_Settings>(Harness.Screen);

        // These presses raise music volume from 5 to 7 and turn subtitles on, vibration off,
        // colorblind on and the Slippery challenge on, each checked again after the restart.
        Step(KeyCode.DownArrow);
        Step(KeyCode.RightArrow, 2);
        Step(KeyCode.DownArrow, 3);
        Step(KeyCode.RightArrow);
        Step(KeyCode.DownArrow);
        Step(KeyCode.LeftArrow);
        Step(KeyCode.DownArrow);
        Step(KeyCode.RightArrow);
        Assert.True(UI_MenuSystem.instance.uiCam.GetComponent<Colorblind>().enabled);
        Step(KeyCode.DownArrow);
        Assert.Contains(UnitySheetsData.Copy.txt_ui_challengeMode_warning.GetCopy(), Texts());
        Step(KeyCode.RightArrow);
        Step(KeyCode.Escape);
        Assert.IsType<UI_Screen_ModeSelect>(Harness.Screen);

        // The boot keeps data, so every choice must come back from storage.
        BootToModeSelect(keepData: true);
        Assert.Equal(DTranslation.Language.ES, DTranslation.currentLanguage);
        Assert.Equal(7, UserDataManager.PrimaryUser.GetInt("musicVol", 5));
        Assert.True(GE_Settings.subtitlesEnabled);
        Assert.False(GE_Settings.controllerVibration);
        Assert.True(GE_Settings.colorblindMode);
        Assert.Equal(ChallengeMode.Slippery, GE_Settings.challengeMode);
        Step(KeyCode.Tab);
        Assert.Equal(7, Item(UnitySheetsData.Copy.txt_ui_musicvol.GetCopy()).currentCycleIndex);
        Assert.True(UI_MenuSystem.instance.uiCam.GetComponent<Colorblind>().enabled);

        // restore defaults: volumes back to the middle, subtitles off
        Button("ActionTriangle");
        // Two frames let the reset write its values before they are read.
        Harness.Frames(2);
        // The fallback is 0 here, so reading 5 proves the reset stored the value.
        Assert.Equal(5, UserDataManager.PrimaryUser.GetInt("musicVol", 0));
        Assert.Equal(0, Item(UnitySheetsData.Copy.txt_ui_subtitles.GetCopy()).currentCycleIndex);
        Assert.False(GE_Settings.subtitlesEnabled);
        NoExceptions();
    }

    [Fact]
    public void SettingsOpensGraphicsAndCreditsAndGoesBackToItsOpener()
    {
        BootToModeSelect();
        // Settings is opened from PARTY's Level Select. Within Settings, eight rows down is
        // Graphics and nine rows down is Credits.
        Step(KeyCode.DownArrow);
        Step(KeyCode.Return);
        Step(KeyCode.Tab);
        Step(KeyCode.DownArrow, 8);
        Step(KeyCode.Return);
        Assert.IsType<UI_Screen_Graphics>(Harness.Screen);
        Step(KeyCode.Escape);
        Assert.IsType<UI_Screen_Settings>(Harness.Screen);

        Step(KeyCode.DownArrow, 9);
        Step(KeyCode.Return);
        Assert.IsType<UI_Screen_EndCredits>(Harness.Screen);
        // 100 seconds lets the credits run out, after which they return to Settings on their own.
        Harness.Seconds(100f);
        Assert.IsType<UI_Screen_Settings>(Harness.Screen);

        // Escape from Settings goes back to the screen that opened it, the fourP Level Select, not
        // Mode Select.
        Step(KeyCode.Escape);
        Assert.IsType<UI_Screen_LevelSelect>(Harness.Screen);
        Assert.Equal("fourP", Harness.Screen.customInputVal);
        NoExceptions();
    }

    [Fact]
    public void TheMouseHighlightsOnMovingAndClicksItemsAndPrompts()
    {
        BootToModeSelect();
        UIO_SelectorStackItem party = Item("PARTY");
        // Moving the pointer over an item, with no click, must make it the highlight within a few
        // frames.
        Input.SetMousePosition(UI_MenuSystem.instance.uiCam.WorldToScreenPoint(new Vector3(0f, party.y, 0f)));
        Harness.Frames(3);
        Assert.Same(party, Highlighted());

        Click(new Vector3(0f, Item("VAULT").y, 0f));
        Assert.IsType<UI_Screen_VaultSelect>(Harness.Screen);
        // A prompt is found by the name "BUTTON AREA: " followed by its localized label text.
        Click(UI_MenuSystem.ButtonPrompts.GetComponentsInChildren<MGUIObject>().First(o => o.name == "BUTTON AREA: " + UnitySheetsData.Copy.txt_ui_back.GetCopy()).transform.position);
        Assert.IsType<UI_Screen_ModeSelect>(Harness.Screen);
        NoExceptions();
    }
}
