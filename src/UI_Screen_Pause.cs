/*
 * Builds and runs the in-game pause menu: a white backdrop, Resume and Exit buttons, the
 * zero-padded level number and level name, a directional light, and colored player models put into
 * decal mode on the UI layer. createScreenArrangement sets all of this up, shows the cursor and
 * pauses voice playback. handleResume and handleExit both unpause time; one reopens the gameplay
 * screen, and the other saves user data and returns to a menu. Update checks the last active
 * Rewired controller each frame and calls RebuildButtonPrompt when its name changes, swapping the
 * decal hint between stick and keyboard icons.
 */
using UnityEngine;
using Rewired;
using System;

public class UI_Screen_Pause : UI_Screen_DeathSquared_Base
{
    /// <summary>
    /// Hint objects built by RebuildButtonPrompt. Each build creates one set, either the sticks or
    /// the arrows with the A/D keys, and any of them left from an earlier build is destroyed first.
    /// </summary>
    private MGTextField decalText;
    private MGUIObject lStickSprite;
    private MGUIObject rStickSprite;

    private MGUIObject lArrowSprite;
    private MGUIObject rArrowSprite;

    private MGUIObject AKeySprite;
    private MGUIObject DKeySprite;

    public override void init()
    {
        base.init();
        // Set after base.init so it replaces whatever the base left in this flag.
        _useScreenOutro = false;
    }

    protected override void createScreenArrangement()
    {
        // Shown for the menu here; handleResume hides it again when play continues.
        Cursor.visible = true;

        // entities
        useLivingHold = false;
        screenName = UnitySheetsData.Copy.txt_ui_testSuspended.GetCopy();
        // useLivingHold and screenName are assigned above, before this call, so they are already
        // in place while the base builds its part of the screen.
        base.createScreenArrangement();
        UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[] { 0, 1 }, new string[] { UnitySheetsData.Copy.txt_ui_select.GetCopy(), UnitySheetsData.Copy.txt_ui_back.GetCopy() });

        MGUIObject _BG = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _BG.s = 10000;
        // With z 100 here, the option stack below is placed at z 90, ten less than the backdrop.
        _BG.z = 100;
        _BG.setColor(Color.white);


        SetLineHeight(MGUIScreenBase.GetScaled(140));
        createSelectionBar();

        UIO_SelectorStack _options = createObj<UIO_SelectorStack>("pause stack");
        // Anchored from the line height set above, so the anchor is 0.675 × GetScaled(140); at a
        // scale of 1 that is 94.5.
        _options.yAnchor = lineHeight * .675f;
        _options.z = _BG.z - 10;

        // resume, exit
        _options.lineHeight = GetScaled(140f);
        _options.gap = GetScaled(25f);
        _options.fontOverride = DTranslation.GetHeavyFont();
        // The larger size override is applied only when the localized heavy font is BlenderHeavy;
        // other fonts keep the stack's own size.
        if (_options.fontOverride == DSAssets.FontLink.BlenderHeavy) _options.fontSizeOverride = DSAssets.FS_H0;
        // Both entries are plain buttons with a single empty value; selecting them calls
        // handleResume or handleExit.
        _options.addToSelectionList(UnitySheetsData.Copy.txt_ui_resume.GetCopy(), "resumeLevel", new string[] { "" },UIO_SelectorStackItem.StackItemType.Button, handleResume);
        _options.addToSelectionList(UnitySheetsData.Copy.txt_ui_exit.GetCopy(), "exitLevel", new string[] { "" }, UIO_SelectorStackItem.StackItemType.Button, handleExit);
        _options.addPositionOffsetAnimation(
            new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0), 
            DSAssets.DSAnimationValues.G_EaseDuration_C, 
            0f, 
            DSAssets.DSCurves.easeOutLong
            );

        // level ident
        int realLevelId = GE_Engine.instance.roomNum + 1;
        // Pads single-digit numbers with a leading zero: roomNum 0 gives 1 and shows "01", while
        // roomNum 9 gives 10 and shows "10".
        string formatLevel = realLevelId > 9 ? realLevelId.ToString() : "0" + realLevelId;

        MGTextField tfLevel = createText(formatLevel, DSAssets.FS_G4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderHeavy);
        tfLevel.x = leftBorder + GetGridLine(1f);
        // Places the number under the screen title. Subtracting GetScaled(-10) adds ten scaled
        // units back, and subtracting the half height h2 puts the vertically centred text just
        // below that point.
        tfLevel.y = _screenTitle.y - _screenTitle.h - GetScaled(-10f) - tfLevel.h2;
        tfLevel.addPositionOffsetAnimation(
            new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0), 
            DSAssets.DSAnimationValues.G_EaseDuration_C, 
            0f, 
            DSAssets.DSCurves.easeOutLong
            );

        // level name
        MGTextField tfName = createText(GE_Engine.instance.currentRoom.level.displayName.ToUpper(), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium, 50);
        // The name starts a scaled 40 units past the right edge of the level number, on the same
        // line.
        tfName.x = tfLevel.x + tfLevel.w + GetScaled(40f);
        tfName.y = tfLevel.y;
        tfName.z = -280;
        tfName.addPositionOffsetAnimation(
    new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0), 
    DSAssets.DSAnimationValues.G_EaseDuration_C,
    0f, 
    DSAssets.DSCurves.easeOutLong
    );


        // A directional light on an empty MGBaseObject, parented to this screen's transform and
        // angled at 70 and 300 degrees.
        Light directionalLight = createObj<MGBaseObject>("").gameObject.AddComponent<Light>();
        directionalLight.gameObject.name = "Pause Light";
        directionalLight.transform.SetParent(transform);
        directionalLight.type = LightType.Directional;
        directionalLight.transform.eulerAngles = new Vector3(70, 300, 0);

        // Builds the first decal hint. While lastControllerName is still empty, neither gamepad
        // check matches, so keyboard icons are used until Update sees a named controller.
        RebuildButtonPrompt();

        // setup chars
        setupDecalSelectorPlayer(1);
        // Players 1 and 2 are always shown; players 3 and 4 are added only in a four-player game.
        setupDecalSelectorPlayer(2);
        if( GE_Engine.instance.currentGameType == GAMETYPE.fourP)
        {
            setupDecalSelectorPlayer(3);
            setupDecalSelectorPlayer(4);
        }
        // Voice lines stay paused until handleResume unpauses them or handleExit stops them.
        MGSoundManager.instance.PauseVoice();
    }

    /// <summary>
    /// Creates one colored player model for slot 1 to 4, in decal mode, scaled to 250 and moved to
    /// the "MGUI" layer. Slots sit 400 units apart on x (-500, -100, 300, 700), and red sits 10
    /// units higher than the rest. Any other number creates nothing. Each model is set up with the
    /// current Rewired joystick count.
    /// </summary>
    private void setupDecalSelectorPlayer (int pnum)
    {
        GE_PlayerBase p = null;
        switch (pnum)
        {
            case 1:
                p = createObj<GE_RedPlayer>(DSAssets.instance.playerPrefabs.playerRed);
                p.interactionColor = INTERACTION_COLOR.red;
                p.isInUI = true;
                p.setDecalMode();
                p.s = 250;
                p.x = -500;
                p.y = bottomBorder + 160;
                p.setupController(ReInput.controllers.joystickCount);
                MGTools.recursiveLayerChange(p.transform, "MGUI");
                break;

            case 2:
                p = createObj<GE_BluePlayer>(DSAssets.instance.playerPrefabs.playerBlue);
                p.interactionColor = INTERACTION_COLOR.blue;
                p.isInUI = true;
                p.setDecalMode();
                p.s = 250;
                p.x = -100;
                p.y = bottomBorder + 150;
                p.setupController(ReInput.controllers.joystickCount);
                MGTools.recursiveLayerChange(p.transform, "MGUI");
                break;
            case 3:
                p = createObj<GE_YellowPlayer>(DSAssets.instance.playerPrefabs.playerYellow);
                p.interactionColor = INTERACTION_COLOR.yellow;
                p.isInUI = true;
                p.setDecalMode();
                p.s = 250;
                p.x = 300;
                p.y = bottomBorder + 150;
                p.setupController(ReInput.controllers.joystickCount);
                MGTools.recursiveLayerChange(p.transform, "MGUI");
                break;
            case 4:
                p = createObj<GE_GreenPlayer>(DSAssets.instance.playerPrefabs.playerGreen);
                p.interactionColor = INTERACTION_COLOR.green;
                p.isInUI = true;
                p.setDecalMode();
                p.s = 250;
                p.x = 700;
                p.y = bottomBorder + 150;
                p.setupController(ReInput.controllers.joystickCount);
                MGTools.recursiveLayerChange(p.transform, "MGUI");
                break;
        }
    }

    private void handleExit(MGUIInteraction obj)
    {
        MGTime.Unpause();
        // The destination defaults to level select. It becomes mode select only when the list is
        // "twoP", the room is the first one, and the primary user's stored time for that room is
        // zero or below.
        string _levelList = GE_Engine.CurrentLevelList;
        Type ReturnScreenType = typeof(UI_Screen_LevelSelect);
        if(_levelList == "twoP" && GE_Engine.instance.roomNum == 0 && GE_Settings.getLevelTime(GE_Engine.instance.currentRoom.name, UserDataManager.primaryUserId) <= 0)
        {
            ReturnScreenType = typeof(UI_Screen_ModeSelect);
        }
        MGSoundManager.instance.StopVoice();
        // Saves data for every user playing the current game type before the state change leaves
        // the level.
        UserDataManager.SaveUserData(GE_Settings.GetPlayingUsers(GE_Engine.CurrentGameType).ToArray());
        AppMain.instance.setState(MAINSTATE.menu, ReturnScreenType, _levelList);
    }

    /// <summary>
    /// The null default lets handleCircle call this without an interaction. It restores the
    /// characters, time, subtitles and voice, opens the gameplay screen, and hides the cursor that
    /// createScreenArrangement showed.
    /// </summary>
    private void handleResume(MGUIInteraction obj = null)
    {
        GE_Engine.instance.ResumeCharacters();
        MGTime.Unpause();
        if (UIO_Subtitles.Instance != null) UIO_Subtitles.Instance.UnhideSubtitles();
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Gameplay>();
        MGSoundManager.instance.UnPauseVoice();
        Cursor.visible = false;
    }

    protected override void handleCircle()
    {
        base.handleCircle();
        // The circle button acts like Resume once the base handling has run.
        handleResume();
    }

    /// <summary>
    /// Destroys every hint object from an earlier build, of either kind, then builds the set that
    /// matches lastControllerName. A name containing "XInput" or "Sony" gets stick icons; any other
    /// name gets arrow and A/D key icons. In both cases the first row sits 30 scaled units above
    /// the label and the second row 40 below it.
    /// </summary>
    void RebuildButtonPrompt()
    {
        if (decalText != null) decalText.destruct();
        if (lStickSprite != null) lStickSprite.destruct();
        if (rStickSprite != null) rStickSprite.destruct();

        if (lArrowSprite != null) lArrowSprite.destruct();
        if (rArrowSprite != null) rArrowSprite.destruct();

        if (AKeySprite != null) AKeySprite.destruct();
        if (DKeySprite != null) DKeySprite.destruct();

        decalText = createText(UnitySheetsData.Copy.txt_ui_decal.GetCopy(), DSAssets.FS_H5, MGTextField.hAlign.right, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, font: DTranslation.GetMediumFont());

        if (lastControllerName.Contains("XInput") || lastControllerName.Contains("Sony"))
        {
            decalText.lx = rightBorder - GetScaled(125f);
            decalText.ly = bottomBorder + decalText.h2 + GetScaled(75f);

            lStickSprite = createSprite<MGUIObject>("btnStickL");
            lStickSprite.LPZ();
            lStickSprite.s = 1.5f;
            lStickSprite.lx = decalText.lx + lStickSprite.w;
            lStickSprite.ly = decalText.ly + GetScaled(30);

            rStickSprite = createSprite<MGUIObject>("btn_StickR");
            rStickSprite.LPZ();
            rStickSprite.s = 1.5f;
            rStickSprite.lx = lStickSprite.lx;
            rStickSprite.ly = decalText.ly - GetScaled(40f);
        }
        else
        {
            // The label sits 200 scaled units in from the right edge instead of 125, which leaves
            // room for two icons side by side.
            decalText.lx = rightBorder - GetScaled(200f);
            decalText.ly = bottomBorder + decalText.h2 + GetScaled(75f);

            lArrowSprite = createSprite<MGUIObject>("gKeyboardLArrow");
            lArrowSprite.LPZ();
            lArrowSprite.s = 0.75f;
            lArrowSprite.lx = decalText.lx + lArrowSprite.w;
            lArrowSprite.ly = decalText.ly + GetScaled(30);

            rArrowSprite = createSprite<MGUIObject>("gKeyboardRArrow");
            rArrowSprite.LPZ();
            rArrowSprite.s = 0.75f;
            // Centre-to-centre spacing of both half widths plus 10 leaves a scaled 10-unit gap
            // between the two icons; the D key below uses the same rule.
            rArrowSprite.lx = lArrowSprite.lx + lArrowSprite.w2 + rArrowSprite.w2 + GetScaled(10f);
            rArrowSprite.ly = lArrowSprite.ly;

            AKeySprite = createSprite<MGUIObject>("gKeyboardA");
            AKeySprite.LPZ();
            AKeySprite.s = 0.75f;
            AKeySprite.lx = lArrowSprite.lx;
            AKeySprite.ly = decalText.ly - GetScaled(40f);

            DKeySprite = createSprite<MGUIObject>("gKeyboardD");
            DKeySprite.LPZ();
            DKeySprite.s = 0.75f;
            DKeySprite.lx = AKeySprite.lx + AKeySprite.w2 + DKeySprite.w2 + GetScaled(10f);
            DKeySprite.ly = AKeySprite.ly;
        }       
    }

    /// <summary>
    /// Name seen on the previous Update; starts empty.
    /// </summary>
    private string lastControllerName = string.Empty;

    public override void Update()
    {
        base.Update();
        // Escape is routed to the base start-button handling.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            handleStartBtn();
        }

        // Comparing with the previous frame's name means the hint is rebuilt only when the active
        // controller changes, not every frame.
        string lcn = lastControllerName;
        lastControllerName = ReInput.controllers.GetLastActiveController().name;
        if (lastControllerName != lcn) RebuildButtonPrompt();
    }
}
