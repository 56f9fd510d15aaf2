/*
 * Shows a scrolling credits roll in one of three modes chosen from the screen's custom input
 * string, then leaves for the mode-select screen after an ending or for the settings screen when
 * opened from settings. createScreenArrangement lays every shown credit row into one scroll
 * container from the top down, moving a y cursor downward, and stores the total drop as the scroll
 * target. A separate yellow stripe band stays outside the container. Update waits, slides the band
 * in, speeds the container up toward that target, and once it settles counts a long idle time
 * before leaving. The skip prompt and the circle button both leave through ReturnToMenu.
 */
using System;
using UnityEngine;

public class UI_Screen_EndCredits : UI_Screen_DeathSquared_Base
{
    /// <summary>
    /// Set once in createScreenArrangement; it decides which rows, images and music appear and
    /// which screen opens on exit.
    /// </summary>
    private UI_Screen_EndCredits.CreditsMode creditsMode;

    /// <summary>
    /// Parent of the replacement title and every credit row; Update only changes its y, which moves
    /// all of them together.
    /// </summary>
    private MGUIObject scrollContainer;

    /// <summary>
    /// Kept outside the scroll container, so the band slides in on its own and does not roll with
    /// the credits.
    /// </summary>
    private MGUIObject _stripeObj;

    /// <summary>
    /// Seconds spent settled at the end of the roll; the screen closes itself once this reaches
    /// finishedWaitTime (60 s).
    /// </summary>
    private float timeFinished;

    private float timeOnScreen;

    /// <summary>
    /// Seconds on screen before scrolling starts.
    /// </summary>
    private float stillTime = 2f;

    /// <summary>
    /// Current upward speed in units per second, clamped to 0..targetScrollSpeed each frame.
    /// </summary>
    private float scrollSpeed;

    /// <summary>
    /// The 1 s initializer is overwritten with 0 in createScreenArrangement, so the band starts
    /// moving on the first Update.
    /// </summary>
    private float stripeWaitTime = 1f;

    private float finishedWaitTime = 60f;

    /// <summary>
    /// Speed gained per second while speeding up; slowing uses twice this rate. From rest, full
    /// speed of 100 is reached in about 3.3 s.
    /// </summary>
    private float scrollAccel = 30f;

    private float targetScrollSpeed = 100f;

    /// <summary>
    /// Scroll target for the container's y, set to the negated final layout cursor.
    /// </summary>
    private float height;

    /// <summary>
    /// False only in Settings mode; image rows then leave just a blank gap.
    /// </summary>
    private bool showImages;

    public UI_Screen_EndCredits()
    {
    }

    public override void init()
    {
        base.init();
        // Used below as the text of the replacement title inside the scroll container.
        this.screenName = "// END TEST SIMULATION";
        this._useScreenOutro = false;
    }

    protected override void createScreenArrangement()
    {
        base.createScreenArrangement();
        // The base title and bar are hidden; a replacement title is built inside the scroll
        // container so it rolls away with the credits.
        this._screenTitleBar.gameObject.SetActive(false);
        this._screenTitle.gameObject.SetActive(false);
        // "settings" and "good" select their modes; null and every other string fall back to
        // BadEnding.
        string str = this._customInputVal;
        if (str != null)
        {
            if (str == "settings")
            {
                this.creditsMode = UI_Screen_EndCredits.CreditsMode.Settings;
            }
            else if (str == "good")
            {
                this.creditsMode = UI_Screen_EndCredits.CreditsMode.GoodEnding;
            }
            else
            {
                this.creditsMode = UI_Screen_EndCredits.CreditsMode.BadEnding;
            }
        }
        else
        {
            this.creditsMode = UI_Screen_EndCredits.CreditsMode.BadEnding;
        }
        this.showImages = (this.creditsMode == UI_Screen_EndCredits.CreditsMode.Settings ? false : true);
        // Only the two endings switch tracks; Settings mode leaves the current music playing.
        if (this.creditsMode == UI_Screen_EndCredits.CreditsMode.GoodEnding)
        {
            MGSoundManager.instance.setMusic("ds_musicCreditsGood", false);
        }
        else if (this.creditsMode == UI_Screen_EndCredits.CreditsMode.BadEnding)
        {
            MGSoundManager.instance.setMusic("ds_musicCreditsBad", false);
        }
        // Speed and timers start from zero here, and a stripeWaitTime of 0 lets the band move at
        // once.
        this.timeOnScreen = 0f;
        this.scrollSpeed = 0f;
        this.stripeWaitTime = 0f;
        this.timeFinished = 0f;
        UI_MenuSystem.instance.hideVignette();
        UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
        // Oversized dark square at z 100, outside the scroll container, so it stays put as the
        // credits move.
        MGUIObject background = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, null);
        background.s = 10000f;
        background.z = 100f;
        background.setColor(DSColors.UIDarkestGrey);
        this.scrollContainer = this.createObj<MGUIObject>("scrollContainer");
        MGTextField titleText = this.createText(this.screenName, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UILightGrey, DSAssets.instance.fontLink.BlenderMedium, 0f);
        titleText.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        titleText.y = MGUIScreenBase.topBorder - (MGUIScreenBase.GetScaled(250f));
        titleText.z = 0f;
        titleText.transform.SetParent(this.scrollContainer.transform);
        // Underline bar 10 scaled units below the title, its left edge lined up with the title's x
        // (x is the title's x plus half the bar's width).
        MGUIObject titleBar = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, null);
        titleBar.setColor(DSColors.UILightGrey);
        titleBar.sx = MGUIScreenBase.GetScaled(180f);
        titleBar.sy = 7f;
        titleBar.sz = 1f;
        titleBar.x = titleText.x + titleBar.w2;
        titleBar.y = titleText.y - titleText.h2 - titleBar.h2 - (MGUIScreenBase.GetScaled(10f));
        titleBar.z = 0f;
        titleBar.transform.SetParent(this.scrollContainer.transform);
        // Title and bar get eased intro animations with the same duration and curve.
        titleText.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0f, 0f), DSAssets.DSAnimationValues.G_EaseDuration_C, 0f, DSAssets.DSCurves.easeOutLong);
        float barTargetX = titleBar.x + titleBar.w2;
        float barTargetY = titleBar.y;
        titleBar.addAnimationStep(new Vector3(barTargetX, barTargetY, 0f), null, null, null, new Vector3(0f, titleBar.sy, 0f), null, null, null, DSAssets.DSAnimationValues.G_EaseDuration_C, null, DSAssets.DSCurves.easeOutLong);
        this._stripeObj = this.createObj<MGUIObject>("_stripeObj");
        this._stripeObj.LPZ();
        // Twenty yellow diagonal stripes spaced along x by this.s + 220, starting just left of the
        // padded left border.
        for (int i = 0; i < 20; i++)
        {
            MGUIObject stripe = this._stripeObj.createObj<MGUIObject>(DSAssets.UIPrefabs.Line45Thick, null);
            MGMeshUtil.setMeshColor(stripe, DSColors.UIYellow, false, false);
            stripe.s = 17f;
            stripe.x = MGUIScreenBase.leftBorder - (MGUIScreenBase.leftPadding) + ((this.s + 220f) * i);
            stripe.z = 0f;
        }
        // Wide dark strip 255 high, one unit deeper in local z than the stripes, backing the band.
        MGUIObject stripeBackground = this._stripeObj.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, null);
        stripeBackground.sx = 10000f;
        stripeBackground.sy = 255f;
        stripeBackground.lz = 1f;
        stripeBackground.setColor(DSColors.UIDarkestGrey);
        // The band starts 200 scaled units above the top border; Update eases it down to topBorder
        // - 129.
        this._stripeObj.ly = MGUIScreenBase.topBorder + (MGUIScreenBase.GetScaled(200f));
        this._stripeObj.z = -600f;
        // Very tall dark panel whose top edge sits at the bottom border (ly is bottomBorder minus
        // half its height), so it lies under the rows that start below the screen and scrolls with
        // them.
        MGUIObject creditsBackground = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, null);
        creditsBackground.transform.SetParent(this.scrollContainer.transform);
        creditsBackground.setColor(DSColors.UIDarkestGrey);
        creditsBackground.s = 1000f;
        creditsBackground.sx = 2300f;
        creditsBackground.sy = 50000f;
        creditsBackground.lx = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding) + (creditsBackground.w2) - (MGUIScreenBase.GetScaled(100f));
        creditsBackground.ly = MGUIScreenBase.bottomBorder - (creditsBackground.h2);
        // Layout cursor: each row is placed at creditY and then lowers it, starting 200 units
        // below the bottom border so the list begins off screen.
        float creditY = MGUIScreenBase.bottomBorder - 200f;
        MGTextField createdByText = this.createText("CREATED BY CALVAVEX, AN OMNICORP SUBSIDIARY", DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UILightGrey, DSAssets.FontLink.BlenderMedium, 0f);
        createdByText.transform.SetParent(this.scrollContainer.transform);
        createdByText.lx = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding);
        createdByText.ly = creditY;
        // Same style of underline as the title's, placed under the heading line.
        MGUIObject createdByBar = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, null);
        createdByBar.transform.SetParent(this.scrollContainer.transform);
        createdByBar.setColor(DSColors.UILightGrey);
        createdByBar.sx = MGUIScreenBase.GetScaled(180f);
        createdByBar.sy = 7f;
        createdByBar.sz = 1f;
        createdByBar.lx = createdByText.lx + createdByBar.w2;
        createdByBar.ly = createdByText.ly - (createdByText.h2) - (createdByBar.h2) - (MGUIScreenBase.GetScaled(10f));
        createdByBar.lz = -1f;
        creditY = creditY - 200f;
        // Rows tagged with any of the three console platform codes are never shown, and Settings
        // mode also skips rows marked endGameCreditsOnly; skipped rows do not move the cursor.
        for (int j = 0; j < UnitySheetsData.Credits.Length; j++)
        {
            if (!(UnitySheetsData.Credits[j].platformExclusive == "XBO") && !(UnitySheetsData.Credits[j].platformExclusive == "PS4") && !(UnitySheetsData.Credits[j].platformExclusive == "SWITCH") && (this.creditsMode != UI_Screen_EndCredits.CreditsMode.Settings || !UnitySheetsData.Credits[j].endGameCreditsOnly))
            {
                // Image rows: with images off or an empty name a 125 gap keeps the spacing;
                // otherwise the good ending draws the sprite named in the name column and the bad
                // ending the one named in quote.
                if (UnitySheetsData.Credits[j].creditType == DCredits.eCreditType.Image)
                {
                    if (!this.showImages)
                    {
                        creditY = creditY - 125f;
                    }
                    else
                    {
                        string imageName = (this.creditsMode == UI_Screen_EndCredits.CreditsMode.GoodEnding ? UnitySheetsData.Credits[j].name : UnitySheetsData.Credits[j].quote);
                        if (string.IsNullOrEmpty(imageName))
                        {
                            creditY = creditY - 125f;
                        }
                        else
                        {
                            MGUIObject creditImage = this.createSprite(imageName);
                            creditImage.transform.SetParent(this.scrollContainer.transform);
                            creditImage.lx = 0f;
                            // The sprite's top edge sits at the cursor; e.g. a 400-high image at
                            // creditY -900 is centered at -1100 and leaves the cursor at -1425.
                            creditImage.ly = creditY - (creditImage.h2);
                            creditY = creditY - (creditImage.h + 125f);
                        }
                    }
                }
                else if (UnitySheetsData.Credits[j].creditType == DCredits.eCreditType.Person)
                {
                    // Role, name and upper-cased quote share one line at the padded left edge,
                    // +600 and +1200 scaled; the line takes 125.
                    MGTextField roleText = this.createText(UnitySheetsData.Credits[j].role, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 0f);
                    roleText.transform.SetParent(this.scrollContainer.transform);
                    roleText.lx = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding);
                    roleText.ly = creditY;
                    MGTextField nameText = this.createText(UnitySheetsData.Credits[j].name, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UILightGrey, DSAssets.FontLink.BlenderMedium, 0f);
                    nameText.transform.SetParent(this.scrollContainer.transform);
                    nameText.lx = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding) + (MGUIScreenBase.GetScaled(600f));
                    nameText.ly = creditY;
                    MGTextField quoteText = this.createText(UnitySheetsData.Credits[j].quote.ToUpper(), DSAssets.FS_H5, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 0f);
                    quoteText.transform.SetParent(this.scrollContainer.transform);
                    quoteText.lx = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding) + (MGUIScreenBase.GetScaled(1200f));
                    quoteText.ly = creditY;
                    creditY = creditY - 125f;
                }
                else if (UnitySheetsData.Credits[j].creditType == DCredits.eCreditType.Licence)
                {
                    // A name of "red" is used as a flag: the title is moved up 50 here and drawn
                    // in red below.
                    if (UnitySheetsData.Credits[j].name == "red")
                    {
                        creditY = creditY + 50f;
                    }
                    MGTextField licenceTitle = this.createText(UnitySheetsData.Credits[j].role, DSAssets.FS_H6, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 0f);
                    licenceTitle.transform.SetParent(this.scrollContainer.transform);
                    licenceTitle.lx = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding);
                    licenceTitle.ly = creditY;
                    // Title and text take 50 + 125 together, so a licence row lowers the cursor by
                    // 175, or 125 net when flagged red.
                    creditY = creditY - 50f;
                    if (UnitySheetsData.Credits[j].name == "red")
                    {
                        licenceTitle.setColor(DSColors.UIRed);
                    }
                    MGTextField licenceText = this.createText(UnitySheetsData.Credits[j].quote, DSAssets.FS_H6, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 0f);
                    licenceText.transform.SetParent(this.scrollContainer.transform);
                    licenceText.lx = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding);
                    licenceText.ly = creditY;
                    creditY = creditY - 125f;
                }
                else
                {
                    // Any other credit type still takes a 125 gap.
                    creditY = creditY - 125f;
                }
            }
        }
        creditY = creditY - 100f;
        MGUIObject endBar = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare, null);
        endBar.transform.SetParent(this.scrollContainer.transform);
        endBar.setColor(DSColors.UILightGrey);
        endBar.sx = MGUIScreenBase.GetScaled(180f);
        endBar.sy = 7f;
        endBar.sz = 1f;
        // Uses createdByBar's half width, which equals endBar's since both get the same sx, so the
        // left edges line up.
        endBar.lx = createdByText.lx + (createdByBar.w2);
        endBar.ly = creditY;
        endBar.lz = -1f;
        MGTextField copyrightText = this.createText("© 2066 CALVAVEX", DSAssets.FS_H5, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 0f);
        copyrightText.transform.SetParent(this.scrollContainer.transform);
        copyrightText.lx = MGUIScreenBase.leftBorder + (MGUIScreenBase.leftPadding);
        copyrightText.ly = endBar.ly - (endBar.h2) - (copyrightText.h2) - (MGUIScreenBase.GetScaled(30f));
        UnityEngine.Debug.Log(creditY);
        // E.g. a final cursor of -5200 gives a height of 5200, and Update raises the container to
        // y 5200.
        this.height = -creditY;
    }

    public override void Update()
    {
        base.Update();
        // After 10 s the skip prompt is built and bound to ReturnToMenu; the hidden check keeps it
        // from being rebuilt while it shows. In ending modes this is also when the credits
        // achievement unlocks.
        if (this._screenTimer > 10f && UI_MenuSystem.ButtonPrompts.hidden)
        {
            UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[] { 1 }, new string[] { UnitySheetsData.Copy.txt_email_skip.GetCopy() }, true);
            UI_MenuSystem.ButtonPrompts.RegisterAction(0, new Action(this.ReturnToMenu));
            if (this.creditsMode != UI_Screen_EndCredits.CreditsMode.Settings)
            {
                CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.viewcredits);
            }
        }
        this.timeOnScreen = this.timeOnScreen + MGTime.deltaTime;
        if (this.timeOnScreen > this.stripeWaitTime)
        {
            // With deltaTime as the lerp factor the band covers a small fraction of the remaining
            // distance each frame, so it eases in and slows as it nears topBorder - 129.
            this._stripeObj.ly = Mathf.Lerp(this._stripeObj.ly, MGUIScreenBase.topBorder - 129f, MGTime.deltaTime);
        }
        if (this.timeOnScreen > this.stillTime)
        {
            // At or above the cap, or once the target is reached, speed falls at 60/s; otherwise
            // it rises at 30/s. At the cap this alternates and holds speed just under 100; at the
            // target it brakes from 100 to 0 in about 1.7 s.
            if (this.scrollSpeed >= this.targetScrollSpeed || this.scrollContainer.y >= this.height)
            {
                this.scrollSpeed = this.scrollSpeed - (MGTime.deltaTime * this.scrollAccel * 2f);
            }
            else
            {
                this.scrollSpeed = this.scrollSpeed + (MGTime.deltaTime * this.scrollAccel);
            }
            this.scrollSpeed = Mathf.Clamp(this.scrollSpeed, 0f, this.targetScrollSpeed);
            // MoveTowards never passes height, so the roll stops exactly on the target.
            this.scrollContainer.y = Mathf.MoveTowards(this.scrollContainer.y, this.height, MGTime.deltaTime * this.scrollSpeed);
            // Idle time counts only while nearly stopped within 100 of the target; after 60 s the
            // screen leaves the same way ReturnToMenu does.
            if (this.scrollSpeed < 1f && this.scrollContainer.y > this.height - 100f)
            {
                this.timeFinished = this.timeFinished + MGTime.deltaTime;
                if (this.timeFinished >= this.finishedWaitTime)
                {
                    MGSoundManager.instance.setMusic("ds_musicMenu", true);
                    if (this.creditsMode != UI_Screen_EndCredits.CreditsMode.Settings)
                    {
                        UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>(string.Empty);
                    }
                    else
                    {
                        UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>(string.Empty);
                    }
                }
            }
        }
    }

    protected override void handleCircle()
    {
        // The circle button leaves the same way as the skip prompt.
        this.ReturnToMenu();
    }

    /// <summary>
    /// Switches back to menu music, then opens mode select after an ending or returns to settings
    /// in Settings mode.
    /// </summary>
    private void ReturnToMenu()
    {
        MGSoundManager.instance.setMusic("ds_musicMenu", true);
        if (this.creditsMode != UI_Screen_EndCredits.CreditsMode.Settings)
        {
            UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>(string.Empty);
        }
        else
        {
            UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>(string.Empty);
        }
    }

    /// <summary>
    /// Selected from the custom input string; Settings drops images, endgame-only rows, the music
    /// change and the achievement.
    /// </summary>
    public enum CreditsMode
    {
        Settings,
        GoodEnding,
        BadEnding
    }
}
