/*
 * Builds the main menu screen, which shows the cursor, vignette, selection bar, controller count,
 * menu music and a build label, then compares today's date with a fixed cutoff. Before the cutoff
 * it sets _alphaValid and adds the logo and a three-button selector stack wired to the handlers
 * below. From the cutoff on, it shows two notice texts and builds no stack. The start, settings,
 * credits and quit handlers return early while _alphaValid is false, and the circle button returns
 * to the landing screen with no such check.
 */
using UnityEngine;

public class UI_Screen_MainMenu : UI_Screen_DeathSquared_Base
{
    //static ref
    private static UI_Screen_MainMenu _instance;
    public static UI_Screen_MainMenu instance { get { return _instance; } }

    //settings
    float _lsTimer = 0;
    /// <summary>
    /// Only the before-cutoff branch of createScreenArrangement sets this, and nothing here sets it
    /// back to false, so once true it stays true for this object.
    /// </summary>
    bool _alphaValid = false;

    //components
    MGTextField quoteTextField;

    public override void init()
    {
        base.init();
        _instance = this;

        screenName = "//HIDE";
    }

    protected override void createScreenArrangement()
    {
        base.createScreenArrangement();
        Cursor.visible = true;
        UI_MenuSystem.instance.showVignette();
        createSelectionBar();
        createNumControllersDisplay();
        MGSoundManager.instance.setMusic("ds_musicMenu", true);

        string alphaVersionText = "";
        MGTextField newBuildText = createText(alphaVersionText + AppMain.instance.displayInternalVersion, 
                                            DSAssets.FS_B2, 
                                            MGTextField.hAlign.center, 
                                            MGTextField.vAlign.center, DSColors.UIDarkerGrey);
        newBuildText.x = MGUIScreenBase.rightBorder - newBuildText.w2 - 10;
        newBuildText.y = MGUIScreenBase.topBorder - newBuildText.h2 - 10;

        //check beta expired
        if ((new System.DateTime(2017,02,01) - System.DateTime.Today).TotalSeconds <= 0)
        {
            MGTextField expiredText = createText("BETA EXPIRED", DSAssets.FS_B2,
                                                    MGTextField.hAlign.center,
                                                    MGTextField.vAlign.center, DSColors.UIDarkerGrey);
            expiredText.y = -300;

            MGTextField expiredTxt2 = createText("CONTACT CALVAVEX FOR UPDATES", DSAssets.FS_B2,
                                                    MGTextField.hAlign.center,
                                                    MGTextField.vAlign.center, DSColors.UIDarkerGrey + Color.white * .33f);
            // Stacks the second notice under the first by twice the first one's h2 plus 30 units.
            expiredTxt2.y = expiredText.y - expiredText.h2 - expiredText.h2 - 30;
        }
        else
        {
            // The only assignment to true, so only this branch lets the guarded handlers navigate.
            _alphaValid = true;
            MGUIObject mainLogo = createSprite("gMainLogo");
            mainLogo.s = 0.8f;
            mainLogo.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + mainLogo.w2;
            mainLogo.y = _screenTitleBar.y - MGUIScreenBase.GetScaled(50) - mainLogo.h2;
            // The stack below gets the same offset, duration and curve, so the logo and menu
            // animate in step.
            mainLogo.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);

            float mainMenuItemLineHeight = MGUIScreenBase.GetScaled(45);
            float mainMenuItemGap = MGUIScreenBase.GetScaled(35);
            float mainMenuItemTopPadding = MGUIScreenBase.GetScaled(100);
            float mainMenuItemTopPaddingB = MGUIScreenBase.GetScaled(65);

            float mainMenuItemFontSizeTop = DSAssets.FS_H0;
            float mainMenuItemFontSizeNormal = DSAssets.FS_H3;

            UIO_SelectorStack mainMenuStack = createObj<UIO_SelectorStack>("MODE SELECT STACK");
            mainMenuStack.lineHeight = mainMenuItemLineHeight;
            mainMenuStack.gap = mainMenuItemGap;
            mainMenuStack.yAnchor = MGUIScreenBase.topBorder - MGUIScreenBase.GetScaled(520f);
            mainMenuStack.fontOverride = DSAssets.FontLink.BlenderHeavy;
            // fontOverride is read at each add call, so START is built with the heavy font and
            // SETTINGS and QUIT with the medium font set next; START also passes the larger top
            // padding and the line height where the others pass the smaller padding and the gap.
            mainMenuStack.addToSelectionList("START", "story", new string[] { "" }, UIO_SelectorStackItem.StackItemType.Button, handleStart, mainMenuItemFontSizeTop, mainMenuItemTopPadding, mainMenuItemLineHeight, 0, false);
            mainMenuStack.fontOverride = DSAssets.FontLink.BlenderMedium;
            mainMenuStack.addToSelectionList("SETTINGS", "settings", new string[] { "" }, UIO_SelectorStackItem.StackItemType.Button, handleOptions, mainMenuItemFontSizeNormal, mainMenuItemTopPaddingB, mainMenuItemGap, 0, false);
            mainMenuStack.addToSelectionList("QUIT", "quit", new string[] { "" }, UIO_SelectorStackItem.StackItemType.Button, handleQuit, mainMenuItemFontSizeNormal, mainMenuItemTopPaddingB, mainMenuItemGap, 0, false);

            mainMenuStack.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);
        }


        UI_MenuSystem.instance.ToggleUIPlayersVisible(true);

    }

    void handleStart(MGUIInteraction uii)
    {
        // Stops navigation on an expired build, where no stack is built to call this.
        if (!_alphaValid)
            return;
        UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>();
    }
    void handleOptions(MGUIInteraction uii)
    {
        Debug.Log("handle options");
        if (!_alphaValid)
            return;
        UI_Screen_Settings.previousScreen = this;
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>();
    }
    void handleAchievements(MGUIInteraction uii)
    {
        // Unlike the other handlers, this makes no _alphaValid check.
        CALVAVEX_ScoresAndAchievements.ShowAchievements();
    }
    void handleCredits(MGUIInteraction uii)
    {
        Debug.Log("handle credits");
        if (!_alphaValid)
            return;
        UI_MenuSystem.instance.openUIScreen<UI_Screen_EndCredits>("settings");
    }
    void handleQuit(MGUIInteraction uii)
    {
        if (!_alphaValid)
            return;
        Application.Quit();
    }

    protected override void handleCircle()
    {
        // The base handling runs first, then the landing screen opens; there is no _alphaValid
        // check here, so this stays reachable on an expired build.
        base.handleCircle();
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Landing>();
    }

    public override void Update()
    {
        base.Update();
        // _leftShoulderDown comes from the base class and is read once per frame after
        // base.Update.
        if (_leftShoulderDown)
            _lsTimer += MGTime.deltaTime;
        else
            _lsTimer = 0;
    }
}
