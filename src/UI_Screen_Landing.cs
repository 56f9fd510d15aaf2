/*
 * Shows the title screen: a title graphic chosen by DTranslation, a yellow diagonal stripe that
 * slides in, the version label, a start prompt built around the platform face-button sprite, and a
 * bot-stack prefab. Controller input, Return, Space, a left click or a logo click all end in
 * handleX, which removes the bot stack and opens mode select. Update rebuilds the prompt whenever
 * the name of Rewired's last active controller changes, so the button sprite follows the device in
 * use, and Escape quits.
 */
using System.Collections.Generic;
using UnityEngine;


public class UI_Screen_Landing : UI_Screen_DeathSquared_Base {
    private MGTextField demoInfo;
    private Transform botStack;

    private MGUIObject dsLogo;

    private MGTextField textA;
    private MGTextField textB;
    private MGUIObject button;

    /// <summary>
    /// Starts empty, so the first Update that sees a named active controller counts as a change and
    /// rebuilds the prompt.
    /// </summary>
    private string lastControllerName = string.Empty;

    bool _menuEnabled = true;

    public UI_Screen_Landing() {
    }

    public override void init() {
        base.init();
        screenName = string.Empty;
        playForwardSound = false;
    }

    protected override void createScreenArrangement() {
        base.createScreenArrangement();

        MGSoundManager.instance.setMusic("ds_musicMenu", true);

        float baseY = 0;

        _screenTitleBar.gameObject.SetActive(false);
        UI_MenuSystem.ButtonPrompts.HideButtonPrompts();

        UI_MenuSystem.instance.InitialiseRoster();

        UI_MenuSystem.instance.showVignette();
        string titleGraphic = DTranslation.GetTitleGraphicName();
        dsLogo = createSprite(titleGraphic);
        // Only this one title graphic is tinted black; any other keeps its own colours.
        if (titleGraphic == "gMainLogo")
            dsLogo.setColor(Color.black);
        dsLogo.s = 0.95f;
        dsLogo.x = leftBorder + leftPadding + dsLogo.w2;
        dsLogo.y = topBorder - dsLogo.h2 - GetScaled(100);
        dsLogo.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);

        // stripe
        MGUIObject stripeObj = createObj<MGUIObject>("_stripeObj");
        stripeObj.LPZ();
        for (int i = 0; i < 20; i++) {
            MGUIObject line = stripeObj.createObj<MGUIObject>(DSAssets.UIPrefabs.Line45Thick);
            MGMeshUtil.setMeshColor(line, DSColors.UIYellow);
            line.s = 17;

            // Lines sit (s + 220) apart, starting just left of the left border; together with the
            // later leftward slide of LS_GreyStripeDistance, the 20 lines form one moving stripe.
            line.x = MGUIScreenBase.leftBorder - MGUIScreenBase.leftPadding + (s + 220) * i;
            line.z = 290;
        }
        stripeObj.ly = bottomBorder + 75;

        stripeObj.addPositionOffsetAnimation(new Vector3(-DSAssets.DSAnimationValues.LS_GreyStripeDistance, 0, 0), DSAssets.DSAnimationValues.LS_StripeDuration, 0, DSAssets.DSCurves.easeOutLong);

        // build info
        MGTextField buildInfo = createText("v" + AppMain.instance.displayInternalVersion, DSAssets.FS_B2, MGTextField.hAlign.left, MGTextField.vAlign.bottom, DSColors.UIMediumGrey,DSAssets.FontLink.BlenderMedium);
        buildInfo.x = MGUIScreenBase.leftBorder + MGUIScreenBase.GetScaled(10f);
        buildInfo.y = MGUIScreenBase.topBorder - MGUIScreenBase.GetScaled(10f);

        // Must come after dsLogo is created, because RebuildButtonPrompt places the prompt
        // relative to the logo's position and height.
        RebuildButtonPrompt();

        // Parented to this screen; handleX later detaches it and destroys it 0.2 s after leaving.
        botStack = Object.Instantiate(DSAssets.UIPrefabs.UIBotStack);
        botStack.SetParent(transform);

        botStack.GetComponent<UI_Botstack>().SetHats();

        UI_MenuSystem.instance.ToggleUIPlayersVisible(false);
    }
    protected override bool CanHandleX(Rewired.Player p) {
        return true; // any button;
    }
    public void LogoClicked(MGUIInteraction uii) {
        handleX(0);
    }
    /// <summary>
    /// _menuEnabled is never set to false, so this guard never returns here.
    /// </summary>
    protected override void handleX(int userId =-1) {
        if (!_menuEnabled) {
            return;
        }

        // Unparenting first means the bot stack no longer follows this screen's transform during
        // the 0.2 s before Destroy removes it.
        botStack.SetParent(null);
        Object.Destroy(botStack.gameObject, 0.2f);

        UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>(string.Empty);
    }

    public void OnSignInComplete(int userId) {

    }

    public override void Update() {
        base.Update();

        // Keyboard and mouse bypass Rewired and call handleX with the default userId of -1.
        if (Input.GetKeyDown(KeyCode.Return) ||
            Input.GetKeyDown(KeyCode.Space) ||
            Input.GetMouseButtonDown(0)) {
            handleX();
        }

        var previousControllerName = lastControllerName;
        // Polled every frame; a switch from keyboard to a gamepad, for example, changes the name
        // and so the face-button sprite.
        lastControllerName = Rewired.ReInput.controllers.GetLastActiveController().name;
        if (lastControllerName != previousControllerName) {
            // button prompts changed
            if (_menuEnabled) {
                RebuildButtonPrompt();
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }

    /// <summary>
    /// Destructs any prompt pieces from an earlier build, then lays out the start copy around the
    /// face-button sprite, using an uppercase X in the copy to mark where the button goes.
    /// </summary>
    private void RebuildButtonPrompt() {
        if (textA != null) {
            textA.destruct();
        }
        if (button != null) {
            button.destruct();
        }
        if (textB != null) {
            textB.destruct();
        }

        var xText = UnitySheetsData.Copy.txt_ui_start.GetCopy();
        // When the copy begins with X, the button comes first: the X is removed and the remaining
        // text sits 20 units to the right of the button.
        if (xText.StartsWith("X")) {
            xText = xText.Remove(0, 1);

            button = createSprite(UIO_ButtonPrompts.GetPlatformFaceButton(0, false));
            button.ly = dsLogo.ly - dsLogo.h2 - GetScaled(350);
            button.lx = leftBorder + leftPadding + button.w2;
            button.s = 0.75f;
            textA = createText(xText, DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DTranslation.GetHeavyFont());
            textA.ly = button.ly;
            textA.lx = button.lx + button.w2 + 20f;
        }
        else {
            // Otherwise the copy is split at every X and empty pieces are dropped. For "Press X to
            // start", textA gets "Press ", the button follows it, and textB gets " to start".
            // Pieces after the second are not shown.
            var parts = xText.Split(new char[] { 'X' }, System.StringSplitOptions.RemoveEmptyEntries);


            textA = createText(parts[0], DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DTranslation.GetHeavyFont());
            textA.ly = dsLogo.ly - dsLogo.h2 - GetScaled(350);
            textA.lx = leftBorder + leftPadding;

            button = createSprite(UIO_ButtonPrompts.GetPlatformFaceButton(0, false));
            button.ly = textA.ly;
            // textA is left-aligned, so its right edge is lx + w; adding half the button width
            // plus 10 puts the button's centre just past that edge.
            button.lx = textA.lx + textA.w + button.w2 + 10;
            button.s = 0.75f;
            if (parts.Length > 1) {
                textB = createText(parts[1], DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DTranslation.GetHeavyFont());
                textB.ly = textA.ly;
                textB.lx = button.lx + button.w2 + 20;
            }
        }
    }
}
