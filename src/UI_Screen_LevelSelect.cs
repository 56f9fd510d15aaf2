/*
 * Builds the level-select list for a playlist chosen by the tag passed in customInputVal, and
 * starts the game with the chosen level when the screen closes. createScreenArrangement picks two-
 * or four-player mode from the tag and places the header icons, which include extra challenge
 * icons once any challenge level is done. It then adds the masking planes and a loading animation
 * and starts PopulateLevelListRoutine. That routine creates the buttons across frames, while
 * constructingList blocks handleX, handleCircle and handleSelectButton. selectLevel stores the
 * index and closes the screen, and setState turns that close into GE_Engine.startGame. Update runs
 * a d-pad unlock code, types out the loading text and eases the list so the focused button stays
 * in view.
 */
using Rewired;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Text;
using UnityEngine;


public class UI_Screen_LevelSelect : UI_Screen_DeathSquared_Base {
    private GAMETYPE _gameType;
    /// <summary>
    /// Y of the first button when the list was built; ScrollToSelected stops moving the container
    /// down once the first button is no longer above this height.
    /// </summary>
    float _topObjectAnchorY = 0;
    private List<DLevel> levels = new List<DLevel>();
    List<MGUIObject> _levelObjects = new List<MGUIObject>();
    MGBaseObject _btnContainer;

    MGUIObject contentContainer;
    MGUIObject loadingContainer;
    MGTextField loadingText;
    int loadingTextState;
    float loadingStateTimer;

    MGUIObject _maskFrame;
    MGUIObject _maskFrameBottom;

    /// <summary>
    /// Step index into the d-pad code checked by progressUnlockSequence. The timer below is
    /// refilled to 2.5 s on every direction input, and Update resets the step to 0 when it runs
    /// out.
    /// </summary>
    int _unlockSequence = 0;
    float _unlockSequencetimer = 0;

    private Coroutine listConstructRoutine;

    /// <summary>
    /// -1 means no level is chosen. selectLevel stores a button's index here, and setState starts
    /// that level only when the value is above -1.
    /// </summary>
    int _pendingLevelSelected = -1;
    bool constructingList;
    public static bool is4p = false;
    int loadingTextLength;
    /// <summary>
    /// Fraction of the remaining scroll distance applied in each Update.
    /// </summary>
    float _scrollSpeedLerp = 0.2f;
    MGUIObject loadingTextCaret;
    float blinkTimer = 0;
    /// <summary>
    /// Playlist tag taken from customInputVal. It selects the levels and the player count, decides
    /// whether lock rules apply (only for "twoP" and "fourP") and sets where back leads. An empty
    /// customInputVal leaves the previous value, which is initially empty.
    /// </summary>
    string listTag = string.Empty;
    float _blinkLength = 0.4f;

    public UI_Screen_LevelSelect() {
    }

    public override void init() {
        base.init();
        playForwardSound = false;
    }

    protected override void createScreenArrangement() {
        screenName = UnitySheetsData.Copy.txt_ui_selectLevel.GetCopy();
        base.createScreenArrangement();

        Cursor.visible = true;

        loadingTextLength = 0;
        blinkTimer = 0;
        loadingStateTimer = 0;

        UI_MenuSystem.ButtonPrompts.HideButtonPrompts();

        createNumControllersDisplay();

        // Cleared so that a selection left from an earlier opening cannot start a game when this
        // screen closes.
        _pendingLevelSelected = -1;
        createSelectionBar();
        // Hidden until PopulateLevelListRoutine has built every button and shows it again.
        _selectionBar.gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(customInputVal)) {
            listTag = customInputVal;
        }

        _logController = true;

        contentContainer = createObj<MGUIObject>("Content");
        loadingContainer = createObj<MGUIObject>("Loading");

        // Any container from an earlier arrangement is destructed first, and focus is reset so the
        // routine picks it afresh.
        if (_btnContainer != null) {
            _btnContainer.destruct();
        }
        _btnContainer = createObj("btnContainer");
        _btnContainer.transform.SetParent(contentContainer.transform);
        _currentControllerObj = null;

        levels.Clear();
        _levelObjects.Clear();
        // Any tag containing "4" or "four" selects four-player. Everything else, including an
        // empty string, is two-player.
        if (listTag.Contains("4") || listTag.Contains("four")) {
            _gameType = GAMETYPE.fourP;
        }
        else {
            _gameType = GAMETYPE.twoP;
        }
        levels = DLevel.GetLevelPlaylist(listTag);

        // When the primary user has finished any level with a challenge, the header also shows
        // three challenge icons, and the time and skull icons shift left to make room; four-player
        // layouts use their own offsets.
        var runForChallenge = GE_Settings.getHasCompletedAnyLevelWithChallenge(UserDataManager.primaryUserId);

        // Show the level time emblem
        var emblem = createSprite("gTimeIcon");
        emblem.setColor(Color.white);
        emblem.s = 1f;
        if (!runForChallenge) {

            if (_gameType == GAMETYPE.twoP) {
                // Example for two players without challenges: the time icon sits at leftBorder +
                // leftPadding + GetScaled(875) + its full width, while the skull adds only the
                // time icon's half width to GetScaled(1100).
                emblem.x = leftBorder + leftPadding + GetScaled(875) + emblem.w;
            }
            else {
                emblem.x = leftBorder + leftPadding + GetScaled(700) + emblem.w;
            }
        }
        else {
            if (_gameType == GAMETYPE.twoP) {
                emblem.x = leftBorder + leftPadding + GetScaled(700) + emblem.w;
            }
            else {
                emblem.x = leftBorder + leftPadding + GetScaled(650) + emblem.w;
            }
        }
        emblem.y = 520;
        emblem.z = -270f;
        emblem.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
        emblem.transform.SetParent(contentContainer.transform);

        MGUIObject deathsImage = createSprite("gSkullIcon");
        deathsImage.setColor(Color.white);
        deathsImage.s = 1f;
        if (!runForChallenge) {
            if (_gameType == GAMETYPE.twoP) {
                deathsImage.x = leftBorder + leftPadding + GetScaled(1100) + emblem.w2;
            }
            else {
                deathsImage.x = leftBorder + leftPadding + GetScaled(900) + emblem.w2;
            }
        }
        else {
            if (_gameType == GAMETYPE.twoP) {
                deathsImage.x = leftBorder + leftPadding + GetScaled(900) + emblem.w2;
            }
            else {
                deathsImage.x = leftBorder + leftPadding + GetScaled(825) + emblem.w2;
            }
        }
        deathsImage.y = 520;
        deathsImage.z = -270f;
        deathsImage.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);

        deathsImage.transform.SetParent(contentContainer.transform);


        if (runForChallenge) {
            MGUIObject slipperyImage = createSprite("gChallengeSlippery");
            slipperyImage.setColor(Color.white);
            slipperyImage.s = 1f;
            if (_gameType == GAMETYPE.twoP) {
                slipperyImage.x = leftBorder + leftPadding + GetScaled(1177) + emblem.w2;
            }
            else {
                slipperyImage.x = leftBorder + leftPadding + GetScaled(1277) + emblem.w2;
            }
            slipperyImage.y = 520;
            slipperyImage.z = -270f;
            slipperyImage.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);

            slipperyImage.transform.SetParent(contentContainer.transform);


            MGUIObject oldTimeyImage = createSprite("gChallengeOldTimey");
            oldTimeyImage.setColor(Color.white);
            oldTimeyImage.s = 1f;
            if (_gameType == GAMETYPE.twoP) {
                oldTimeyImage.x = leftBorder + leftPadding + GetScaled(1252) + emblem.w2;
            }
            else {
                oldTimeyImage.x = leftBorder + leftPadding + GetScaled(1352) + emblem.w2;
            }
            oldTimeyImage.y = 520;
            oldTimeyImage.z = -270f;
            oldTimeyImage.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);

            oldTimeyImage.transform.SetParent(contentContainer.transform);


            MGUIObject bombRainImage = createSprite("gChallengeBombRain");
            bombRainImage.setColor(Color.white);
            bombRainImage.s = 1f;
            if (_gameType == GAMETYPE.twoP) {
                bombRainImage.x = leftBorder + leftPadding + GetScaled(1327) + emblem.w2;
            }
            else {
                bombRainImage.x = leftBorder + leftPadding + GetScaled(1427) + emblem.w2;
            }
            bombRainImage.y = 520;
            bombRainImage.z = -270f;
            bombRainImage.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
            bombRainImage.transform.SetParent(contentContainer.transform);
        }

        // Masking planes
        {
            // Both masking planes sit at z -200, one above and one below the list area. The top
            // plane's lower edge sets where the first row goes, and the bottom plane's upper edge
            // sets the scroll limit in ScrollToSelected.
            _maskFrame = createObj<MGUIObject>(DSAssets.UIPrefabs.MaskingPlane);
            _maskFrame.s = 2100f;
            _maskFrame.sx = 5000f;
            _maskFrame.sy = 350f;
            _maskFrame.z = -200f;
            _maskFrame.y = 635f;

            _maskFrameBottom = createObj<MGUIObject>(DSAssets.UIPrefabs.MaskingPlane);
            _maskFrameBottom.s = 2100f;
            _maskFrameBottom.sx = 5000f;
            _maskFrameBottom.sy = 635f;
            _maskFrameBottom.z = -200f;
            _maskFrameBottom.y = -719f;
        }

        MGUIObject loaderIcon = createSprite("Loader");
        loaderIcon.GetComponent<MGSpriteComponent>().framerate = 0.5f;
        loaderIcon.GetComponent<MGSpriteComponent>().loopAnimation = true;
        loaderIcon.transform.SetParent(loadingContainer.transform);
        loaderIcon.ly += loaderIcon.h2;

        loadingTextState = 0;
        loadingStateTimer = 0;
        loadingText = createText(UnitySheetsData.Copy.txt_ui_loading.GetCopy(), DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DTranslation.GetMediumFont());
        loadingText.transform.SetParent(loadingContainer.transform);
        // The text is centred while it holds the full loading copy so its width is known, then
        // emptied so Update can type it back in one character at a time.
        loadingText.lx = -loadingText.w2;
        loadingText.ly = loaderIcon.ly - loaderIcon.h2 - loadingText.h;
        loadingText.setString(string.Empty);


        loadingTextCaret = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        loadingTextCaret.transform.SetParent(loadingContainer.transform);
        loadingTextCaret.setColor(DSColors.UIYellow);
        loadingTextCaret.sx = 15;
        loadingTextCaret.sy = 65;
        loadingTextCaret.sz = 1;
        loadingTextCaret.ly = loadingText.ly;
        loadingTextCaret.z = -1;

        // The list is built over several frames; the coroutine handle is kept in
        // listConstructRoutine.
        listConstructRoutine = StartCoroutine(PopulateLevelListRoutine());
    }

    /// <summary>
    /// Creates one UIO_LevelSelectButton per level, one per frame, stacking them downward and
    /// deciding which are unlocked, clickable and focused. Content stays hidden and input stays
    /// blocked until the loop ends. After that the prompts are added and the list scrolls straight
    /// to the focused button.
    /// </summary>
    IEnumerator PopulateLevelListRoutine() {
        constructingList = true;

        // build list
        float yStack = _maskFrame.y - _maskFrame.h2 - lineHeight / 2; ;

        UIO_LevelSelectButton firstLevel = null;
        bool prevLevelPassed = false;

        // Lists of fewer than 30 levels hide the loading display at once; longer lists show it
        // while the buttons are made.
        if (levels.Count < 30) {
            loadingContainer.gameObject.SetActive(false);
        }

        contentContainer.gameObject.SetActive(false);
        bool reachedLastUnlockedLevel = false;

        int highestLevelCompleted = UserDataManager.PrimaryUser.GetInt("playListHighestLevelCompleted_" + listTag, 0) + 1;
        for (int i = 0; i < levels.Count; i++) {
            DLevel level = levels[i];
            int baseOneNum = i + 1;
            // Two-digit label: index 6 gives "07", and index 11 gives "12".
            string levelNumber = baseOneNum > 9 ? baseOneNum.ToString() : "0" + baseOneNum.ToString();
            string levelTitle = level.displayName;

            UIO_LevelSelectButton lvlBtn = createObj<UIO_LevelSelectButton>(level.prefabName);

            // A level starts out unlocked if it is the first one or the previous one has a
            // recorded time above 0.
            bool unlocked = prevLevelPassed || i == 0;

            if (reachedLastUnlockedLevel) {
                unlocked = false;
            }


            // The first level without a time stays unlocked but sets reachedLastUnlockedLevel,
            // which locks every level after it. With times [done, done, none, done], levels 1 to 3
            // are unlocked and level 4 is locked even though it was completed.
            if (!reachedLastUnlockedLevel) {
                bool hasCompleted = GE_Settings.getLevelTime(level.prefabName, UserDataManager.primaryUserId) > 0;
                if (!hasCompleted) {
                    reachedLastUnlockedLevel = true;
                }
            }

            // this allows us to share the play button between the short-campaign, maze, firstBoss scenarios
            // where every level is interactive
            if (listTag != "twoP" && listTag != "fourP") {
                unlocked = true;
            }

            // The Un-lockening!
            if (UserDataManager.PrimaryUser.GetInt("UnlockAllLevels", 0) == 1) {
                unlocked = true;
            }

            lvlBtn.setLevelData(baseOneNum, levelNumber, levelTitle, level, _gameType, unlocked);

            lvlBtn.x = (leftBorder + leftPadding);
            lvlBtn.y = yStack;
            lvlBtn.levelIndex = i;

            yStack -= lineHeight + lineGap;

            lvlBtn.transform.parent = _btnContainer.transform;

            {
                // Every button joins the controller objects, locked or not, so focus can move onto
                // it; only unlocked buttons get the selectLevel handler below.
                addToControllerObjects(lvlBtn);
                if (i == 0) {
                    _topObjectAnchorY = lvlBtn.y;
                }
            }

            if (unlocked) {
                // The list index is passed as the interaction's integer value, which selectLevel
                // reads back.
                setObjectInteraction(lvlBtn, selectLevel, MGUIInteraction.interactionPhase.up, 1.1f, string.Empty, i);
            }

            // Focus defaults to the first button created and moves to whichever button matches the
            // stored lastLevel prefab name.
            if (_currentControllerObj == null) {
                _currentControllerObj = lvlBtn;
            }

            // Ensure we focus the last level the user attempted, not the last one they completed
            if (UserDataManager.PrimaryUser.GetString("lastLevel", string.Empty) == level.prefabName) {
                _currentControllerObj = lvlBtn;
            }


            _levelObjects.Add(lvlBtn);

            // Read after this button is set up, so it feeds the next iteration's unlock test.
            prevLevelPassed = GE_Settings.getLevelTime(level.prefabName, UserDataManager.primaryUserId) > 0;

            if (i == 0) {
                firstLevel = lvlBtn;
            }

            // Yields one frame per level, so a 40-level list takes 40 frames to build.
            yield return 0;
        }

        contentContainer.gameObject.SetActive(true);
        _selectionBar.gameObject.SetActive(true);
        loadingContainer.gameObject.SetActive(false);

        // Prompt slots 1 and 2 are wired to back and settings only now, after construction has
        // ended.
        UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[] { 0, 1, 4 }, new string[] { UnitySheetsData.Copy.txt_ui_select.GetCopy(), UnitySheetsData.Copy.txt_ui_back.GetCopy(), UnitySheetsData.Copy.txt_ui_settings.GetCopy() }, false);
        UI_MenuSystem.ButtonPrompts.RegisterAction(1, BackClicked);
        UI_MenuSystem.ButtonPrompts.RegisterAction(2, SettingsClicked);

        constructingList = false;

        if (_currentControllerObj == null) {
            _currentControllerObj = firstLevel;
        }
        // A speed of 1 applies the full correction in one step instead of easing.
        ScrollToSelected(1f);
    }

    /// <summary>
    /// Ignores indices beyond the playlist; otherwise it records the level and closes the screen,
    /// which reaches setState below.
    /// </summary>
    void selectLevel(MGUIInteraction uii) {
        if (levels != null && levels.Count > uii.intVal) {
            _pendingLevelSelected = uii.intVal;
            closeScreen();
        }
    }

    protected override void setState(SCREEN_STATE inNewState) {
        // Fires on the transition into closed when a selection is pending. The main state is
        // switched to game before GE_Engine starts the level with this list's tag and player
        // count.
        if (inNewState == SCREEN_STATE.closed && inNewState != _screenState && _pendingLevelSelected > -1) {
            AppMain.instance.setState(MAINSTATE.game);


            GE_Engine.instance.startGame(_gameType, _pendingLevelSelected, listTag);
        }

        base.setState(inNewState);
    }

    protected override void handleCircle() {
        if (constructingList) {
            return;
        }

        base.handleCircle();

        // The "twoP" and "fourP" lists return to mode select; every other tag returns to vault
        // select.
        if (listTag == "fourP" || listTag == "twoP") {
            UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>();
        }
        else {
            //go to vaultselect 
            UI_MenuSystem.instance.openUIScreen<UI_Screen_VaultSelect>();
        }
    }

    protected override void handleSelectButton() {
        if (constructingList) {
            return;
        }

        // Hands this screen and its tag to the settings screen's static fields before opening it.
        UI_Screen_Settings.previousScreen = this;
        UI_Screen_Settings.prevScreenCustomInputVal = listTag;
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>(string.Empty);
    }

    protected override void handleX(int userId = -1) {
        if (constructingList == false) {
            base.handleX(userId);
        }
    }

    /// <summary>
    /// Advances _unlockSequence when dir matches the expected step of up, up, down, down, right,
    /// left, right, left, down. Any other direction falls through and resets the step to 0, and
    /// that input does not count as a first step. The ninth correct input sets UnlockAllLevels,
    /// plays the win sound and reopens mode select.
    /// </summary>
    private void progressUnlockSequence(Vector2 dir) {
        _unlockSequencetimer = 2.5f;
        switch (_unlockSequence) {
            case 0: if (dir.y > 0) { _unlockSequence++; return; } break;
            case 1: if (dir.y > 0) { _unlockSequence++; return; } break;
            case 2: if (dir.y < 0) { _unlockSequence++; return; } break;
            case 3: if (dir.y < 0) { _unlockSequence++; return; } break;
            case 4: if (dir.x > 0) { _unlockSequence++; return; } break;
            case 5: if (dir.x < 0) { _unlockSequence++; return; } break;
            case 6: if (dir.x > 0) { _unlockSequence++; return; } break;
            case 7: if (dir.x < 0) { _unlockSequence++; return; } break;
            case 8:
                if (dir.y < 0) {
                    Debug.Log("UNLOCKED LEVELS");
                    MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.win);
                    UserDataManager.PrimaryUser.SetInt("UnlockAllLevels", 1);
                    UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>();
                }
                break;
        }
        _unlockSequence = 0;
    }
    public override void Update() {
        base.Update();

        // More than 2.5 s without a direction input abandons a partly entered sequence.
        _unlockSequencetimer -= MGTime.deltaTime;
        if (_unlockSequencetimer < 0)
            _unlockSequence = 0;

        // D-pad presses from every Rewired player and the keyboard arrows both feed the same
        // sequence.
        foreach (var player in Rewired.ReInput.players.AllPlayers) {
            if (player.GetButtonDown("dpadLeft")) progressUnlockSequence(new Vector2(-1, 0));
            if (player.GetButtonDown("dpadRight")) progressUnlockSequence(new Vector2(1, 0));
            if (player.GetButtonDown("dpadUp")) progressUnlockSequence(new Vector2(0, 1));
            if (player.GetButtonDown("dpadDown")) progressUnlockSequence(new Vector2(0, -1));
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow)) progressUnlockSequence(new Vector2(-1, 0));
        if (Input.GetKeyDown(KeyCode.RightArrow)) progressUnlockSequence(new Vector2(1, 0));
        if (Input.GetKeyDown(KeyCode.UpArrow)) progressUnlockSequence(new Vector2(0, 1));
        if (Input.GetKeyDown(KeyCode.DownArrow)) progressUnlockSequence(new Vector2(0, -1));

        if (!constructingList) {
            ScrollToSelected(_scrollSpeedLerp);
        }
        else {
            loadingStateTimer += MGTime.deltaTime;
            if (loadingStateTimer >= 0.01f) {
                // Adds one character of the loading copy whenever at least 0.01 s has passed, so
                // at most one per frame, clamped at the full length.
                loadingTextLength = Mathf.Clamp(loadingTextLength + 1, 0, UnitySheetsData.Copy.txt_ui_loading.GetCopy().Length);

                loadingText.setString(UnitySheetsData.Copy.txt_ui_loading.GetCopy().Substring(0, loadingTextLength));

                loadingStateTimer = 0;
            }
            //blinky
            {
                blinkTimer += MGTime.deltaTime;
                // The caret toggles visibility every 0.4 s and follows the rendered text's right
                // edge plus 20 scaled units.
                if (blinkTimer > _blinkLength) {
                    blinkTimer = 0;
                    loadingTextCaret.gameObject.SetActive(!loadingTextCaret.gameObject.activeSelf);
                }

                loadingTextCaret.lx = loadingText.lx + loadingText.rendererWidth + GetScaled(20);
            }
        }
    }

    /// <summary>
    /// Moves _btnContainer vertically so the focused button drifts toward the band between y -300
    /// and 300, by speed times the distance on each call. Does nothing before the screen is open or
    /// built, or with fewer than two buttons.
    /// </summary>
    void ScrollToSelected(float speed) {
        if (!isOpen) {
            return;
        }
        if (_maskFrameBottom == null) {
            // we havnt been created yet;
            return;
        }
        // Scrolling up continues only while the last button is still below this line, one
        // lineHeight above the bottom mask's upper edge.
        var bottomAnchor = _maskFrameBottom.y + _maskFrameBottom.h2 + lineHeight;

        if (_currentControllerObj != null &&
            _levelObjects.Count > 1) {

            //First Obj Y too low
            if ((_currentControllerObj.y > 300) &&
                _levelObjects[0].y > _topObjectAnchorY) // first obj
            {
                // Example: a focused button at y 400 with speed 0.2 lowers the container by 20
                // this frame, and the moves shrink as the button nears 300.
                _btnContainer.y += (300 - _currentControllerObj.y) * speed;
            }

            // Last Obj Y too high
            if (_currentControllerObj.y < -300 &&
            _levelObjects[_levelObjects.Count - 1].y < bottomAnchor) // last obj
            {
                // Mirror case: a focused button below -300 raises the container toward -300.
                _btnContainer.y += (-300 - _currentControllerObj.y) * speed;
            }
        }
    }
}
