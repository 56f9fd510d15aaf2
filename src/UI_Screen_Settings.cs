/*
 * Builds the settings menu as one selector stack: language, three volume sliders, toggles for
 * subtitles, vibration, colorblind mode and challenge mode, a graphics button and, when a UI room
 * exists, a credits button. Items are looked up again by their localized label, which is why the
 * labels are kept in fields. Each Update copies the slider positions into the primary user's data.
 * That data is saved when the circle button returns to the screen stored in previousScreen.
 * Changing language reloads the whole screen, and a red warning flickers beside the challenge item
 * while it is selected.
 */
using UnityEngine;

public class UI_Screen_Settings : UI_Screen_DeathSquared_Base
{
    private MGTextField _mainTitle;
    UIO_SelectorStack _options;
    /// <summary>
    /// previousScreen must be set before this screen is left with circle, because its type is
    /// reopened there; the input value is passed along once and then cleared.
    /// </summary>
    public static UI_Screen_DeathSquared_Base previousScreen = null;
    public static string prevScreenCustomInputVal = string.Empty;


    // default value labels
    string musicVolLabel;
    string sfxVolLabel;
    string diaVolLabel;
    string subsLabel;
    /// <summary>
    /// The challenge item and its warning text; isShowingChallengeRolloverText caches the item's
    /// last selected state so that Update acts only on changes.
    /// </summary>
    UIO_SelectorStackItem challengeSelectionItem;
    MGTextField challengeRolloverText;
    bool isShowingChallengeRolloverText = false;

    public override void init()
    {
        base.init();
    }

    float dialogueDelay = 10;

    protected override void createScreenArrangement()
    {
        Debug.Log(DTranslation.currentLanguage.ToString());

        // titles
        screenName = UnitySheetsData.Copy.txt_ui_settings.GetCopy();
        base.createScreenArrangement();
        // Prompts 0, 1 and 3 are labelled select, back and defaults; the registered actions call
        // BackClicked and RestoreDefaultSettings.
        UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[] {0, 1, 3 }, new string[] { UnitySheetsData.Copy.txt_ui_select.GetCopy(), UnitySheetsData.Copy.txt_ui_back.GetCopy(), UnitySheetsData.Copy.txt_ui_defaults.GetCopy() });
        UI_MenuSystem.ButtonPrompts.RegisterAction(1, BackClicked);
        UI_MenuSystem.ButtonPrompts.RegisterAction(2, RestoreDefaultSettings);
        createNumControllersDisplay();


        SetLineHeight(GetScaled(75f));
        createSelectionBar();
        
        // The white backdrop is created only when there is no UI room behind the menu; the credits
        // button further down is added only when there is one.
        if(!UI_MenuSystem.instance.UIRoomExists)
        {
            MGUIObject _BG = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
            _BG.s = 10000;
            _BG.z = 100;
            _BG.setColor(Color.white);
        }


        _options = createObj<UIO_SelectorStack>("options stack");
        _options.fontOverride = DTranslation.GetMediumFont();
        // Added to whatever size the stack already holds, so the text size follows the language's
        // modifier.
        _options.fontSizeOverride += DTranslation.GetSubtitleSizeModifier();

        _options.yAnchor = topBorder - headerHeight + GetScaled(40);

        musicVolLabel = UnitySheetsData.Copy.txt_ui_musicvol.GetCopy();
        sfxVolLabel = UnitySheetsData.Copy.txt_ui_sxfvol.GetCopy();
        diaVolLabel = UnitySheetsData.Copy.txt_ui_diavol.GetCopy();
        subsLabel = UnitySheetsData.Copy.txt_ui_subtitles.GetCopy();

        _options.lineHeight = MGUIScreenBase.GetScaled(70f);
        _options.gap = 0f;

        // The language toggle starts at the index equal to the current language's enum value, so
        // the order of GetLanguageList has to follow that enum.
        _options.addToSelectionList(UnitySheetsData.Copy.txt_ui_language.GetCopy(), "userLanguage", DTranslation.GetLanguageList(),
            UIO_SelectorStackItem.StackItemType.Toggle, null, cycleIndex: (int)DTranslation.currentLanguage);
        _options.getItemByName(UnitySheetsData.Copy.txt_ui_language.GetCopy()).onCycle += OnLanguageCycled;
        // Each volume slider has 11 steps and stores the step index, not the value: the default
        // index 5 shows "0.5" and index 10 shows "1".
        _options.addToSelectionList(musicVolLabel, "musicVol",
            new string[] { "0", "0.1", "0.2", "0.3", "0.4", "0.5", "0.6", "0.7", "0.8", "0.9", "1" }, UIO_SelectorStackItem.StackItemType.Slider, cycleIndex: UserDataManager.PrimaryUser.GetInt("musicVol", 5));
        _options.addToSelectionList(sfxVolLabel, "sfxVol",
            new string[] { "0", "0.1", "0.2", "0.3", "0.4", "0.5", "0.6", "0.7", "0.8", "0.9", "1" }, UIO_SelectorStackItem.StackItemType.Slider, cycleIndex: UserDataManager.PrimaryUser.GetInt("sfxVol", 5));
        _options.addToSelectionList(diaVolLabel, "narrationVol",
            new string[] { "0", "0.1", "0.2", "0.3", "0.4", "0.5", "0.6", "0.7", "0.8", "0.9", "1" }, UIO_SelectorStackItem.StackItemType.Slider, cycleIndex: UserDataManager.PrimaryUser.GetInt("narrationVol", 5));
          // Fetched through the same localized text as diaVolLabel, so this finds the dialogue
          // slider.
          _options.getItemByName(UnitySheetsData.Copy.txt_ui_diavol.GetCopy()).cycleVoiceID = "DS_sound_check";

        string _on = UnitySheetsData.Copy.txt_ui_on.GetCopy();
        string _off = UnitySheetsData.Copy.txt_ui_off.GetCopy();
        int _subtitlesIndex = 0;
        // Toggles use index 0 for off and 1 for on, taken from the current settings.
        if (GE_Settings.subtitlesEnabled) _subtitlesIndex = 1;
        _options.addToSelectionList(subsLabel, "subtitles",
            new string[] { _off, _on }, UIO_SelectorStackItem.StackItemType.Toggle, cycleIndex: _subtitlesIndex);

        int _vibrationIndex = GE_Settings.controllerVibration ? 1 : 0;
        _options.addToSelectionList(UnitySheetsData.Copy.txt_ui_vib.GetCopy(), "controllerVibration",
        new string[] { _off, _on }, UIO_SelectorStackItem.StackItemType.Toggle, cycleIndex: _vibrationIndex);

        int _colorblindIndex = GE_Settings.colorblindMode ? 1 : 0;
        _options.addToSelectionList(UnitySheetsData.Copy.txt_ui_colorblind.GetCopy(), "colorblindMode",
            new string[] { _off, _on }, UIO_SelectorStackItem.StackItemType.Toggle, cycleIndex: _colorblindIndex);

        // The enum value is used as an index into the list below, so the list order (off,
        // slippery, old timey, bomb rain, all) has to match the enum.
        int _challengeModeIndex = (int)GE_Settings.challengeMode;

        string[] _arrayChallengeModes = new string[] { _off, UnitySheetsData.Copy.txt_ui_challengeMode_slippery.GetCopy(), UnitySheetsData.Copy.txt_ui_challengeMode_oldTimey.GetCopy(), UnitySheetsData.Copy.txt_ui_challengeMode_bombRain.GetCopy(), UnitySheetsData.Copy.txt_ui_challengeMode_all.GetCopy() };
        challengeSelectionItem = _options.addToSelectionList(UnitySheetsData.Copy.txt_ui_challengeMode.GetCopy(), "challengeMode",
            _arrayChallengeModes, UIO_SelectorStackItem.StackItemType.Toggle, cycleIndex: _challengeModeIndex);

        string _challengeWarning = UnitySheetsData.Copy.txt_ui_challengeMode_warning.GetCopy();
        challengeRolloverText = _options.createText(_challengeWarning, DSAssets.FS_B2, MGTextField.hAlign.right, MGTextField.vAlign.center, DSColors.UIRed, font: DTranslation.GetMediumFont() );
        // Created on the option stack at the challenge item's height, right aligned near the right
        // edge, and hidden until the item is selected.
        challengeRolloverText.y = challengeSelectionItem.y;
        challengeRolloverText.x = rightBorder - GetScaled(25f);
        challengeRolloverText.gameObject.SetActive(false);

        _options.addToSelectionList(UnitySheetsData.Copy.txt_ui_graphics.GetCopy(), "graphicsLevel", new string[] { "" }, 
            UIO_SelectorStackItem.StackItemType.Button, handleGraphics);

        if(UI_MenuSystem.instance.UIRoomExists) _options.addToSelectionList(UnitySheetsData.Copy.txt_ui_credits.GetCopy(), "credits", new string[] { "" },
            UIO_SelectorStackItem.StackItemType.Button, handleCredits);

        _options.selectionID = "MUSIC VOLUME";
        _options.addPositionOffsetAnimation(
            new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0),
            DSAssets.DSAnimationValues.G_EaseDuration_C,
            0f, 
            DSAssets.DSCurves.easeOutLong
            );
    }

    private void handleGraphics(MGUIInteraction obj)
    {
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Graphics>();
    }

    private void handleCredits(MGUIInteraction uii)
    {
        // Credits are opened with "settings" as their input.
        UI_MenuSystem.instance.openUIScreen<UI_Screen_EndCredits>("settings");
    }

    protected override void handleCircle()
    {
        base.handleCircle();
        // Stops any voice playing, saves the primary user's data, then reopens the previous screen
        // with its stored input. That input is cleared afterwards, so it is used only once.
        MGSoundManager.instance.StopVoice();
        UserDataManager.SaveUserData(UserDataManager.primaryUserId);
        UI_MenuSystem.instance.openUIScreen(previousScreen.GetType(), prevScreenCustomInputVal);
        prevScreenCustomInputVal = string.Empty;
    }

    protected override void handleTriangle()
    {
        base.handleTriangle();
        RestoreDefaultSettings();
    }

    /// <summary>
    /// Resets only the three volume sliders to index 5 (0.5) and subtitles to off; language,
    /// vibration, colorblind and challenge settings are left as they are. Subtitles are written to
    /// user data at once, while the volume indices reach it on the next Update.
    /// </summary>
    void RestoreDefaultSettings()
    {
        _options.getItemByName(musicVolLabel).SetCycleIndex( 5 );
        _options.getItemByName(sfxVolLabel).SetCycleIndex(5);
        _options.getItemByName(diaVolLabel).SetCycleIndex(5);
        _options.getItemByName(subsLabel).SetCycleIndex(0);
        UserDataManager.PrimaryUser.SetInt("subtitles", 0);
    }

    public override void Update()
    {
        base.Update();
        // Written every frame so the user data always follows the sliders; this only sets the
        // values, and saving happens in handleCircle.
        UserDataManager.PrimaryUser.SetInt("musicVol", _options.getItemByName(musicVolLabel).currentCycleIndex);
        UserDataManager.PrimaryUser.SetInt("sfxVol", _options.getItemByName(sfxVolLabel).currentCycleIndex);
        UserDataManager.PrimaryUser.SetInt("narrationVol", _options.getItemByName(diaVolLabel).currentCycleIndex);

        if (_screenState == SCREEN_STATE.open)
        {
            // Left Control restores the defaults only while the screen is fully open.
            if (Input.GetKeyDown(KeyCode.LeftControl))
            {
                RestoreDefaultSettings();
            }
        }

        // Runs only when the selected state differs from the cached one. This way the warning is
        // shown and its yellow-to-red flicker is started once per selection, not every frame.
        if (challengeSelectionItem != null && isShowingChallengeRolloverText != challengeSelectionItem.selected)
        {
            isShowingChallengeRolloverText = challengeSelectionItem.selected;
            if (isShowingChallengeRolloverText)
            {
                challengeRolloverText.gameObject.SetActive(true);
                challengeRolloverText.addAnimationStep(
                    color1: DSColors.UIYellow,
                    color2: DSColors.UIRed,
                    duration: DSAssets.DSAnimationValues.G_EaseDuration_B,
                    curves: DSAssets.DSCurves.flicker);
            }
            else
            {
                challengeRolloverText.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Called when the language item cycles. Every label on this screen was read with GetCopy while
    /// the screen was built, so the current screen is reloaded to build them again.
    /// </summary>
    public void OnLanguageCycled() {
        Debug.Log(DTranslation.currentLanguage.ToString());
        Debug.Log("RELOAD");
        UI_MenuSystem.instance.ReloadCurrentUIScreen();
    }
}
