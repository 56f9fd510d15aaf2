/*
 * Builds the mode-selection screen. It sets a localized title, shows button prompts with back and
 * settings actions, and fills a selector stack with story, party, vault and quit items, with
 * coloured square icons parented to the first two. The story, party and vault handlers store their
 * item's localized text in the static previousSelection before opening the next screen. The next
 * arrangement uses that text to choose which item the controller starts on. Story and party both
 * open the level select, passing "twoP" or "fourP". setState starts a two-player game when the
 * screen closes while skipStraightToStory is set.
 */
using UnityEngine;

public class UI_Screen_ModeSelect : UI_Screen_DeathSquared_Base
{
    UIO_SelectorStack _options;
    UIO_SelectorStackItem _twoP, _fourP;
    /// <summary>
    /// Static, so it outlives this screen object; passed to getItemByName on the next arrangement
    /// to restore the starting item.
    /// </summary>
    static string previousSelection = "STORY";

    /// <summary>
    /// Reset to false on every arrangement and read by setState when the screen changes to closed.
    /// </summary>
    bool skipStraightToStory = false;

    public override void init()
    {
        base.init();
    }

    protected override void createScreenArrangement()
    {
        screenName = UnitySheetsData.Copy.txt_ui_mode.GetCopy();
        base.createScreenArrangement();
        skipStraightToStory = false;

        UI_MenuSystem.instance.ToggleUIPlayersVisible(true);
        UI_MenuSystem.instance.showVignette();
        UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[] { 0,1, 4}, new string[] { UnitySheetsData.Copy.txt_ui_select.GetCopy(), UnitySheetsData.Copy.txt_ui_back.GetCopy(), UnitySheetsData.Copy.txt_ui_settings.GetCopy() });
        UI_MenuSystem.ButtonPrompts.RegisterAction(1, BackClicked);
        UI_MenuSystem.ButtonPrompts.RegisterAction(2, SettingsClicked);
        createNumControllersDisplay();
        SetLineHeight(MGUIScreenBase.GetScaled(150));
        createSelectionBar();

        string strTwoP = UnitySheetsData.Copy.txt_ui_story.GetCopy();
        string strFourP = UnitySheetsData.Copy.txt_ui_party.GetCopy();

        string strVault = UnitySheetsData.Copy.txt_ui_vault.GetCopy();
        string strQuit = UnitySheetsData.Copy.txt_ui_quit.GetCopy();

        _options = createObj<UIO_SelectorStack>("MODE SELECT STACK");
        _options.lineHeight = MGUIScreenBase.GetScaled(90);
        _options.gap = MGUIScreenBase.GetScaled(65);
        // Puts the first line half a line height under the header; with a scaled lineHeight of 90
        // the anchor is 45 below topBorder minus headerHeight.
        _options.yAnchor = MGUIScreenBase.topBorder - MGUIScreenBase.headerHeight - _options.lineHeight / 2;
        _options.fontOverride = DTranslation.GetHeavyFont();

        // The FS_G4 size override applies only when the localized heavy font is the default heavy
        // font; any other font keeps the stack's own size.
        if (_options.fontOverride == DSAssets.FontLink.BlenderHeavy)
        {
            _options.fontSizeOverride = DSAssets.FS_G4;
        }

        // The returned items are kept so the icons below can be positioned from them and parented
        // to them.
        _twoP = _options.addToSelectionList(strTwoP, "story", new string[] { "" }, UIO_SelectorStackItem.StackItemType.Button, handleStory);
        _fourP = _options.addToSelectionList(strFourP, "party", new string[] { "" }, UIO_SelectorStackItem.StackItemType.Button, handleParty);

        // Story gets two squares in a row a scaled 100 units left of the item, red and then blue
        // one square width to its right.
        MGUIObject twoPIconA = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        twoPIconA.setColor(DSColors.Red);
        twoPIconA.s = 40;
        twoPIconA.y = _twoP.y;
        twoPIconA.x = _twoP.x - MGUIScreenBase.GetScaled(100);
        twoPIconA.transform.SetParent(_twoP.transform);

        MGUIObject twoPIconB = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        twoPIconB.setColor(DSColors.Blue);
        twoPIconB.s = 40;
        twoPIconB.y = _twoP.y;
        twoPIconB.x = twoPIconA.x + twoPIconA.w;
        twoPIconB.transform.SetParent(_twoP.transform);


        // Party gets a 2x2 block: red and blue on the upper row at the item's y plus h2, yellow
        // and green on the lower row at y minus h2.
        MGUIObject fourPIcon = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        fourPIcon.setColor(DSColors.Red);
        fourPIcon.s = 40;
        fourPIcon.y = _fourP.y + fourPIcon.h2;
        fourPIcon.x = _fourP.x - MGUIScreenBase.GetScaled(100);
        fourPIcon.transform.SetParent(_fourP.transform);

        // Reusing the variables only replaces the references; each earlier square is already
        // parented to _fourP's transform.
        twoPIconB = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        twoPIconB.setColor(DSColors.Blue);
        twoPIconB.s = 40;
        twoPIconB.y = fourPIcon.y;
        twoPIconB.x = fourPIcon.x + fourPIcon.w;
        twoPIconB.transform.SetParent(_fourP.transform);

        fourPIcon = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        fourPIcon.setColor(DSColors.Yellow);
        fourPIcon.s = 40;
        fourPIcon.y = _fourP.y - fourPIcon.h2;
        fourPIcon.x = _fourP.x - MGUIScreenBase.GetScaled(100);
        fourPIcon.transform.SetParent(_fourP.transform);

        twoPIconB = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        twoPIconB.setColor(DSColors.Green);
        twoPIconB.s = 40;
        twoPIconB.y = fourPIcon.y;
        twoPIconB.x = fourPIcon.x + fourPIcon.w;
        twoPIconB.transform.SetParent(_fourP.transform);
        
        // Vault is added before the font and size change, so it keeps the heavy settings; only
        // quit gets the medium font and FS_H3.
        _options.addToSelectionList(strVault, "vault", new string[] { "" }, UIO_SelectorStackItem.StackItemType.Button, HandleVaults);
        _options.fontSizeOverride = DSAssets.FS_H3;
        _options.fontOverride = DTranslation.GetMediumFont();
        _options.addToSelectionList(strQuit, "quit", new string[] { "" }, UIO_SelectorStackItem.StackItemType.Button, HandleQuit);
        _options.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);

        // previousSelection starts as "STORY" and is later replaced with localized item text.
        _currentControllerObj = _options.getItemByName(previousSelection, false);
    }

    void handleStory(MGUIInteraction obj)
    {
        // Stores the same localized text the item was created with, so getItemByName can find it
        // next time.
        previousSelection = UnitySheetsData.Copy.txt_ui_story.GetCopy();
        skipStraightToStory = false;
        //hide all the fukcing prompts!!!
        UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
        UI_MenuSystem.instance.openUIScreen<UI_Screen_LevelSelect>("twoP");
    }
    void handleParty(MGUIInteraction obj)
    {
        bool launchImmediate = true;
        previousSelection = UnitySheetsData.Copy.txt_ui_party.GetCopy(); //party mode memory ID
        if (launchImmediate)
        {
            //hide all the fukcing prompts!!!
            UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
            UI_MenuSystem.instance.openUIScreen<UI_Screen_LevelSelect>("fourP");
        }
        else
        {
            // Rebuilds this screen in place by closing and reopening it.
            closeScreen();
            openScreen();
        }

    }

    void HandleVaults(MGUIInteraction obj)
    {
        previousSelection = UnitySheetsData.Copy.txt_ui_vault.GetCopy();
        UI_MenuSystem.instance.openUIScreen<UI_Screen_VaultSelect>();
    }

    protected override void setState(SCREEN_STATE inNewState)
    {
        // _screenState is compared before base.setState runs, so a request that repeats the
        // current state starts no game.
        if (inNewState == SCREEN_STATE.closed && inNewState != _screenState
                && skipStraightToStory)
        {
            AppMain.instance.setState(MAINSTATE.game);
            // The game starts before the base class applies the closed state.
            GE_Engine.instance.startGame(GAMETYPE.twoP, 0, "twoP");
        }

        base.setState(inNewState);

        

    }

    void HandleQuit(MGUIInteraction obj)
    {
        Application.Quit();
    }

    protected override void handleCircle()
    {
        base.handleCircle();
        // Back goes to the landing screen after the base handling.
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Landing>();
    }

    protected override void handleSelectButton()
    {
        Debug.Log("handle select");
        // Records this screen as previousScreen for the settings screen, as the main menu's
        // settings handler does.
        UI_Screen_Settings.previousScreen = this;
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>();
    }

    public override void Update()
    {
        base.Update();
    }
}
