/*
 * Shows a full-screen interruption notice when play halts, either because every user signed out or
 * because an input device was disconnected, chosen by the static controllerDisconnected flag.
 * createScreenArrangement records the earlier primary user, hides the roster and prompts, and
 * rebuilds the title with a striped backdrop, a message panel and one confirm prompt. In handleX,
 * confirm resumes characters and game time, then routes to gameplay or to a menu state. The route
 * depends on the kind of interruption, the primary user and whether a room is loaded.
 */
using Rewired;
using System;
using UnityEngine;

public class UI_Screen_GameInterrupt : UI_Screen_DeathSquared_Base
{
    /// <summary>
    /// Static and read both when the screen is built (for its wording) and in handleX (for
    /// routing), so it has to be set before this screen opens.
    /// </summary>
    public static bool controllerDisconnected;

    /// <summary>
    /// Snapshot taken at build time; handleX makes this user primary again if they are still among
    /// the active users.
    /// </summary>
    private int oldPrimaryUser;

    public UI_Screen_GameInterrupt()
    {
    }

    public override void init()
    {
        base.init();
    }

    protected override void createScreenArrangement()
    {
        this.useLivingHold = false;
        this.oldPrimaryUser = UserDataManager.previousActivePrimaryUser;
        UIO_PlayerRoster.Instance.ToggleRosterVisible(false, 0);
        UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
        this._useScreenOutro = false;
        base.createScreenArrangement();
        // The base title and bar are destroyed and rebuilt as "ERROR" in darker grey, both at z
        // -280.
        this._screenTitle.destruct();
        this._screenTitleBar.destruct();
        this.screenName = "ERROR";
        this._screenTitle = this.createText(this.screenName, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium, 0f);
        this._screenTitle.x = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding);
        this._screenTitle.y = MGUIScreenBase.topBorder - (MGUIScreenBase.GetScaled(200f));
        this._screenTitle.z = -280f;
        this._screenTitleBar = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, null);
        this._screenTitleBar.setColor(DSColors.UIMediumGrey);
        this._screenTitleBar.sx = MGUIScreenBase.GetScaled(180f);
        this._screenTitleBar.sy = 7f;
        this._screenTitleBar.sz = 1f;
        this._screenTitleBar.x = this._screenTitle.x + (this._screenTitleBar.w2);
        this._screenTitleBar.y = this._screenTitle.y - (this._screenTitle.h2) - (this._screenTitleBar.h2) - (MGUIScreenBase.GetScaled(10f));
        this._screenTitleBar.z = -280f;
        MGUIObject background = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, null);
        background.s = 10000f;
        background.z = 100f;
        background.setColor(Color.white);
        // Each of the 24 stripes is scaled so its height equals 2 * topBorder, the full screen
        // height, and they are spaced by this.s + 228 from a start offset by 740.
        for (int i = 0; i < 24; i++)
        {
            MGUIObject stripe = this.createObj<MGUIObject>(DSAssets.UIPrefabs.Line45, null);
            MGMeshUtil.setMeshColor(stripe, DSColors.UIYellow, false, false);
            stripe.s = MGUIScreenBase.topBorder * 2f / stripe.h;
            stripe.x = MGUIScreenBase.leftBorder - stripe.w + ((this.s + 228f) * i) + 740f;
            stripe.z = 50f;
        }
        MGUIObject panel = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, null);
        // Width is 2 * rightBorder - 2 * gridLineLeft; height is the full screen height minus 330
        // scaled units, with the top 100 scaled units below the top border.
        panel.sx = MGUIScreenBase.rightBorder * 2f - (MGUIScreenBase.gridLineLeft * 2f);
        MGMeshUtil.setMeshColor(panel, Color.white, false, false);
        float panelHeight = MGUIScreenBase.topBorder * 2f - (MGUIScreenBase.GetScaled(230f)) - (MGUIScreenBase.GetScaled(100f));
        panel.sy = panelHeight;
        panel.y = MGUIScreenBase.topBorder - (MGUIScreenBase.GetScaled(100f)) - panelHeight / 2f;
        // Placeholder text, replaced at once according to the interruption kind.
        MGTextField headlineText = this.createText("textA", DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIRed, DSAssets.FontLink.BlenderMedium, 0f);
        if (!UI_Screen_GameInterrupt.controllerDisconnected)
        {
            headlineText.setString("ALL USERS SIGNED OUT");
        }
        else
        {
            headlineText.setString("CONTROLLER HAS BEEN DISCONNECTED");
        }
        headlineText.x = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding);
        // Headline sits one text height above the panel's center and the instruction one height
        // below it.
        headlineText.y = panel.y + (headlineText.h);
        MGTextField instructionText = this.createText("textB", DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium, 0f);
        if (!UI_Screen_GameInterrupt.controllerDisconnected)
        {
            instructionText.setString("SIGN IN A USER TO CONTINUE");
        }
        else
        {
            instructionText.setString("RECONNECT YOUR INPUT DEVICE TO CONTINUE");
        }
        instructionText.x = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding);
        instructionText.y = panel.y - (instructionText.h);
        // Icon for face button 0, placed 100 scaled units above the panel's bottom edge.
        MGUIObject buttonIcon = this.createSprite(UIO_ButtonPrompts.GetPlatformFaceButton(0, false));
        buttonIcon.x = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding) + (buttonIcon.w2);
        buttonIcon.y = panel.borderBottom + (MGUIScreenBase.GetScaled(100f));
        buttonIcon.s = 0.75f;
        MGTextField buttonLabel = this.createText("RESUME", DSAssets.FS_H5, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium, 0f);
        buttonLabel.y = buttonIcon.y;
        buttonLabel.lx = buttonIcon.x + buttonIcon.w2 + MGUIScreenBase.GetScaled(20f);
        // The label reads RESUME for a disconnected device and SIGN IN for a sign-out.
        if (UI_Screen_GameInterrupt.controllerDisconnected)
        {
            buttonLabel.setString("RESUME");
        }
        else
        {
            buttonLabel.setString("SIGN IN");
        }
    }

    protected override void handleX(int userId = -1)
    {
        base.handleX(userId);
        bool canResume = true;
        if (UI_Screen_GameInterrupt.controllerDisconnected)
        {
            int controllerCount = ReInput.controllers.GetControllerCount(ControllerType.Joystick);
        }
        if (canResume)
        {
            GE_Engine.instance.ResumeCharacters();
            MGTime.Unpause();
            // Sign-out case: a change of primary user, measured against previousActivePrimaryUser,
            // sends play to the menu state on mode select; the same user goes straight back to
            // gameplay.
            if (!UI_Screen_GameInterrupt.controllerDisconnected)
            {
                if (UserDataManager.GetActiveUserIds().Contains(this.oldPrimaryUser))
                {
                    UserDataManager.SetPrimaryUserId(this.oldPrimaryUser);
                }
                if (UserDataManager.primaryUserId != UserDataManager.previousActivePrimaryUser)
                {
                    AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_ModeSelect), string.Empty);
                    return;
                }
                else
                {
                    UI_MenuSystem.instance.openUIScreen<UI_Screen_Gameplay>(string.Empty);
                    return;
                }
            }
            // Disconnect case: with no room loaded the menu state opens on the landing screen;
            // otherwise gameplay resumes.
            if (GE_Engine.instance.currentRoom == null)
            {
                AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_Landing), string.Empty);
            }
            else
            {
                UI_MenuSystem.instance.openUIScreen<UI_Screen_Gameplay>(string.Empty);
            }
        }
    }
}
