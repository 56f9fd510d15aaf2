/*
 * Shows the end-of-session report: a completed or terminated title, the session time and the death
 * count. Once per primary user it also shows a vault unlocked message. createScreenArrangement
 * reads and immediately saves the per-user flag, so the message shows at most once, and starts a
 * 3.5 s countdown. Update runs that countdown every frame and, when it passes zero during the
 * message, swaps the title for the vault text with a short slide. handleX uses the same countdown
 * both to cut the wait short and to gate leaving for the landing screen.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;

public class UI_Screen_GameOver : UI_Screen_DeathSquared_Base
{
    public GAMEOVER_TYPE gameoverType;

    /// <summary>
    /// Set in init, so instance returns the most recently initialized report screen.
    /// </summary>
    private static UI_Screen_GameOver _instance;

    private MGTextField _mainTitle;

    private bool _didShowVaultUnlocked;

    private bool _vaultUnlockMessageInProgress;

    /// <summary>
    /// Countdown in seconds, lowered every frame without limit; it starts at 3.5 when the message
    /// is due, otherwise at 0.
    /// </summary>
    private float _vaultUnlockTime;

    public static UI_Screen_GameOver instance
    {
        get
        {
            return UI_Screen_GameOver._instance;
        }
    }

    public UI_Screen_GameOver()
    {
    }

    public override void init()
    {
        base.init();
        UI_Screen_GameOver._instance = this;
    }

    protected override void createScreenArrangement()
    {
        this.screenName = string.Concat("// ", UnitySheetsData.Copy.txt_ui_systemReport.GetCopy());
        base.createScreenArrangement();
        // The flag is stored per primary user and written as 1 before the message has appeared.
        this._didShowVaultUnlocked = UserDataManager.PrimaryUser.GetInt("DidShowVaultUnlock", 0) == 1;
        if (!this._didShowVaultUnlocked)
        {
            this._vaultUnlockMessageInProgress = true;
            UserDataManager.PrimaryUser.SetInt("DidShowVaultUnlock", 1);
            this._vaultUnlockTime = 3.5f;
        }
        UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[] { 0 }, new string[] { UnitySheetsData.Copy.txt_ui_continue.GetCopy() }, false);
        TMP_FontAsset heavyFont = DTranslation.GetHeavyFont();
        float titleFontSize = DSAssets.FS_H3;
        if (heavyFont == DSAssets.FontLink.BlenderHeavy)
        {
            titleFontSize = DSAssets.FS_H0;
        }
        // "fail" selects the terminated title; any other value, null included, gives the completed
        // title.
        if (this._customInputVal == "fail")
        {
            this._mainTitle = this.createText(UnitySheetsData.Copy.txt_ui_testTerminated.GetCopy(), titleFontSize, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, heavyFont, 0f);
        }
        else
        {
            this._mainTitle = this.createText(UnitySheetsData.Copy.txt_ui_testComplete.GetCopy(), titleFontSize, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, heavyFont, 0f);
        }
        this._mainTitle.x = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding);
        float sessionTime = GE_Engine.instance.sessionTime;
        // E.g. 125.7 s gives minutes 2 and seconds 5, padded to "02:05"; padding only fills single
        // digits, so 100 minutes or more shows three digits.
        int minutes = (int)Mathf.Floor(sessionTime / 60f);
        int seconds = (int)Mathf.Floor(sessionTime) % 60;
        string minutesText = minutes.ToString();
        if (minutesText.Length < 2)
        {
            minutesText = string.Concat("0", minutesText);
        }
        string secondsText = seconds.ToString();
        if (secondsText.Length < 2)
        {
            secondsText = string.Concat("0", secondsText);
        }
        MGUIObject skullIcon = this.createSprite("gSkullIcon");
        skullIcon.s = 2f;
        skullIcon.x = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding) + (skullIcon.w2);
        // Skull and time icons sit 120 scaled units above the title's top edge, each with its
        // value 75 scaled units to its right.
        skullIcon.y = this._mainTitle.y + (this._mainTitle.h2) + (MGUIScreenBase.GetScaled(120f));
        MGUIObject timeIcon = this.createSprite("gTimeIcon");
        timeIcon.s = 2f;
        timeIcon.y = skullIcon.y;
        timeIcon.x = skullIcon.x + (MGUIScreenBase.GetScaled(300f));
        MGTextField timeText = this.createText(string.Concat(minutesText, ":", secondsText), DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DSAssets.FontLink.BlenderMedium, 0f);
        timeText.y = timeIcon.y;
        timeText.x = timeIcon.x + (MGUIScreenBase.GetScaled(75f));
        MGTextField deathsText = this.createText(GE_Settings.deathsInSession.ToString(), DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DSAssets.FontLink.BlenderMedium, 0f);
        deathsText.y = skullIcon.y;
        deathsText.x = skullIcon.x + (MGUIScreenBase.GetScaled(75f));
        MGUIObject titleBar = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, null);
        titleBar.setColor(DSColors.UIMediumDarkGrey);
        titleBar.sx = MGUIScreenBase.GetScaled(180f);
        titleBar.sy = 7f;
        // Underline 75 scaled units below the title's bottom edge.
        titleBar.y = this._mainTitle.y - (this._mainTitle.h2) - (MGUIScreenBase.GetScaled(75f));
        titleBar.x = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding) + (titleBar.w2);
        base.createScreenArrangement();
    }

    protected override void handleX(int userId = -1)
    {
        // Leaving needs the countdown below -1.25: without the message that is 1.25 s after build,
        // with it 1.25 s after the title swap.
        if (this._vaultUnlockTime < -1.25f)
        {
            AppMain.instance.setState(MAINSTATE.menu, null, string.Empty);
            UI_MenuSystem.instance.openUIScreen<UI_Screen_Landing>(string.Empty);
        }
        // A press during the 3.5 s wait cuts the remainder to 0.5 s; e.g. at 3.0 left the swap
        // comes 0.5 s later and leaving is allowed 1.25 s after that.
        if (this._vaultUnlockTime > 0.5f)
        {
            this._vaultUnlockTime = 0.5f;
        }
    }

    public void setPostCarnageReport(List<GE_PlayerBase> inPlayers)
    {
    }

    public override void Update()
    {
        base.Update();
        this._vaultUnlockTime = this._vaultUnlockTime - MGTime.deltaTime;
        // Clearing the in-progress flag makes the swap happen only once.
        if (this._vaultUnlockMessageInProgress && this._vaultUnlockTime < 0f)
        {
            this._vaultUnlockMessageInProgress = false;
            this._mainTitle.destruct();
            TMP_FontAsset heavyFont = DTranslation.GetHeavyFont();
            float titleFontSize = DSAssets.FS_H3;
            if (heavyFont == DSAssets.FontLink.BlenderHeavy)
            {
                titleFontSize = DSAssets.FS_H0;
            }
            this._mainTitle = this.createText(UnitySheetsData.Copy.txt_ui_vaultUnlocked.GetCopy(), titleFontSize, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, heavyFont, 0f);
            // The new title starts 50 units left of the padded edge and animates 50 units right
            // over 0.5 s.
            this._mainTitle.x = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding) - 50f;
            this._mainTitle.addAnimationStep(this._mainTitle.transform.position + new Vector3(50f, 0f, 0f), 0.5f, 0f, DSAssets.DSCurves.easeOutShort);
        }
    }
}
