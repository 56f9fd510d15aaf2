using TMPro;
using UnityEngine;

/// <summary>
/// Report between rooms: the finished room's number and name, its time, its deaths and one rating
/// per robot. Continue opens the HUD and loads the next room, which may show a cutscene or email
/// first.
/// </summary>
public class UI_Screen_LabReport : UI_Screen_DeathSquared_Base
{
    /// <summary>
    /// Continue is taken once, and only after this many seconds, so a press that ended the room
    /// cannot skip the report.
    /// </summary>
    private const float _continueDelay = 0.5f;
    private float _reportTime;
    private bool _continued;

    public override void init()
    {
        base.init();
        playForwardSound = false;
    }

    protected override void createScreenArrangement()
    {
        useLivingHold = false;
        screenName = string.Concat("// ", UnitySheetsData.Copy.txt_ui_systemReport.GetCopy());
        base.createScreenArrangement();
        _continued = false;
        _reportTime = 0f;
        Cursor.visible = true;

        UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[] { 0 }, new string[] { UnitySheetsData.Copy.txt_ui_continue.GetCopy() });
        UI_MenuSystem.ButtonPrompts.RegisterAction(0, handleContinue);

        // A white square behind everything hides the finished room.
        MGUIObject _BG = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _BG.s = 10000;
        _BG.z = 100;
        _BG.setColor(Color.white);

        GE_Engine engine = GE_Engine.instance;
        DLevel level = engine.currentRoom.level;

        TMP_FontAsset heavyFont = DTranslation.GetHeavyFont();
        float titleFontSize = DSAssets.FS_H3;
        if (heavyFont == DSAssets.FontLink.BlenderHeavy)
        {
            titleFontSize = DSAssets.FS_H0;
        }
        MGTextField mainTitle = createText(UnitySheetsData.Copy.txt_ui_testComplete.GetCopy(), titleFontSize, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, heavyFont);
        mainTitle.x = leftBorder + leftPadding;
        mainTitle.y = topBorder - headerHeight - mainTitle.h2;
        mainTitle.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0f, DSAssets.DSCurves.easeOutLong);

        // level ident
        // winLoop has already advanced roomNum, so the zero-based next room is the one-based
        // number of the room just finished.
        int realLevelId = engine.roomNum;
        string formatLevel = realLevelId > 9 ? realLevelId.ToString() : "0" + realLevelId;
        MGTextField tfLevel = createText(formatLevel, DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderHeavy);
        tfLevel.x = leftBorder + leftPadding;
        tfLevel.y = mainTitle.y - mainTitle.h2 - GetScaled(60f) - tfLevel.h2;

        MGTextField tfName = createText(level.displayName.ToUpper(), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium, 50);
        tfName.x = tfLevel.x + tfLevel.w + GetScaled(40f);
        tfName.y = tfLevel.y;

        // time and deaths
        MGUIObject timeIcon = createSprite("gTimeIcon");
        timeIcon.s = 2f;
        timeIcon.x = leftBorder + leftPadding + timeIcon.w2;
        timeIcon.y = tfLevel.y - tfLevel.h2 - GetScaled(100f);

        MGTextField timeText = createText(MGTools.buildFullTimeCodeFromSeconds((int)engine.roomTime), DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DSAssets.FontLink.BlenderMedium);
        timeText.x = timeIcon.x + GetScaled(75f);
        timeText.y = timeIcon.y;

        MGUIObject skullIcon = createSprite("gSkullIcon");
        skullIcon.s = 2f;
        skullIcon.x = timeIcon.x + GetScaled(450f);
        skullIcon.y = timeIcon.y;

        MGTextField deathsText = createText(engine.totalDeathsInLevel.ToString(), DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DSAssets.FontLink.BlenderMedium);
        deathsText.x = skullIcon.x + GetScaled(75f);
        deathsText.y = skullIcon.y;

        // One row per robot in red, blue, yellow, green order: its colour, its deaths and the
        // rating the level gives for them.
        int[] ratings = engine.GetPlayerRatings();
        Color[] colours = new Color[] { DSColors.Red, DSColors.Blue, DSColors.Yellow, DSColors.Green };
        int[] deaths = new int[] { engine.redDeathsInLevel, engine.blueDeathsInLevel, engine.yellowDeathsInLevel, engine.greenDeathsInLevel };

        float rowY = timeIcon.y - GetScaled(150f);
        for (int i = 0; i < ratings.Length; i++)
        {
            MGUIObject colourBlock = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
            colourBlock.setColor(colours[i]);
            colourBlock.s = 40;
            colourBlock.x = leftBorder + leftPadding + colourBlock.w2;
            colourBlock.y = rowY;

            MGTextField playerDeaths = createText(deaths[i].ToString(), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DSAssets.FontLink.BlenderMedium);
            playerDeaths.x = colourBlock.x + GetScaled(75f);
            playerDeaths.y = rowY;

            MGTextField ratingText = createText(GetRatingCopy((DLevel.eRatings)ratings[i]), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DTranslation.GetMediumFont());
            ratingText.x = colourBlock.x + GetScaled(225f);
            ratingText.y = rowY;

            rowY -= GetScaled(90f);
        }
    }

    private string GetRatingCopy(DLevel.eRatings rating)
    {
        switch (rating)
        {
            case DLevel.eRatings.Flawless:
                return UnitySheetsData.Copy.txt_ui_rating_flawless.GetCopy();
            case DLevel.eRatings.Good:
                return UnitySheetsData.Copy.txt_ui_rating_good.GetCopy();
            case DLevel.eRatings.Average:
                return UnitySheetsData.Copy.txt_ui_rating_average.GetCopy();
            case DLevel.eRatings.Poor:
                return UnitySheetsData.Copy.txt_ui_rating_poor.GetCopy();
            default:
                return UnitySheetsData.Copy.txt_ui_rating_terrible.GetCopy();
        }
    }

    private void handleContinue()
    {
        if (_continued || _reportTime < _continueDelay)
        {
            return;
        }
        _continued = true;

        // The HUD opens first, so a cutscene or email that loadNextRoom opens replaces it and
        // reopens it when finished.
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Gameplay>();
        GE_Engine.instance.loadNextRoom();
    }

    protected override void handleX(int userId = -1)
    {
        handleContinue();
    }

    public override void Update()
    {
        _reportTime += MGTime.deltaTimeUI;
        base.Update();
    }
}
