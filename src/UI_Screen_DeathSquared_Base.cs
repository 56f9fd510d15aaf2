/*
 * Runs a menu screen that is driven by keyboard, mouse and controllers. Subclasses register
 * navigable objects through addToControllerObjects and create the selection bar. Each Update while
 * the screen is open picks a focus object, polls every Rewired player plus the keyboard and mouse,
 * and routes presses to virtual handle* methods for subclasses to override. Directional input
 * moves focus to the best-scoring neighbour. A small state machine (intro, moveUp, moveDown,
 * outro, rest) stretches the selection bar and eases it toward the focused object. updateOutro
 * slides the screen away in a direction chosen by forward or back navigation and then closes it.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;

public class UI_Screen_DeathSquared_Base : MGUIScreenBase
{
    /// <summary>
    /// Focused object. It is null after createSelectionBar; Update then defaults it to the first
    /// registered object, and seekControllerFocusObj or mouse hover replace it.
    /// </summary>
    protected MGBaseObject _currentControllerObj = null;

    /// <summary>
    /// The bar state plays for _currentBarStateDuration seconds of UI time. When it finishes,
    /// Update switches to rest and sets the duration to 0, which selects Update's plain easing
    /// branch.
    /// </summary>
    private BAR_STATE _selectionBarState = BAR_STATE.intro;
    private float     _currentBarStateDuration = 0.1f;
    private float     _currentBarStateProgress = 0;
    /// <summary>
    /// Navigable objects. The order matters only for the default focus, which is index 0.
    /// </summary>
    protected List<MGBaseObject> _controllerUIObjects = new List<MGBaseObject>();
    /// <summary>
    /// Cleared by handleCircle and set again in createScreenArrangement. updateOutro reads it to
    /// pick the slide direction and the bar curve.
    /// </summary>
    private bool _currentNavIsForwards = true;
    
    private MGBaseObject _controllerIcon;
    private MGTextField  _controlNumText;
    private int          _displayedControlNumCount = -1;

    private Transform _actionButtonParent;

    /// <summary>
    /// These held flags are cleared at the start of each UpdateInput and set if any player holds
    /// the button, so subclasses see this frame's state.
    /// </summary>
    protected bool _leftShoulderDown;
    protected bool _leftTriggerDown;
    protected bool _rightShoulderDown;
    protected bool _rightTriggerDown;

    /// <summary>
    /// Auto-repeat rule: the buffer grows while a direction is held, and a repeat fires once it
    /// passes 0.6. It is then reset to 0.6 minus the threshold, so later repeats come every
    /// threshold seconds. For example, at threshold 0.1 the first repeat comes after about 0.6 s
    /// and then roughly every 0.1 s.
    /// </summary>
    private const float _dPadRepeatLimit = 0.6f;

    protected Color     _transparent = new Color(1f, 1f, 1f, 0f);
    protected Color     _halfTrans = new Color(1f, 1f, 1f, 0.5f);
    private   float     _dpadAutoRepeaterBuffer;
    private   float     _dPadRepeatThreshold = 0.1f;
    private   float     _dPadHoldTime;
    protected bool      _logController;
    /// <summary>
    /// Passed to UI_MenuSystem.setupUIScreen when the arrangement is built.
    /// </summary>
    public    bool      useLivingHold = true;
    protected MGUIObject _selectionBar;
    /// <summary>
    /// Cached OldTimey challenge state. Update recolours the bar only when the setting differs from
    /// this value.
    /// </summary>
    private bool oldTimeySelectionBar = false;
    protected float     _selectionBarScale;
    /// <summary>
    /// Multiplies lineHeight for the resting bar height. updateOutro animates it and resets it to 1
    /// on close.
    /// </summary>
    private float _selectionBarScaleModifier = 1;

    public bool currentNavIsForward
    {
        get
        {
            return _currentNavIsForwards;
        }
    }

    protected string    screenName = string.Empty;
    protected MGTextField _screenTitle;
    protected MGUIObject  _screenTitleBar;

    public  bool     playForwardSound = true;
    /// <summary>
    /// Set true when the mouse moves while the last controller is the mouse, and cleared by any
    /// directional seek. While it is true, hovering sets the focus.
    /// </summary>
    protected bool  useMouseMovement = false;
    protected bool  useMouseToHighlightButton = true;

    /// <summary>
    /// Seeded in openScreen so that a cursor which has not moved does not switch the screen to
    /// mouse mode on its first update.
    /// </summary>
    private Vector3 lastMousePosition = Vector3.zero;

    public override void init()
    {
        base.init();
        _useScreenOutro = true;
        requiresSolidClearFlag = false;
    }

    protected override void createScreenArrangement()
    {
        base.createScreenArrangement();
        
        UI_MenuSystem.instance.showVignette();
        UI_MenuSystem.instance.setupUIScreen(useLivingHold);

        _currentNavIsForwards = true;
        createTitle();
        _controllerUIObjects.Clear();
        // The bar height is 100 units scaled by uiScale, and it doubles as lineHeight, which the
        // bar states use for size and clamping.
        _selectionBarScale = 100 * MGUIScreenBase.uiScale;
        SetLineHeight(_selectionBarScale);
    }

    public override void openScreen()
    {
        _currentBarStateProgress = 0;
        // The intro plays for 0.85 s, during which Update's intro branch shapes the bar height
        // from the selectionBarScale curve.
        _currentBarStateDuration = 0.85f;
        _selectionBarState = BAR_STATE.intro;
        lastMousePosition = Input.mousePosition;
        base.openScreen();
    }

    protected void createSelectionBar()
    {
        _currentControllerObj = null;
        // The bar starts with zero height so it visibly grows. Its width is three times
        // rightBorder so it spans the screen.
        _selectionBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _selectionBar.setColor(DSColors.UIYellow);
        _selectionBar.sx = MGUIScreenBase.rightBorder * 3f;
        _selectionBar.sy = 0;
        _selectionBar.z  = 25;
    }

    protected void SetLineHeight(float height)
    {
        lineHeight = height;
    }

    protected void createTitle()
    {
        createTitle(DSColors.UIDarkGrey, DSColors.UIMediumGrey);
    }

    protected void createTitle(Color textColour, Color barColour, bool blinkAnimation = false)
    {
        // The previous title and bar are destroyed first, so calling createTitle again (for
        // example with other colours) does not stack duplicates.
        if (_screenTitle != null)
        {
            Destroy(_screenTitle.gameObject);
        }
        if (_screenTitleBar != null)
        {
            Destroy(_screenTitleBar.gameObject);
        }

        _screenTitle = createText(screenName, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, textColour, DTranslation.GetMediumFont());
        _screenTitle.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        _screenTitle.y = MGUIScreenBase.topBorder - GetScaled(70);
        _screenTitle.z = -280;

        _screenTitleBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _screenTitleBar.setColor(barColour);
        _screenTitleBar.sx = GetScaled(180);
        _screenTitleBar.sy = 7;
        _screenTitleBar.sz = 1;
        // Offsetting by half the bar width lines its left edge up with the title's x. The y places
        // it below the title by both half-heights plus a scaled 10-unit gap.
        _screenTitleBar.x = _screenTitle.x + _screenTitleBar.w2;
        _screenTitleBar.y = _screenTitle.y - _screenTitle.h2 - _screenTitleBar.h2 - MGUIScreenBase.GetScaled(10);
        _screenTitleBar.z = -280;

        if (!blinkAnimation)
        {
            _screenTitle.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);
        }
        else 
        {
            _screenTitle.addScaleAnimation(new Vector3(0,0), DSAssets.DSAnimationValues.G_EaseDuration_C, null, DSAssets.DSCurves.flicker);
        }

        // The step pairs the bar's right-edge position with zero x scale and the current y scale.
        var barRestScaleX = _screenTitleBar.x + _screenTitleBar.w2;
        var barRestScaleY = _screenTitleBar.y;
        _screenTitleBar.addAnimationStep(new Vector3(barRestScaleX, barRestScaleY, 0), null, null, null, new Vector3(0, _screenTitleBar.sy, 0), null, null, null, DSAssets.DSAnimationValues.G_EaseDuration_C, null, DSAssets.DSCurves.easeOutLong);

        // With the name "//HIDE" the title and bar are still created but deactivated, so code that
        // reads _screenTitle, such as createNumControllersDisplay, keeps working.
        _screenTitle.gameObject.SetActive(screenName != "//HIDE");
        _screenTitleBar.gameObject.SetActive(screenName != "//HIDE");
    }

    private MGBaseObject _bg;

    protected void createBG()
    {
        _bg = createSprite("gMainBG");
        // Dividing the border by the sprite's half-size gives the scale that fits the screen, with
        // 0.05 added on top. Update recomputes this each call so the background follows border
        // changes.
        _bg.sx = (MGUIScreenBase.rightBorder / _bg.w2) + .05f;
        _bg.sy = (MGUIScreenBase.topBorder / _bg.h2) + .05f;
        _bg.z = 25;
    }

    public virtual void engineStateChanged(ENGINESTATE newState)
    {

    }

    /// <summary>
    /// The title must already exist, because the icon's y is derived from _screenTitle. Any earlier
    /// icon and text are destroyed so rebuilding does not duplicate them.
    /// </summary>
    protected void createNumControllersDisplay()
    {
        if (_controllerIcon != null)
        {
            Destroy(_controllerIcon.gameObject);
            _controllerIcon = null;
        }

        if (_controlNumText != null)
        {
            Destroy(_controlNumText.gameObject);
            _controlNumText = null;
        }

        _controllerIcon = createSprite("gControllerIcon");
        _controllerIcon.x = MGUIScreenBase.rightBorder - MGUIScreenBase.leftPadding + _controllerIcon.w2;
        _controllerIcon.y = _screenTitle.y + _screenTitle.h2 - _controllerIcon.h2;
        _controllerIcon.z = -280;

        // The "00" format pads the joystick count to two digits, so 3 shows as "03" and 12 as
        // "12".
        _controlNumText = createText(ReInput.controllers.joystickCount.ToString("00"), DSAssets.FS_H05, MGTextField.hAlign.center, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DSAssets.FontLink.BlenderHeavy);
        _controlNumText.x = _controllerIcon.x + _controllerIcon.w2 + _controlNumText.w2 + GetScaled(40);
        _controlNumText.y = _controllerIcon.y;
        _controlNumText.z = -280;
    }

    public void addToControllerObjects(MGUIObject obj)
    {
        _controllerUIObjects.Add(obj);
    }

    /// <summary>
    /// Returns whether focus moved or an option cycled. Horizontal input on a selector stack item
    /// cycles its options instead of moving focus. Otherwise each other object is scored by
    /// distance plus (1 - alignment) × topBorder, and only objects with alignment above 0.1 count.
    /// Example with direction (0,-1) and topBorder 540: an object 100 straight below scores 100.
    /// One at (200,-100) has alignment 0.447 and scores 223.6 + 0.553×540 ≈ 522, so the first one
    /// wins. No candidate is found while the focus is null.
    /// </summary>
    protected virtual bool seekControllerFocusObj(Vector3 direction)
    {
        useMouseMovement = false;

        if (Mathf.Abs(direction.x ) > 0.5f && _currentControllerObj != null)
        {
            UIO_SelectorStackItem selectorItem = _currentControllerObj as UIO_SelectorStackItem;

            if (selectorItem != null)
            {
                return selectorItem.cycleOptions((int)direction.x);
            }
        }

        float minDistance = float.MaxValue;
        MGBaseObject closestObject = null;
        Vector3 curDiff = Vector3.zero;
        float dot = 0;
        float length = 0;
        foreach (MGBaseObject b in _controllerUIObjects)
        {
            if (b != null && _currentControllerObj != null && _currentControllerObj != b)
            {
                curDiff = new Vector3(b.x - _currentControllerObj.x, b.y - _currentControllerObj.y);

                dot = Mathf.Clamp(Vector3.Dot(direction, curDiff.normalized), 0f, 1f);

                if (Vector3.Dot(direction, curDiff.normalized) > .1f)
                {
                    length = curDiff.magnitude + (1 - dot) * topBorder;

                    if (length < minDistance)
                    {
                        minDistance = length;
                        closestObject = b;
                    }
                }
            }
        }

        if (closestObject != null)
        {
            if (_currentControllerObj != null)
            {
                // Restarts the bar animation. The bar stretches upward if the target is higher;
                // equal or lower y counts as moveDown.
                _currentBarStateProgress = 0;
                _currentBarStateDuration = DSAssets.DSAnimationValues.G_BarUpDownScaleDuration;
                if (closestObject.y - _currentControllerObj.y > 0)
                {
                    _selectionBarState = BAR_STATE.moveUp;
                }
                else
                {
                    _selectionBarState = BAR_STATE.moveDown;
                }

                MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.ui_scroll);
            }

            _currentControllerObj = closestObject;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Activation needs a Collider on the focused object. Its name is the key into _interactions.
    /// Only when a method is registered is it called and the bar put into a 1.5 s outro state;
    /// otherwise nothing happens.
    /// </summary>
    protected virtual void handleX(int userId = -1)
    {
        if (_currentControllerObj != null)
        {
            var interactionObj = _currentControllerObj.GetComponent<Collider>();

            if (interactionObj == null)
            {
                return;
            }

            if (_interactions.ContainsKey(interactionObj.name))
            {
                MGUIInteraction interaction = _interactions[interactionObj.name];

                if (interaction.methodCall != null)
                {
                    interaction.methodCall(interaction);

                    _currentBarStateProgress = 0;
                    _currentBarStateDuration = 1.5f;
                    _selectionBarState = BAR_STATE.outro;
                }
            }
        }
    }

    /// <summary>
    /// The base version only marks the navigation as backward, which updateOutro uses to slide
    /// right and play the exit curve.
    /// </summary>
    protected virtual void handleCircle()
    {
        _currentNavIsForwards = false;
    }

    protected virtual void handleTriangle()
    {

    }

    protected virtual void handleSquare()
    {

    }

    protected virtual void handleStartBtn()
    {

    }

    protected virtual void handleLeftTrigger()
    {

    }

    protected virtual void handleRightTrigger()
    {

    }

    protected virtual void handleSelectButton()
    {

    }

    /// <summary>
    /// Outro timeline in seconds of _outroTimer: a 0.04 delay, then 0.1 of slide. For example, at
    /// 0.09 the normalised time is 0.5. At 0.14 every child object except the bar is hidden, at
    /// 0.22 the bar is hidden, and at 0.32 the offset and modifier reset and the screen closes.
    /// </summary>
    protected override void updateOutro()
    {
        float delayBarOutDuration = 0.04f;
        float barHoldDuration = 0.1f;
        float decelerationDuration = 0.08f;
        float postBarScaleDuration = 0.1f;

        float time = Mathf.Clamp((_outroTimer - delayBarOutDuration) / barHoldDuration, 0, 1);

        if(_currentNavIsForwards)
        {
            _selectionBarScaleModifier = DSAssets.DSCurves.selectionBarEnter.Evaluate(time);
            // Forward navigation slides the screen up to 100 units left; backward slides it right.
            x = -100 * DSAssets.DSCurves.easeIn.Evaluate(time);
        }
        else
        {
            x = 100 * DSAssets.DSCurves.easeIn.Evaluate(time);
            _selectionBarScaleModifier = DSAssets.DSCurves.selectionBarExit.Evaluate(time);
        }

        if(_outroTimer >= barHoldDuration + delayBarOutDuration)
        {
            foreach(MGBaseObject uiObject in gameObject.GetComponentsInChildren<MGBaseObject>())
            {
                if(uiObject != _selectionBar && uiObject != this)
                {
                    uiObject.gameObject.SetActive(false);
                }
            }
        }

        if(_outroTimer >= barHoldDuration + decelerationDuration + delayBarOutDuration && _selectionBar != null)
        {
            _selectionBar.gameObject.SetActive(false);
        }

        if(_outroTimer >= barHoldDuration + decelerationDuration + postBarScaleDuration + delayBarOutDuration)
        {
            x = 0;
            _selectionBarScaleModifier = 1;
            setState(SCREEN_STATE.closed);
        }
    }

    protected virtual bool CanHandleX(Player p)
    {
        return true;
    }

    /// <summary>
    /// Routes to the same handler as Escape, right mouse button and the Circle action.
    /// </summary>
    protected void BackClicked()
    {
        handleCircle();
    }

    /// <summary>
    /// Routes to the same handler as Tab and the Select action.
    /// </summary>
    protected void SettingsClicked()
    {
        handleSelectButton();
    }

    public override void Update()
    {
        base.Update();
        
        if (_bg != null)
        {
            _bg.sx = (MGUIScreenBase.rightBorder / _bg.w2) + .05f;
            _bg.sy = (MGUIScreenBase.topBorder  / _bg.h2) + .05f;
        }

        // Branch for an active bar state. The bar's y moves a fixed fraction of the remaining gap
        // each update. In the move states the bar is stretched by up to 300 units, then clamped so
        // its trailing edge does not pass the target line's edge. moveDown keeps the bottom edge
        // from going below the focused object's bottom; moveUp keeps the top edge from going above
        // its top.
        if (_currentBarStateDuration > 0 && _selectionBar != null && _currentControllerObj != null)
        {
            float normalizedBarState = _currentBarStateProgress / _currentBarStateDuration;
            _selectionBar.y += (_currentControllerObj.y - _selectionBar.y) * DSAssets.DSAnimationValues.G_BarSpeedVertical;

            switch (_selectionBarState)
            {
                case BAR_STATE.intro:
                    _selectionBar.sy = lineHeight + -500 * DSAssets.DSCurves.selectionBarScale.Evaluate(normalizedBarState);
                    break;
                case BAR_STATE.moveDown:
                    _selectionBar.sy = lineHeight + 300 * DSAssets.DSCurves.selectionBarUpDownScale.Evaluate(normalizedBarState);
                    if (_selectionBar.y < _currentControllerObj.y - lineHeight / 2 + _selectionBar.h2)
                    {
                        _selectionBar.y = _currentControllerObj.y - lineHeight / 2 + _selectionBar.h2;
                    }
                    break;
                case BAR_STATE.moveUp:
                    _selectionBar.sy = lineHeight + 300 * DSAssets.DSCurves.selectionBarUpDownScale.Evaluate(normalizedBarState);
                    if (_selectionBar.y > _currentControllerObj.y + lineHeight / 2 - _selectionBar.h2)
                    {
                        _selectionBar.y = _currentControllerObj.y + lineHeight / 2 - _selectionBar.h2;
                    }
                    break;
                case BAR_STATE.outro:
                    break;
                case BAR_STATE.rest:
                    break;
                default:
                    break;
            }
        }
        else if (_selectionBar != null && _currentControllerObj != null)
        {
            _selectionBar.y += (_currentControllerObj.y - _selectionBar.y) * DSAssets.DSAnimationValues.G_BarSpeedVertical;
            _selectionBar.sy += ((lineHeight * _selectionBarScaleModifier) - _selectionBar.sy) * 0.5f;
        }

        // Progress runs until the duration is reached. After that, resetting the duration to 0
        // keeps the active branch off until a new state starts.
        if (_currentBarStateProgress < _currentBarStateDuration)
        {
            _currentBarStateProgress += MGTime.deltaTimeUI;
        }
        else
        {
            if (_selectionBarState != BAR_STATE.rest)
            {
                _selectionBarState = BAR_STATE.rest;
            }

            _currentBarStateDuration = 0;
        }

        // Focus, sprite frames and input run only while the screen is open, so an opening or
        // closing screen ignores input.
        if (_screenState == SCREEN_STATE.open)
        {
            if (_controlNumText != null && _displayedControlNumCount != ReInput.controllers.joystickCount)
            {
                _controlNumText.setString(ReInput.controllers.joystickCount.ToString("00"));
                _controlNumText.x = _controllerIcon.x + _controllerIcon.w2 + _controlNumText.w2 + GetScaled(40);
            }

            if (_currentControllerObj == null)
            {
                if (_controllerUIObjects.Count > 0)
                {
                    _currentControllerObj = _controllerUIObjects[0];
                }
            }

            if (_currentControllerObj != null)
            {
                // A focused selector item is pushed to its parent stack every update to keep the
                // stack's selection in step with the focus.
                UIO_SelectorStackItem item = _currentControllerObj as UIO_SelectorStackItem;

                if (item != null)
                {
                    if (item.parentStack != null)
                    {
                        item.parentStack.setSelectedItem(item);
                    }
                }
            }

            foreach (MGBaseObject comp in _controllerUIObjects)
            {
                if (comp != null)
                {
                    if (comp.hasSprite)
                    {
                        // Frame 1 marks the focused object and frame 0 every other one, so only
                        // one sprite looks highlighted.
                        if (_currentControllerObj == comp)
                        {
                            comp.sprite.setCurrentFrame(1);
                        }
                        else
                        {
                            comp.sprite.setCurrentFrame(0);
                        }
                    }
                }
            }

            UpdateInput();

            // Mouse hover takes focus only when the cursor is unlocked. Otherwise the code watches
            // for the cursor moving while the mouse was the last controller used.
            if(useMouseMovement && useMouseToHighlightButton && Cursor.lockState == CursorLockMode.None)
            {
                MGBaseObject mouseObject = mouseHighlight(Input.mousePosition);
                if(mouseObject != null)
                {
                    _currentControllerObj = mouseObject;
                }
            }
            else
            {
                if(lastMousePosition != Input.mousePosition && AppMain.instance.lastController == "Mouse")
                {
                    useMouseMovement = true;
                }
                lastMousePosition = Input.mousePosition;
            }

        }
        // Checked whatever the screen state is, so the bar colour follows the OldTimey setting as
        // soon as it changes.
        if (_selectionBar != null && oldTimeySelectionBar != GE_Settings.getChallengeEnabled(ChallengeMode.OldTimey)) 
        {
            oldTimeySelectionBar = GE_Settings.getChallengeEnabled(ChallengeMode.OldTimey);
            _selectionBar.setColor(oldTimeySelectionBar ? DSColors.UIMediumDarkGrey : DSColors.UIYellow);
        }
    }

    /// <summary>
    /// Keyboard is handled before the Rewired players. An arrow key press this frame skips every
    /// player's analog stick, so a key press and a stick push do not both move the focus. Held
    /// keys, held d-pads and held sticks share one repeat buffer. A repeat leaves the buffer below
    /// 0.6 and it only grows at the end, so at most one repeat fires per call.
    /// </summary>
    private void UpdateInput()
    {
        _leftShoulderDown = false;
        _leftTriggerDown = false;
        _rightShoulderDown = false;
        _rightTriggerDown = false;

        bool axisInputThisFrame = false;

        if (Input.GetKeyDown(KeyCode.Return))
        {
            handleX();
        }

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            handleSelectButton();
        }

        // The right mouse button acts as back, like Escape.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(1))
        {
            handleCircle();
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            seekControllerFocusObj(new Vector3(-1, 0));
            axisInputThisFrame = true;
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            seekControllerFocusObj(new Vector3(1, 0));
            axisInputThisFrame = true;
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            seekControllerFocusObj(new Vector3(0, 1));
            axisInputThisFrame = true;
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            seekControllerFocusObj(new Vector3(0, -1));
            axisInputThisFrame = true;
        }

        bool dPadFrame = false;

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            dPadFrame = true;

            if (_dpadAutoRepeaterBuffer > _dPadRepeatLimit)
            {
                _dpadAutoRepeaterBuffer = _dPadRepeatLimit - _dPadRepeatThreshold;

                seekControllerFocusObj(new Vector3(-1, 0));
            }
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            dPadFrame = true;

            if (_dpadAutoRepeaterBuffer > _dPadRepeatLimit)
            {
                _dpadAutoRepeaterBuffer = _dPadRepeatLimit - _dPadRepeatThreshold;

                seekControllerFocusObj(new Vector3(1, 0));
            }
        }

        if (Input.GetKey(KeyCode.UpArrow))
        {
            dPadFrame = true;

            if (_dpadAutoRepeaterBuffer > _dPadRepeatLimit)
            {
                _dpadAutoRepeaterBuffer = _dPadRepeatLimit - _dPadRepeatThreshold;

                seekControllerFocusObj(new Vector3(0, 1));
            }
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            dPadFrame = true;

            if (_dpadAutoRepeaterBuffer > _dPadRepeatLimit)
            {
                _dpadAutoRepeaterBuffer = _dPadRepeatLimit - _dPadRepeatThreshold;

                seekControllerFocusObj(new Vector3(0, -1));
            }
        }

        int numPlayersWithInput = 0;

        foreach (Player p in ReInput.players.AllPlayers)
        {
            numPlayersWithInput++;

            if (numPlayersWithInput > 4)
            {
                numPlayersWithInput = 4;
            }

            if (p.GetButton("LeftShoulder"))
            {
                _leftShoulderDown = true;
            }

            if (p.GetButtonDown("LeftTrigger"))
            {
                handleLeftTrigger();
            }

            if (p.GetButton("LeftTrigger"))
            {
                _leftTriggerDown = true;
            }

            if (p.GetButton("RightShoulder"))
            {
                _rightShoulderDown = true;
            }

            if (p.GetButtonDown("RightTrigger"))
            {
                handleRightTrigger();
            }

            if (p.GetButton("RightTrigger"))
            {
                _rightTriggerDown = true;
            }

            if (p.GetButtonDown("ActionX"))
            {
                handleX();
            }

            if (p.GetButtonDown("ActionCircle"))
            {
                handleCircle();
            }

            if (p.GetButtonDown("ActionTriangle"))
            {
                handleTriangle();
            }

            if (p.GetButtonDown("ActionSquare"))
            {
                handleSquare();
            }

            if (p.GetButtonDown("Start"))
            {
                handleStartBtn();
            }

            if (p.GetButtonDown("Select"))
            {
                handleSelectButton();
            }

            if (p.GetButtonDown("dpadLeft"))
            {
                seekControllerFocusObj(new Vector3(-1, 0));
            }

            if (p.GetButtonDown("dpadRight"))
            {
                seekControllerFocusObj(new Vector3(1, 0));
            }

            if (p.GetButtonDown("dpadUp"))
            {
                seekControllerFocusObj(new Vector3(0, 1));
            }

            if (p.GetButtonDown("dpadDown"))
            {
                seekControllerFocusObj(new Vector3(0, -1));
            }

            if (p.GetButton("dpadLeft"))
            {
                dPadFrame = true;

                if (_dpadAutoRepeaterBuffer > _dPadRepeatLimit)
                {
                    _dpadAutoRepeaterBuffer = _dPadRepeatLimit - _dPadRepeatThreshold;

                    seekControllerFocusObj(new Vector3(-1, 0));
                }
            }

            if (p.GetButton("dpadRight"))
            {
                dPadFrame = true;

                if (_dpadAutoRepeaterBuffer > _dPadRepeatLimit)
                {
                    _dpadAutoRepeaterBuffer = _dPadRepeatLimit - _dPadRepeatThreshold;

                    seekControllerFocusObj(new Vector3(1, 0));
                }
            }

            if (p.GetButton("dpadUp"))
            {
                dPadFrame = true;

                if (_dpadAutoRepeaterBuffer > _dPadRepeatLimit)
                {
                    _dpadAutoRepeaterBuffer = _dPadRepeatLimit - _dPadRepeatThreshold;

                    seekControllerFocusObj(new Vector3(0, 1));
                }
            }

            if (p.GetButton("dpadDown"))
            {
                dPadFrame = true;

                if (_dpadAutoRepeaterBuffer > _dPadRepeatLimit)
                {
                    _dpadAutoRepeaterBuffer = _dPadRepeatLimit - _dPadRepeatThreshold;

                    seekControllerFocusObj(new Vector3(0, -1));
                }
            }

            if (axisInputThisFrame)
                continue;

            float yValue = p.GetAxis("Move Vertical");
            float xValue = p.GetAxis("Move Horizontal");

            // The larger axis wins, and a tie goes to the horizontal branch. A stick whose
            // previous value was at most 0.01 counts as a fresh push and moves at once; a stick
            // that stays pushed moves only through the repeat buffer.
            bool controllingMoveVertical = Mathf.Abs(yValue) > Mathf.Abs(xValue);

            if (controllingMoveVertical && yValue != 0)
            {
                float previousVerticalMovement = Mathf.Abs(p.GetAxisPrev("Move Vertical"));
                bool startingMove = previousVerticalMovement <= 0.01f;

                dPadFrame = true;

                if (yValue > 0)
                {
                    if (startingMove)
                    {
                        seekControllerFocusObj(new Vector3(0, 1));
                    }
                    else if (_dpadAutoRepeaterBuffer > _dPadRepeatLimit)
                    {
                        _dpadAutoRepeaterBuffer = _dPadRepeatLimit - _dPadRepeatThreshold;

                        seekControllerFocusObj(new Vector3(0, 1));
                    }
                }
                else if (startingMove)
                {
                    seekControllerFocusObj(new Vector3(0, -1));
                }
                else
                {
                    if (_dpadAutoRepeaterBuffer > _dPadRepeatLimit)
                    {
                        _dpadAutoRepeaterBuffer = _dPadRepeatLimit - _dPadRepeatThreshold;

                        seekControllerFocusObj(new Vector3(0, -1));
                    }
                }
            }

            if (!controllingMoveVertical && xValue != 0)
            {
                float previousHorizontalMovement = Mathf.Abs(p.GetAxisPrev("Move Horizontal"));
                bool startingMove = previousHorizontalMovement <= 0.01f;
                dPadFrame = true;
                if (startingMove)
                {
                    if (xValue > 0)
                    {
                        seekControllerFocusObj(new Vector3(1, 0));
                    }
                    else
                    {
                        seekControllerFocusObj(new Vector3(-1, 0));
                    }
                }
                else if (xValue > 0)
                {
                    if (_dpadAutoRepeaterBuffer > _dPadRepeatLimit)
                    {
                        _dpadAutoRepeaterBuffer = _dPadRepeatLimit - _dPadRepeatThreshold;

                        seekControllerFocusObj(new Vector3(1, 0));
                    }
                }
                else
                {
                    if (_dpadAutoRepeaterBuffer > _dPadRepeatLimit)
                    {
                        _dpadAutoRepeaterBuffer = _dPadRepeatLimit - _dPadRepeatThreshold;

                        seekControllerFocusObj(new Vector3(-1, 0));
                    }
                }
            }
        }

        // The buffer grows by UI delta time and the hold time by MGTime.deltaTime. Holding longer
        // tightens the repeat threshold to 0.05 after 1.5 s and 0.025 after 3 s. A frame with
        // nothing held resets all three, so the next press waits the full 0.6 s before repeating.
        if (dPadFrame) 
        {
            _dpadAutoRepeaterBuffer += MGTime.deltaTimeUI;

            _dPadHoldTime += MGTime.deltaTime;

            if (_dPadHoldTime > 3)
            {
                _dPadRepeatThreshold = .025f;
            }
            else if (_dPadHoldTime > 1.5f)
            {
                _dPadRepeatThreshold = .05f;
            }
        }
        else
        {
            _dPadHoldTime = 0;
            _dPadRepeatThreshold = .1f;
            _dpadAutoRepeaterBuffer = 0;
        }
    }
}
