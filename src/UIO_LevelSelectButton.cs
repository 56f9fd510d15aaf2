/*
 * Builds one row of the level select list from saved progress. A row shows an optional large level
 * number, the title, the best time and the death count per player colour. Once the user has
 * finished any level under a challenge, it also shows three challenge marks. setLevelData creates
 * every field in one pass, choosing the layout by whether any challenge is complete, whether the
 * playlist is two- or four-player, and whether the game type is two-player. Locked rows are then
 * greyed, blanked and overlaid with the bar from addLockedBar. The row's w and h come from the
 * title field, and its collider stretches far across the screen.
 */
using UnityEngine;
using DG.Tweening;

public class UIO_LevelSelectButton : MGUIObject
{
    /// <summary>
    /// Assigned at the very end of setLevelData, after every field has been built.
    /// </summary>
    public DLevel level;
    private MGTextField _titleField;
    private MGTextField _levelNumberField;
    private MGTextField _timeField;
    private MGTextField _deathsField;
    private MGTextField _deathsField2;
    private MGTextField _deathsField3;
    private MGTextField _deathsField4;
    private MGBaseObject _slipperySprite;
    private MGBaseObject _oldTimeySprite;
    private MGBaseObject _bombRainSprite;
    private MGBaseObject _allSprite;
    public int levelIndex = 0;
    /// <summary>
    /// Background stripe, created only for unlocked levels with a stored time above 0; it stays
    /// null otherwise.
    /// </summary>
    private MGUIObject _stripeObj = null;
    private MGUIObject _lockedBar;

    #region Level Select V2
    /// <summary>
    /// Used only by addLockedBar, which starts the bar half of this value to the left of its left
    /// field.
    /// </summary>
    private float leftPadding = 300;

    #endregion


    public void removeLockedBar()
    {
        // Destroys the bar if one was created; the field keeps its reference afterwards.
        if (_lockedBar != null)
        {
            _lockedBar.destruct();
        }
    }

    /// <summary>
    /// Rebuilding removes any earlier bar first, so repeated calls leave one bar. Needs
    /// setLevelData to have created _deathsField and _levelNumberField or, on rows without one,
    /// _titleField.
    /// </summary>
    public void addLockedBar(int index= 0)
    {
        removeLockedBar();

        _lockedBar = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _lockedBar.setColor(DSColors.UILightGrey);

        // Width spans from half a padding left of the level number (the title on rows without one)
        // to the red death count; lx puts the centre midway between them.
        MGTextField leftField = _levelNumberField != null ? _levelNumberField : _titleField;
        // With leftField.x at 330 and _deathsField.x at 900, the width term is 900 − (330 − 150) =
        // 720.
        _lockedBar.sx =_deathsField.x - (leftField.x - leftPadding/2);
        _lockedBar.sy = 10;
        _lockedBar.sz = 1;
        // With the same numbers as lx values, lx = (900 + 330 − 150) / 2 = 540, the midpoint of
        // 180 and 900.
        _lockedBar.lx = (_deathsField.lx + leftField.lx - leftPadding/2) / 2;
        // y is copied from the red death count, so the bar runs along the row's stats.
        _lockedBar.y = _deathsField.y;
        _lockedBar.lz = -5;
    }

    public void setLevelData(int index, string number, string inTitle, DLevel inLevel, GAMETYPE levelPlayerType, bool unlocked)
    {
        // A time of 0 means no time is stored for this user; it decides both the stripe below and
        // the blanking of the stats.
        int levelTime = GE_Settings.getLevelTime(inLevel.prefabName, UserDataManager.primaryUserId);

        #region Completed/Incomplete Stripe
        // Locked levels never get the stripe, even if a time was saved.
        if (levelTime > 0 && unlocked)
        {
            _stripeObj = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
            _stripeObj.sx = 4000;
            _stripeObj.sy = 142.2f;
            MGMeshUtil.setMeshColor(_stripeObj, DSColors.UILightGrey);
            _stripeObj.z = 290;
            _stripeObj.lx = 1000;
        }
        #endregion

        // True when the user has completed any level with any challenge. It switches every row to
        // the layout with challenge marks, and since the result does not depend on the level, all
        // rows share one layout.
        bool checkAll = GE_Settings.getHasCompletedAnyLevelWithChallenge(UserDataManager.primaryUserId);
        // Only two- and four-player playlist levels show a separate level number; elsewhere
        // _levelNumberField stays null and the locked bar starts from the title.
        bool isVaultLevel = inLevel.playlist != "twoP" && inLevel.playlist != "fourP";
        if (!checkAll)
        {
            #region Level Number Field
            if (!isVaultLevel)
            {
                _levelNumberField = createText(number, DSAssets.FS_H0, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderHeavy);
                _levelNumberField.addPositionOffsetAnimation(new Vector2(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
            }

            #endregion

            #region Level Title Field
            // Holds the time and death fields so that a single offset animation slides them
            // together; it is a separate object from the _stripeObj field despite its name.
            MGUIObject stripeObj = this.createObj<MGUIObject>("_stripeObj");
            stripeObj.LPZ();

            if (isVaultLevel)
            {
                _titleField = createText(inTitle.ToUpper(), DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium);
                // Vault titles use the larger FS_H3 size at a scaled 660 and get no offset
                // animation of their own.
                _titleField.lx = MGUIScreenBase.GetScaled(660);
            }
            else
            {
                // Locked rows use DTranslation's medium font, the font in which the localized
                // locked caption set at the end of this method is drawn.
                if (unlocked)
                    _titleField = createText(inTitle.ToUpper(), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium, 75f/2);
                else
                    _titleField = createText(inTitle.ToUpper(), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DTranslation.GetMediumFont(), 75f/2);

                _titleField.lx = MGUIScreenBase.GetScaled(330);
                _titleField.addPositionOffsetAnimation(new Vector2(DSAssets.DSAnimationValues.LS_LevelTitleOffset, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
            }
            #endregion

            #region Longest Time Field
            // Two-player levels show just red and blue counts; yellow and green stay empty but
            // exist so the blanking code below can always call them.
            if (levelPlayerType == GAMETYPE.twoP)
            {
                _timeField = stripeObj.createText(MGTools.buildFullTimeCodeFromSeconds(levelTime), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium);
                _timeField.lx = MGUIScreenBase.GetScaled(875);

                // ToString("00") pads to at least two digits: 7 shows as 07, while 123 keeps all
                // three.
                _deathsField = stripeObj.createText(GE_Settings.getNumDeaths(inLevel.prefabName, INTERACTION_COLOR.red, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Red, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField.lx = MGUIScreenBase.GetScaled(1100);

                _deathsField2 = stripeObj.createText(GE_Settings.getNumDeaths(inLevel.prefabName, INTERACTION_COLOR.blue, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Blue, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField2.lx = MGUIScreenBase.GetScaled(1300);

                _deathsField3 = stripeObj.createText("", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Yellow, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField3.lx = MGUIScreenBase.GetScaled(1300);

                _deathsField4 = stripeObj.createText("", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Green, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField4.lx = MGUIScreenBase.GetScaled(1400);

            }
            else
            {
                // Four-player columns: the time at a scaled 700, then the red, blue, yellow and
                // green counts every 100 from 900.
                _timeField = stripeObj.createText(MGTools.buildFullTimeCodeFromSeconds(levelTime), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium);
                _timeField.lx = MGUIScreenBase.GetScaled(700);

                _deathsField = stripeObj.createText(GE_Settings.getNumDeaths(inLevel.prefabName, INTERACTION_COLOR.red, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Red, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField.lx = MGUIScreenBase.GetScaled(900);

                _deathsField2 = stripeObj.createText(GE_Settings.getNumDeaths(inLevel.prefabName, INTERACTION_COLOR.blue, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Blue, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField2.lx = MGUIScreenBase.GetScaled(1000);

                _deathsField3 = stripeObj.createText(GE_Settings.getNumDeaths(inLevel.prefabName, INTERACTION_COLOR.yellow, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Yellow, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField3.lx = MGUIScreenBase.GetScaled(1100);

                _deathsField4 = stripeObj.createText(GE_Settings.getNumDeaths(inLevel.prefabName, INTERACTION_COLOR.green, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Green, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField4.lx = MGUIScreenBase.GetScaled(1200);
            }

            stripeObj.addPositionOffsetAnimation(new Vector2(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
            #endregion

            #region Zero-in-a-Row Checker
            // Only an exact 0 blanks the stats; the fields still exist, so the locked handling
            // below can recolour them.
            if (levelTime == 0)
            {
                _timeField.setString("");
                _deathsField.setString("");
                _deathsField2.setString("");
                _deathsField3.setString("");
                _deathsField4.setString("");
            }
            #endregion
        }
        else//All challenge level, need other container
        {
            #region Level Number Field
            if (!isVaultLevel)
            {
                _levelNumberField = createText(number, DSAssets.FS_H0, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderHeavy);
                _levelNumberField.addPositionOffsetAnimation(new Vector2(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
            }

            #endregion

            #region Level Title Field
            MGUIObject stripeObj = this.createObj<MGUIObject>("_stripeObj");
            stripeObj.LPZ();

            if (isVaultLevel)
            {
                _titleField = createText(inTitle.ToUpper(), DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium);
                _titleField.lx = MGUIScreenBase.GetScaled(660);
            }
            else
            {
                if (unlocked)
                    _titleField = createText(inTitle.ToUpper(), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium, 75f/2);
                else
                    _titleField = createText(inTitle.ToUpper(), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DTranslation.GetMediumFont(), 75f/2);

                // In this layout the title moves left to a scaled 180 (330 in the other layout),
                // leaving room for the challenge marks on the right.
                _titleField.lx = MGUIScreenBase.GetScaled(180);
                _titleField.addPositionOffsetAnimation(new Vector2(DSAssets.DSAnimationValues.LS_LevelTitleOffset, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
            }
            #endregion

            #region Longest Time Field
            // Unscaled x at which the challenge marks start; it is chosen per layout and passed
            // through GetScaled below.
            float deathXPos = 0;

            if (levelPlayerType == GAMETYPE.twoP)
            {
                _timeField = stripeObj.createText(MGTools.buildFullTimeCodeFromSeconds(levelTime), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium);
                _timeField.lx = MGUIScreenBase.GetScaled(700);

                _deathsField = stripeObj.createText(GE_Settings.getNumDeaths(inLevel.prefabName, INTERACTION_COLOR.red, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Red, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField.lx = MGUIScreenBase.GetScaled(900);

                _deathsField2 = stripeObj.createText(GE_Settings.getNumDeaths(inLevel.prefabName, INTERACTION_COLOR.blue, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Blue, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField2.lx = MGUIScreenBase.GetScaled(1000);

                _deathsField3 = stripeObj.createText("", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Yellow, DSAssets.instance.fontLink.BlenderMedium);
                // Yellow and green stay empty in two-player rows, so placing them on blue's
                // position adds nothing visible.
                _deathsField3.lx = MGUIScreenBase.GetScaled(1000);

                _deathsField4 = stripeObj.createText("", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Green, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField4.lx = MGUIScreenBase.GetScaled(1000);

                deathXPos = 1200;
            }
            else
            {
                _timeField = stripeObj.createText(MGTools.buildFullTimeCodeFromSeconds(levelTime), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium);
                // After the time at 650, the counts sit 100 apart from 825 to 1125, so the marks
                // can start at 1300.
                _timeField.lx = MGUIScreenBase.GetScaled(650);

                _deathsField = stripeObj.createText(GE_Settings.getNumDeaths(inLevel.prefabName, INTERACTION_COLOR.red, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Red, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField.lx = MGUIScreenBase.GetScaled(825);

                _deathsField2 = stripeObj.createText(GE_Settings.getNumDeaths(inLevel.prefabName, INTERACTION_COLOR.blue, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Blue, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField2.lx = MGUIScreenBase.GetScaled(925);

                _deathsField3 = stripeObj.createText(GE_Settings.getNumDeaths(inLevel.prefabName, INTERACTION_COLOR.yellow, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Yellow, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField3.lx = MGUIScreenBase.GetScaled(1025);

                _deathsField4 = stripeObj.createText(GE_Settings.getNumDeaths(inLevel.prefabName, INTERACTION_COLOR.green, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Green, DSAssets.instance.fontLink.BlenderMedium);
                _deathsField4.lx = MGUIScreenBase.GetScaled(1125);

                deathXPos = 1300;
            }

            stripeObj.addPositionOffsetAnimation(new Vector2(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
            #endregion

            #region Zero-in-a-Row Checker
            if (levelTime == 0)
            {
                _timeField.setString("");
                _deathsField.setString("");
                _deathsField2.setString("");
                _deathsField3.setString("");
                _deathsField4.setString("");
            }
            #endregion

            #region Challenge Mode Sprites
            // A level finished with All counts as finished with each of the three challenges, so
            // isAll lights every mark.
            bool isAll = GE_Settings.getHasCompletedLevelWithChallenge(inLevel.prefabName,UserDataManager.primaryUserId, ChallengeMode.All);
            bool isSlippery = isAll || GE_Settings.getHasCompletedLevelWithChallenge(inLevel.prefabName,UserDataManager.primaryUserId, ChallengeMode.Slippery);
            bool isOldTimey = isAll || GE_Settings.getHasCompletedLevelWithChallenge(inLevel.prefabName,UserDataManager.primaryUserId, ChallengeMode.OldTimey);
            bool isBombRain = isAll || GE_Settings.getHasCompletedLevelWithChallenge(inLevel.prefabName,UserDataManager.primaryUserId, ChallengeMode.RainingBombs);
            MGUIObject container = this.createObj<MGUIObject>("challengeContainer");
            container.LPZ();

            Color checkColor = DSColors.UIDarkGrey;
            _slipperySprite = container.createSprite("gChallengeComplete");
            _slipperySprite.lx = MGUIScreenBase.GetScaled(deathXPos);
            // Completed challenges draw at full opacity and the others at 0.3, so all three mark
            // slots stay visible.
            checkColor.a = isSlippery ? 1 : 0.3f;
            _slipperySprite.setColor(checkColor);

            _oldTimeySprite = container.createSprite("gChallengeComplete");
            // Two-player rows put the marks at a scaled 1200, 1275 and 1350; four-player rows put
            // them at 1300, 1375 and 1450.
            _oldTimeySprite.lx = MGUIScreenBase.GetScaled(deathXPos + 75);
            checkColor.a = isOldTimey ? 1 : 0.3f;
            _oldTimeySprite.setColor(checkColor);

            _bombRainSprite = container.createSprite("gChallengeComplete");
            _bombRainSprite.lx = MGUIScreenBase.GetScaled(deathXPos + 150);
            checkColor.a = isBombRain ? 1 : 0.3f;
            _bombRainSprite.setColor(checkColor);

            // this shows a separate sprite that shows "all" in lieu of the three challenges
            _allSprite = container.createSprite("gChallengeCompleteAll");
            // Placed on the middle mark's position and fully transparent unless isAll, so it only
            // shows when all three marks are lit.
            _allSprite.lx = MGUIScreenBase.GetScaled(deathXPos + 75);
            checkColor.a = isAll ? 1 : 0;
            _allSprite.setColor(checkColor);

            container.addPositionOffsetAnimation(new Vector2(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
            #endregion
        }


        // Runs after either layout, so every field used below already exists.
        if (!unlocked)
        {
            // _levelNumberField is created only for non-vault rows, and this check keeps vault
            // rows from touching it while it is null.
            if (!isVaultLevel)
            {
                _levelNumberField.setColor(DSColors.UIMediumGrey);
            }

            _titleField.setColor(DSColors.UIDarkGrey);
            _timeField.setColor(DSColors.UIDarkGrey);
            _timeField.setString("");
            _deathsField.setString("");
            _deathsField2.setString("");
            _deathsField3.setString("");
            _deathsField4.setString("");
            // The title text is replaced rather than hidden, so w and h now measure the locked
            // caption.
            _titleField.setString(UnitySheetsData.Copy.txt_ui_locked.GetCopy());
            // Must follow field creation, because addLockedBar positions itself from _deathsField
            // and from the number or title field.
            addLockedBar(0);
        }



        this.level = inLevel;
    }

    public override void setColor(Color inColor)
    {
        // Only the title is recoloured; the number, time and death fields keep their colours.
        _titleField.setColor(inColor);
    }

    // functions to help with Mouse/Keypad In Functions
    public override BoxCollider addCustomBoxCollider()
    {
        BoxCollider _bc = GetComponent<BoxCollider>();

        // Sizing happens only when the collider is first added; an existing collider is returned
        // unchanged.
        if (_bc == null)
        {
            _bc = gameObject.AddComponent<BoxCollider>();
            this.ResetColliderSize();
        }
        return _bc;
    }

    public override void ResetColliderSize()
    {
        BoxCollider _bc = GetComponent<BoxCollider>();

        if (_bc != null)
        {
            Vector3 sv = _bc.size;
            // Screen.width times 100 makes the collider far wider than the screen (192000 for a
            // 1920-pixel screen), so the row reacts anywhere along its line; the height follows h,
            // the title's height.
            sv.x = Screen.width * 100;
            sv.y = h;
            _bc.size = sv;
        }
    }

    override public float w
    {
        get
        {
            // Before setLevelData runs the title is null and the row reports 0, so a collider
            // sized at that point has zero height.
            if (_titleField != null)
            {
                return _titleField.w;
            }
            return 0;
        }
    }

    override public float h
    {
        get
        {
            if (_titleField != null)
            {
                return _titleField.h;
            }
            return 0;
        }
    }
}
