using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A menu screen. The core system makes it, runs init, hands it its input value, then
/// createScreenArrangement and openScreen. closeScreen plays the outro (updateOutro, when
/// _useScreenOutro) or closes at once; a closed screen is destroyed.
/// The layout statics describe the UI camera's view: 1536 units high, centred on 0, as wide as the
/// window's aspect allows.
/// </summary>
public class MGUIScreenBase : MGUIObject
{
    #region Layout

    /// <summary>
    /// Half the UI camera's view height.
    /// </summary>
    private const float _halfViewHeight = 768f;

    /// <summary>
    /// The aspect the layout is made for; narrower windows scale the layout down.
    /// </summary>
    private const float _designAspect = 16f / 9f;

    public static float topBorder = _halfViewHeight;
    public static float bottomBorder = -_halfViewHeight;
    public static float rightBorder = _halfViewHeight * _designAspect;
    public static float leftBorder = -_halfViewHeight * _designAspect;
    public static float uiScale = 1f;

    /// <summary>
    /// Scale per unit of the GeoSquare prefab, a unit square.
    /// </summary>
    public const float geoSquareScale = 1f;

    /// <summary>
    /// Gap between the left or right border and the content column.
    /// </summary>
    public static float leftPadding { get { return GetScaled(200f); } }

    /// <summary>
    /// Gap between a border and a panel edge, half the padding.
    /// </summary>
    public static float gridLineLeft { get { return GetScaled(100f); } }

    /// <summary>
    /// Height of the title area under the top border.
    /// </summary>
    public static float headerHeight { get { return GetScaled(250f); } }

    public static float GetScaled(float value)
    {
        return value * uiScale;
    }

    /// <summary>
    /// Distance of the given layout column from the left border, one padding per column.
    /// </summary>
    public static float GetGridLine(float column)
    {
        return column * leftPadding;
    }

    /// <summary>
    /// Refits the borders to the window: 1920x1080 gives right border 1365.3; a window narrower
    /// than 16:9 also scales the layout down by its aspect.
    /// </summary>
    public static void calculateViewPortScale()
    {
        float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : _designAspect;
        topBorder = _halfViewHeight;
        bottomBorder = -_halfViewHeight;
        rightBorder = _halfViewHeight * aspect;
        leftBorder = -rightBorder;
        uiScale = Mathf.Min(1f, aspect / _designAspect);
    }

    #endregion

    protected SCREEN_STATE _screenState = SCREEN_STATE.closed;
    protected bool _useScreenOutro = false;
    protected bool requiresSolidClearFlag = true;
    protected float _outroTimer = 0f;

    /// <summary>
    /// UI time since the screen was made.
    /// </summary>
    protected float _screenTimer = 0f;
    protected float lineHeight = 100f;
    protected float lineGap = 0f;
    protected string _customInputVal = string.Empty;

    /// <summary>
    /// Handlers by the name of the clickable object's collider.
    /// </summary>
    protected Dictionary<string, MGUIInteraction> _interactions = new Dictionary<string, MGUIInteraction>();

    /// <summary>
    /// The handler of the object the mouse was pressed on; a release runs only that one.
    /// </summary>
    private MGUIInteraction _pressedInteraction;

    /// <summary>
    /// The system that opened this screen; its UI camera finds what the mouse is over.
    /// </summary>
    internal MGCoreSystem _coreSystem;

    public string customInputVal { get { return _customInputVal; } }

    public bool isOpen { get { return _screenState == SCREEN_STATE.open; } }

    /// <summary>
    /// Run by the core system after init, with the value the screen was opened with.
    /// </summary>
    internal void arrange(string inputVal)
    {
        _customInputVal = inputVal ?? string.Empty;
        createScreenArrangement();
    }

    protected virtual void createScreenArrangement()
    {
    }

    public virtual void openScreen()
    {
        setState(SCREEN_STATE.open);
    }

    /// <summary>
    /// Does nothing once the screen is closing or closed.
    /// </summary>
    public void closeScreen()
    {
        if (_screenState == SCREEN_STATE.closed || _screenState == SCREEN_STATE.outro)
        {
            return;
        }

        if (_useScreenOutro)
        {
            _outroTimer = 0f;
            setState(SCREEN_STATE.outro);
        }
        else
        {
            setState(SCREEN_STATE.closed);
        }
    }

    protected virtual void setState(SCREEN_STATE inNewState)
    {
        _screenState = inNewState;
        if (inNewState == SCREEN_STATE.closed)
        {
            destruct();
        }
    }

    /// <summary>
    /// Called every frame of the outro with _outroTimer advanced; it must end in the closed state.
    /// </summary>
    protected virtual void updateOutro()
    {
        setState(SCREEN_STATE.closed);
    }

    /// <summary>
    /// Makes obj clickable: it gets a collider (through addCustomBoxCollider) on the MGUI layer,
    /// and a click on it, or a confirm press while it is highlighted, calls methodCall.
    /// </summary>
    public void setObjectInteraction(MGUIObject obj, Action<MGUIInteraction> methodCall, MGUIInteraction.interactionPhase phase, float pressScale = 1f, string stringVal = "", int intVal = 0)
    {
        Collider col = obj.GetComponent<Collider>();
        if (col == null)
        {
            col = obj.addCustomBoxCollider();
        }
        // A trigger, so UI colliders never push the robots of the menu room.
        col.isTrigger = true;
        int uiLayer = LayerMask.NameToLayer("MGUI");
        if (uiLayer >= 0)
        {
            obj.gameObject.layer = uiLayer;
        }

        _interactions[col.name] = new MGUIInteraction(obj, methodCall, phase, intVal);
    }

    /// <summary>
    /// The clickable object under the given screen position, or null.
    /// </summary>
    public MGBaseObject mouseHighlight(Vector3 screenPosition)
    {
        MGUIInteraction interaction = interactionAt(screenPosition);
        return interaction != null ? interaction.parentObj : null;
    }

    /// <summary>
    /// A release at the given screen position runs the handler of the clickable object there, when
    /// the press was on that same object. Returns whether one ran.
    /// </summary>
    public virtual bool handleUp(int tID, Vector3 tPosition)
    {
        MGUIInteraction interaction = interactionAt(tPosition);
        MGUIInteraction pressed = _pressedInteraction;
        _pressedInteraction = null;
        if (interaction == null || interaction != pressed || interaction.phase != MGUIInteraction.interactionPhase.up || interaction.methodCall == null)
        {
            return false;
        }
        interaction.methodCall(interaction);
        return true;
    }

    /// <summary>
    /// Casts from the UI camera through the point; the nearest collider on the MGUI layer with a
    /// registered handler wins.
    /// </summary>
    private MGUIInteraction interactionAt(Vector3 screenPosition)
    {
        Camera cam = _coreSystem != null ? _coreSystem.uiCam : null;
        int uiLayer = LayerMask.NameToLayer("MGUI");
        if (cam == null || uiLayer < 0)
        {
            return null;
        }

        RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(screenPosition), Mathf.Infinity, 1 << uiLayer, QueryTriggerInteraction.Collide);
        Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        foreach (RaycastHit hit in hits)
        {
            MGUIInteraction interaction;
            if (_interactions.TryGetValue(hit.collider.name, out interaction) && interaction.parentObj != null)
            {
                return interaction;
            }
        }
        return null;
    }

    public override void Update()
    {
        base.Update();

        _screenTimer += MGTime.deltaTimeUI;

        if (_screenState == SCREEN_STATE.outro)
        {
            _outroTimer += MGTime.deltaTimeUI;
            updateOutro();
        }
        else if (_screenState == SCREEN_STATE.open && Input.GetMouseButtonDown(0))
        {
            _pressedInteraction = interactionAt(Input.mousePosition);
        }
        else if (_screenState == SCREEN_STATE.open && Input.GetMouseButtonUp(0))
        {
            handleUp(0, Input.mousePosition);
        }
    }
}
