/*
 * Builds and runs one row of a selector stack: a title plus, depending on itemType, a slider, a
 * button value with a rollover arrow, or a toggle value with left and right arrows. buildItem
 * creates the visuals once and syncs them to defaultSetting. After that, cycleByClick,
 * cycleOptions and SetCycleIndex move currentCycleIndex through labelArray, and changeLabelTo
 * keeps the value text and arrow tints in step. Index changes are stored in user or settings data
 * keyed by parentID and selectionID. Select and Deselect set a target height that Update eases the
 * slider block toward, and they swap rollover labels.
 */
using System;
using UnityEngine;
using MGExtensions;
using TMPro;

public class UIO_SelectorStackItem : MGUIObject
{
    public float gap = -1f;
    public float lineHeight = -1f;
    public UIO_SelectorStack parentStack;
    public bool showArrow = true;
    /// <summary>
    /// Index into labelArray. cycleOptions keeps it within 0..Length-1, but SetCycleIndex and
    /// changeLabelTo(int) use whatever index they are given.
    /// </summary>
    public int currentCycleIndex = 0;
    public string selectionID = String.Empty;
    public string parentID = String.Empty;
    public string dataID = String.Empty;
    public System.Action<MGUIInteraction> callback;

    public string[] labelArray = new string[] { };
    public string currentLabel = String.Empty;

    /// <summary>
    /// Starting index applied by buildItem; a value past the end of labelArray is pulled back to
    /// the last label.
    /// </summary>
    public int defaultSetting = 0;

    public bool showTextRollover = false;
    public MGTextField _stringField, _valueField;

    MGUIObject _sliderBar;
    public MGUIObject sliderBlock;
    /// <summary>
    /// Target height that Update eases sliderBlock toward: 60 while selected, 10 after Deselect.
    /// The speed is the lerp rate per UI second.
    /// </summary>
    float sliderBlockScale = 100;
    float sliderBlockScaleSpeed = 20;
    MGBaseObject _arrow;
    MGBaseObject _arrowToggleLeft, _arrowToggleRight;
    float slideXPos;

    public StackItemType itemType = StackItemType.Slider;
    public bool selected;

    public bool isSettingsOption;

    public delegate void OnCycle();
    public string cycleVoiceID;
    public OnCycle onCycle;
    public TMP_FontAsset fontOverride;

    float leftStringStart { get { return MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + 135; } }

    public enum StackItemType
    {
        Button,
        Slider,
        Toggle
    }

    #region INIT

    public float textSize = DSAssets.FS_H4;

    float _fontSize;
    TMP_FontAsset _font;
    Color _color;
    float _xPos;
    float _yPos;

    /// <summary>
    /// Set by SetRolloverDetails. Once it is true, buildItem keeps the supplied colour for a button
    /// instead of reading the value field's colour.
    /// </summary>
    bool _useCustomRolloverDetails = false;

    public override void init()
    {
        base.init();
    }

    public override BoxCollider addCustomBoxCollider()
    {
        // The collider is Screen.width * 100 wide, so clicks anywhere along the row hit it. Its
        // height is lineHeight, centred on the item.
        var boxCollider = gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
        boxCollider.center = new Vector3(0f, 0f, 0f);
        boxCollider.size = new Vector3(Screen.width * 100, lineHeight, 1f);
        return boxCollider;
    }

    public virtual void buildItem()
    {
        // Both label branches use selectionID as the title text; the clamped index only decides
        // currentLabel.
        currentCycleIndex = defaultSetting;

        var textName = string.Empty;
        if (labelArray.Length > 0)
        {
            if (currentCycleIndex >= labelArray.Length)
                currentCycleIndex = labelArray.Length - 1;

            currentLabel = labelArray[currentCycleIndex];
            textName = selectionID;
        }
        else
            textName = selectionID;

        // The title field is created only when there are labels, so an item with an empty
        // labelArray has no _stringField.
        if (labelArray.Length > 0)
        {
            var fontToUse = fontOverride != null ? fontOverride : DSAssets.FontLink.BlenderMedium;
            _stringField = _uiScreen.createText(textName, textSize, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, fontToUse);
            _stringField.transform.parent = this.transform;
            _stringField.LPZ();
        }

        if (itemType == StackItemType.Slider)
        {
            //BG
            _sliderBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);

            //Color
            _sliderBar.setColor(DSColors.UILightGrey);

            # region "Size"
            // Bar width is half the span from leftBorder + leftPadding + 175 to rightBorder -
            // leftPadding, scaled for the screen.
            _sliderBar.sx = MGUIScreenBase.GetScaled((MGUIScreenBase.rightBorder - MGUIScreenBase.leftPadding - (MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + 175)) / 2);
            _sliderBar.sy = 10f;
            _sliderBar.sz = 1f;
            # endregion

            # region "Position"
            // Subtracting half the bar width (w2) from (rightBorder - leftPadding) - (leftBorder +
            // leftPadding + 100) makes that point the bar's right end.
            _sliderBar.x = (MGUIScreenBase.rightBorder - MGUIScreenBase.leftPadding) - (MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + 100) - _sliderBar.w2;
            _sliderBar.ly = 0f;
            _sliderBar.lz = -5f;
            # endregion

            //BG
            sliderBlock = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);

            //Color
            sliderBlock.setColor(DSColors.UIDarkGrey);

            # region "Size"
            sliderBlock.sx = 40f;
            sliderBlock.sy = 60f;
            sliderBlock.sz = 1f;
            # endregion

            # region "Position"
            sliderBlock.lx = _sliderBar.lx;
            sliderBlock.ly = _sliderBar.ly;
            sliderBlock.lz = -10f;
            # endregion

            // A zero step keeps the index but runs cycleOptions' placement, storage, sound and
            // onCycle steps, which snaps the block to defaultSetting. With fewer than two labels
            // it returns early and the block stays where it was placed on the bar.
            cycleOptions(0);
        }

        else if (itemType == StackItemType.Button)
        {
            //Value
            _valueField = _uiScreen.createText(currentLabel, textSize, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkGrey, fontOverride != null ? fontOverride : DSAssets.FontLink.BlenderMedium);
            _valueField.transform.parent = this.transform;
            _valueField.LPZ();
            _valueField.lx = 550;
            _valueField.ly = 0;

            // A colour from an earlier SetRolloverDetails call is kept. Otherwise the field's own
            // colour becomes the one Deselect restores.
            if (!_useCustomRolloverDetails)
                _color = _valueField.getColor();

            //Arrow
            _arrow = createSprite("gArrowRight");
            _arrow.s = 0.72f;
            // Puts the arrow left of the value text, 2.5 of its half-widths away.
            _arrow.x = _valueField.x - _arrow.w2 - _arrow.w2 * 1.5f;
            _arrow.y = _valueField.y;

            _arrow.gameObject.SetActive(false);

            changeLabelTo(currentLabel);

            // This only changes the label if labelArray contains an empty string, because
            // changeLabelTo ignores labels it cannot find.
            if (showTextRollover)
                changeLabelTo(String.Empty);
        }

        else if (itemType == StackItemType.Toggle)
        {
            //Value
            _valueField = _uiScreen.createText(currentLabel, textSize, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkGrey, fontOverride != null ? fontOverride : DSAssets.FontLink.BlenderMedium);
            _valueField.transform.parent = this.transform;
            _valueField.LPZ();
            _valueField.lx = 750;
            _valueField.ly = 0;

            _color = _valueField.getColor();

            _arrowToggleLeft = createSprite("gArrowRight");
            _arrowToggleLeft.s = 0.72f;
            _arrowToggleLeft.rz = MathLib.degreesToRadians(180);
            _arrowToggleLeft.x = _valueField.x - _arrowToggleLeft.w;
            _arrowToggleLeft.y = _valueField.y;
            _arrowToggleLeft.gameObject.SetActive(false);

            // Both arrows start dimmed to 20% white; changeLabelTo brightens whichever direction
            // still has labels.
            MGMeshUtil.setMeshColor(_arrowToggleLeft, Color.white * 0.2f);

            _arrowToggleRight = createSprite("gArrowRight");
            _arrowToggleRight.s = 0.72f;
            _arrowToggleRight.x = _valueField.x + _valueField.w + _arrowToggleRight.w;
            _arrowToggleRight.y = _valueField.y;
            _arrowToggleRight.gameObject.SetActive(false);

            MGMeshUtil.setMeshColor(_arrowToggleRight, Color.white * 0.2f);
        }

        // Final sync for every item type, so the value text and toggle arrows show currentLabel.
        changeLabelTo(currentLabel);
    }

    /// <summary>
    /// Linear search for the first matching label; if no label matches, nothing changes.
    /// </summary>
    public void changeLabelTo(string inLabel)
    {
        var count = 0;
        foreach (string item in labelArray)
        {
            if (item == inLabel)
            {
                changeLabelTo(count);
                return;
            }
            count++;
        }
    }

    /// <summary>
    /// Sets the index and label without a bounds check. For a toggle with three labels, index 0
    /// leaves the left arrow dim and turns the right one white; index 2 does the reverse.
    /// </summary>
    public void changeLabelTo(int index)
    {
        currentCycleIndex = index;
        currentLabel = labelArray[index];

        if(_valueField != null)
            _valueField.setString(currentLabel);

        if (_arrowToggleLeft && _arrowToggleRight)
        {
            _arrowToggleLeft.gameObject.SetActive(true);
            _arrowToggleRight.gameObject.SetActive(true);

            MGMeshUtil.setMeshColor(_arrowToggleLeft, Color.white * 0.2f);
            MGMeshUtil.setMeshColor(_arrowToggleRight, Color.white * 0.2f);

            if (index > 0)
                MGMeshUtil.setMeshColor(_arrowToggleLeft, Color.white);

            if (index < labelArray.Length - 1)
                MGMeshUtil.setMeshColor(_arrowToggleRight, Color.white);

            // The right arrow is moved again because the value text's width changes with the
            // label.
            _arrowToggleRight.x = _valueField.x + _valueField.w + _arrowToggleRight.w;
        }
    }

    #endregion

    public void cycleByClick()
    {
        if (itemType == StackItemType.Slider)
        {
            var worldPoint = UI_MenuSystem.instance.uiCam.ScreenToWorldPoint(Input.mousePosition).x;

            // Using the mouse's world x from the UI camera: a click left of the block's left edge
            // steps down, right of its right edge steps up, and on the block does nothing.
            if (worldPoint < sliderBlock.x - sliderBlock.w2)
                cycleOptions(-1);
            else if (worldPoint > sliderBlock.x + sliderBlock.w2)
                cycleOptions(1);
        }

        else if (itemType == StackItemType.Toggle)
        {
            // A two-label toggle flips on any click, wherever it lands.
            if (labelArray.Length == 2)
            {
                if (currentCycleIndex == 0)
                    cycleOptions(+1);
                else
                    cycleOptions(-1);
                return;
            }

            var worldPoint = UI_MenuSystem.instance.uiCam.ScreenToWorldPoint(Input.mousePosition).x;

            // A click between the two arrows' inner edges does nothing.
            if (worldPoint < _arrowToggleLeft.x + _arrowToggleLeft.w2)
                cycleOptions(-1);
            else if (worldPoint > _arrowToggleRight.x - _arrowToggleRight.w2)
                cycleOptions(1);
        }
    }

    /// <summary>
    /// Jumps straight to an index and stores it under the parentID_selectionID key. Unlike
    /// cycleOptions, it plays no sound, writes nothing under dataID and does not call onCycle.
    /// </summary>
    public void SetCycleIndex(int index)
    {
        currentCycleIndex = index;
        changeLabelTo(currentCycleIndex);

        if (isSettingsOption)
            UserDataManager.SettingsData.SetInt(parentID + "_" + selectionID, currentCycleIndex);
        else
            UserDataManager.PrimaryUser.SetInt(parentID + "_" + selectionID, currentCycleIndex);

        if (sliderBlock != null)
        {
            slideXPos = sliderBlock.x;
            // Block x runs from the bar's left end (plus half a block) across the free track, in
            // proportion to index/(count-1). With five labels, index 2 lands at the midpoint.
            sliderBlock.x = (_sliderBar.x - _sliderBar.w2 + sliderBlock.w2) + (_sliderBar.w - sliderBlock.w) * ((float)currentCycleIndex / (labelArray.Length - 1));
            // The offset passed is old x minus new x, so the animation starts from where the block
            // was.
            sliderBlock.addPositionOffsetAnimation(new Vector3(slideXPos - sliderBlock.x, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0f, DSAssets.DSCurves.easeOutLong);
        }
    }

    /// <summary>
    /// Returns false when there are fewer than two labels or the step hits an end. Example: five
    /// labels at index 4 with +1 gives 5, which is clamped back to 4 with success false. The label,
    /// slider, storage and scroll sound still run, but the voice line and onCycle do not.
    /// </summary>
    public bool cycleOptions(int inDirection)
    {
        if (labelArray.Length < 2)
            return false;

        currentCycleIndex += inDirection;
        var success = true;
        if (currentCycleIndex < 0)
        {
            currentCycleIndex = 0;
            success = false;
        }
        if (currentCycleIndex > labelArray.Length - 1)
        {
            currentCycleIndex = labelArray.Length - 1;
            success = false;
        }

        changeLabelTo(currentCycleIndex);

        if (success && !string.IsNullOrEmpty(cycleVoiceID))
            MGSoundManager.instance.PlayVoice(cycleVoiceID, -1, true);

        if (sliderBlock != null)
        {
            slideXPos = sliderBlock.x;
            sliderBlock.x = (_sliderBar.x - _sliderBar.w2 + sliderBlock.w2) + (_sliderBar.w - sliderBlock.w) * ((float)currentCycleIndex / (labelArray.Length - 1));
            sliderBlock.addPositionOffsetAnimation(new Vector3(slideXPos - sliderBlock.x, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0f, DSAssets.DSCurves.easeOutLong);
        }

        // The index goes under parentID + "_" + selectionID, in settings data for settings options
        // and in the primary user's data otherwise.
        if (isSettingsOption)
            UserDataManager.SettingsData.SetInt(parentID + "_" + selectionID, currentCycleIndex);
        else
            UserDataManager.PrimaryUser.SetInt(parentID + "_" + selectionID, currentCycleIndex);
        MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.ui_scroll, -1, 1f);

        // With a dataID, a toggle stores its index. Other types store the label parsed as a float
        // when possible, so "0.5" becomes 0.5; otherwise they store the label text itself.
        if (!String.IsNullOrEmpty(dataID))
        {
            if (itemType == StackItemType.Toggle)
            {
                if (isSettingsOption)
                    UserDataManager.SettingsData.SetInt(dataID, currentCycleIndex);
                else
                    UserDataManager.PrimaryUser.SetInt(dataID, currentCycleIndex);
            }
            else
            {
                float value = 0;
                if (float.TryParse(currentLabel, out value))
                {
                    if (isSettingsOption)
                        UserDataManager.SettingsData.SetFloat(dataID, value);
                    else
                        UserDataManager.PrimaryUser.SetFloat(dataID, value);
                }
                else
                {
                    if (isSettingsOption)
                        UserDataManager.SettingsData.SetString(dataID, currentLabel);
                    else
                        UserDataManager.PrimaryUser.SetString(dataID, currentLabel);

                }

            }
        }

        if (success && onCycle != null)
            onCycle();

        return success;
    }

    internal void Deselect()
    {
        selected = false;

        if (sliderBlock)
        {
            sliderBlockScale = 10;
        }

        if (showTextRollover == true)
        {
            // With text rollover, index 1 is the deselected label and index 0 the selected one, so
            // labelArray needs at least two entries.
            changeLabelTo(1);
            _arrow.gameObject.SetActive(false);

            _valueField.setColor(_color);
            // The value text flickers from yellow back to the stored colour.
            _valueField.addAnimationStep(null, null, null, null, null, null, DSColors.UIYellow, _color, DSAssets.DSAnimationValues.G_EaseDuration_B, 0f, DSAssets.DSCurves.flicker);
        }
    }

    internal void Select()
    {
        selected = true;

        if (sliderBlock)
        {
            sliderBlockScale = 60;
        }

        if (showTextRollover)
        {
            changeLabelTo(0);
            _arrow.gameObject.SetActive(showArrow);

            ApplyRolloverDetails();
        }
    }

    public override void Update()
    {
        base.Update();

        // A frame-rate-scaled lerp. At speed 20 and a 0.016 s UI frame, t is 0.32, so a block 10
        // tall heading to 60 reaches about 26 that frame.
        if (sliderBlock != null)
            sliderBlock.sy = Mathf.Lerp(sliderBlock.sy, sliderBlockScale, sliderBlockScaleSpeed * MGTime.deltaTimeUI);
    }

    void ApplyRolloverDetails()
    {
        // Without custom details nothing is applied, and the value field keeps its built style.
        if (_useCustomRolloverDetails)
        {
            _valueField.lx = _xPos;
            _valueField.ly = _yPos;
            _valueField.setFont(_font);
            _valueField.setTextSize(_fontSize);
            _valueField.setColor(_color);
        }
    }

    public void SetRolloverDetails(float fontSize, TMP_FontAsset font, Color color, float xPos, float yPos)
    {
        _fontSize = fontSize;
        _font = font;
        _color = color;
        _xPos = xPos;
        _yPos = yPos;

        _useCustomRolloverDetails = true;

        // If the value field is not built yet, the stored details are applied on the next Select
        // with text rollover.
        if (_valueField)
        {
            ApplyRolloverDetails();
        }
    }
}
