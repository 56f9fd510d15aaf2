using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every framework object: position, rotation and scale shortcuts, the size of its own
/// renderer, colour, and simple tweens that Update plays on UI time.
/// x/y/z are world position, lx/ly/lz local position, s/sx/sy/sz local scale and rx/ry/rz local
/// rotation in radians. w/h are the world size of the object's own renderer (a sprite's quad, a
/// mesh's bounds, a text's measured size), w2/h2 half of it.
/// </summary>
public class MGBaseObject : MonoBehaviour
{
    /// <summary>
    /// The container that created this object and the screen it belongs to; both set by createObj,
    /// createSprite and createText before init runs.
    /// </summary>
    [HideInInspector] public MGObjectContainer _parentContainer;
    [HideInInspector] public MGUIScreenBase _uiScreen;

    /// <summary>
    /// Kept for the object's own movement code; nothing here moves the object by it.
    /// </summary>
    [HideInInspector] public Vector3 velocity;

    /// <summary>
    /// On destruct, also destroy the object's own mesh copies (clearMeshOnDestruct), or those of
    /// its children as well (clearChildMeshesOnDestruct).
    /// </summary>
    [HideInInspector] public bool clearMeshOnDestruct = false;
    [HideInInspector] public bool clearChildMeshesOnDestruct = false;

    private bool _secondaryInitDone = false;
    private bool _destructed = false;
    private List<MGTween> _tweens;

    #region Life

    /// <summary>
    /// Runs once from createObj, createSprite or createText, before they return.
    /// </summary>
    public virtual void init()
    {
    }

    /// <summary>
    /// Runs once later, before the object's first Update, when its creator has set it up.
    /// </summary>
    public virtual void secondaryInit()
    {
    }

    protected void Start()
    {
        runSecondaryInit();
    }

    /// <summary>
    /// Subclasses may hide Start, so Update makes sure secondaryInit has run as well.
    /// </summary>
    private void runSecondaryInit()
    {
        if (_secondaryInitDone)
        {
            return;
        }
        _secondaryInitDone = true;
        secondaryInit();
    }

    public virtual void Update()
    {
        runSecondaryInit();
        updateTweens(MGTime.deltaTimeUI);
    }

    /// <summary>
    /// Destroys the object with its children; later calls do nothing.
    /// </summary>
    public virtual void destruct()
    {
        if (_destructed || this == null)
        {
            return;
        }
        _destructed = true;

        if (clearMeshOnDestruct || clearChildMeshesOnDestruct)
        {
            MeshFilter[] filters = clearChildMeshesOnDestruct ? GetComponentsInChildren<MeshFilter>(true) : GetComponents<MeshFilter>();
            foreach (MeshFilter mf in filters)
            {
                Destroy(mf.mesh);
            }
        }

        Destroy(gameObject);
    }

    #endregion

    #region Transform

    public float x
    {
        get { return transform.position.x; }
        set { Vector3 p = transform.position; p.x = value; transform.position = p; }
    }

    public float y
    {
        get { return transform.position.y; }
        set { Vector3 p = transform.position; p.y = value; transform.position = p; }
    }

    public float z
    {
        get { return transform.position.z; }
        set { Vector3 p = transform.position; p.z = value; transform.position = p; }
    }

    public float lx
    {
        get { return transform.localPosition.x; }
        set { Vector3 p = transform.localPosition; p.x = value; transform.localPosition = p; }
    }

    public float ly
    {
        get { return transform.localPosition.y; }
        set { Vector3 p = transform.localPosition; p.y = value; transform.localPosition = p; }
    }

    public float lz
    {
        get { return transform.localPosition.z; }
        set { Vector3 p = transform.localPosition; p.z = value; transform.localPosition = p; }
    }

    /// <summary>
    /// Uniform local scale; reads the x scale.
    /// </summary>
    public float s
    {
        get { return transform.localScale.x; }
        set { transform.localScale = new Vector3(value, value, value); }
    }

    public float sx
    {
        get { return transform.localScale.x; }
        set { Vector3 v = transform.localScale; v.x = value; transform.localScale = v; }
    }

    public float sy
    {
        get { return transform.localScale.y; }
        set { Vector3 v = transform.localScale; v.y = value; transform.localScale = v; }
    }

    public float sz
    {
        get { return transform.localScale.z; }
        set { Vector3 v = transform.localScale; v.z = value; transform.localScale = v; }
    }

    public float ry
    {
        get { return transform.localEulerAngles.y * Mathf.Deg2Rad; }
        set { Vector3 v = transform.localEulerAngles; v.y = value * Mathf.Rad2Deg; transform.localEulerAngles = v; }
    }

    public float rz
    {
        get { return transform.localEulerAngles.z * Mathf.Deg2Rad; }
        set { Vector3 v = transform.localEulerAngles; v.z = value * Mathf.Rad2Deg; transform.localEulerAngles = v; }
    }

    /// <summary>
    /// Zeroes the local position.
    /// </summary>
    public void LPZ()
    {
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Resets the local rotation.
    /// </summary>
    public void LRI()
    {
        transform.localRotation = Quaternion.identity;
    }

    #endregion

    #region Size

    /// <summary>
    /// Centre and size of the object's own renderer in local space; false when it has none.
    /// </summary>
    protected virtual bool getLocalBounds(out Vector3 center, out Vector3 size)
    {
        MGSpriteComponent spr = sprite;
        if (spr != null)
        {
            center = Vector3.zero;
            size = new Vector3(spr.width, spr.height, 0f);
            return true;
        }

        MeshFilter mf = GetComponent<MeshFilter>();
        if (mf != null && mf.sharedMesh != null)
        {
            Bounds b = mf.sharedMesh.bounds;
            center = b.center;
            size = b.size;
            return true;
        }

        center = Vector3.zero;
        size = Vector3.zero;
        return false;
    }

    /// <summary>
    /// World width; setting it scales the object so its renderer is that wide.
    /// </summary>
    public virtual float w
    {
        get
        {
            Vector3 c, size;
            getLocalBounds(out c, out size);
            return Mathf.Abs(size.x * transform.lossyScale.x);
        }
        set
        {
            Vector3 c, size;
            float parentScale = transform.parent != null ? transform.parent.lossyScale.x : 1f;
            if (getLocalBounds(out c, out size) && size.x != 0f && parentScale != 0f)
            {
                sx = value / (size.x * parentScale);
            }
        }
    }

    /// <summary>
    /// World height; setting it scales the object so its renderer is that high.
    /// </summary>
    public virtual float h
    {
        get
        {
            Vector3 c, size;
            getLocalBounds(out c, out size);
            return Mathf.Abs(size.y * transform.lossyScale.y);
        }
        set
        {
            Vector3 c, size;
            float parentScale = transform.parent != null ? transform.parent.lossyScale.y : 1f;
            if (getLocalBounds(out c, out size) && size.y != 0f && parentScale != 0f)
            {
                sy = value / (size.y * parentScale);
            }
        }
    }

    public float w2 { get { return w * 0.5f; } }

    public float h2 { get { return h * 0.5f; } }

    /// <summary>
    /// World x of the renderer's left edge.
    /// </summary>
    public float borderLeft
    {
        get
        {
            Vector3 c, size;
            getLocalBounds(out c, out size);
            return x + (c.x - size.x * 0.5f) * transform.lossyScale.x;
        }
    }

    /// <summary>
    /// World y of the renderer's bottom edge.
    /// </summary>
    public float borderBottom
    {
        get
        {
            Vector3 c, size;
            getLocalBounds(out c, out size);
            return y + (c.y - size.y * 0.5f) * transform.lossyScale.y;
        }
    }

    #endregion

    #region Look

    public MGSpriteComponent sprite { get { return GetComponent<MGSpriteComponent>(); } }

    public bool hasSprite { get { return sprite != null; } }

    /// <summary>
    /// Tints the object's own renderer material.
    /// </summary>
    public virtual void setColor(Color inColor)
    {
        Renderer r = GetComponent<Renderer>();
        if (r != null)
        {
            r.material.color = inColor;
        }
    }

    public virtual Color getColor()
    {
        Renderer r = GetComponent<Renderer>();
        return r != null ? r.material.color : Color.white;
    }

    #endregion

    #region Tweens

    /// <summary>
    /// One animation: the object starts at the given "from" offsets and colour and eases back to
    /// its rest state along the curve over duration, after delay. Offsets are added on top of the
    /// object's own movement, so code may keep moving it meanwhile.
    /// </summary>
    private class MGTween
    {
        public float delay;
        public float duration;
        public float elapsed;
        public AnimationCurve curve;
        public Vector3 positionOffset;
        public Vector3 rotationOffset;
        public Vector3 scaleOffset;
        public Vector3 appliedPosition;
        public Vector3 appliedRotation;
        public Vector3 appliedScale;
        public bool hasColor;
        public Color color1;
        public Color color2;
    }

    /// <summary>
    /// Starts the object offset by the given world amount and eases it back to where it is now.
    /// </summary>
    public void addPositionOffsetAnimation(Vector3? offset, float duration, float? delay = null, AnimationCurve curve = null)
    {
        MGTween t = newTween(duration, delay, curve);
        t.positionOffset = offset ?? Vector3.zero;
        startTween(t);
    }

    /// <summary>
    /// Starts the object at the given local scale and eases it back to its current scale.
    /// </summary>
    public void addScaleAnimation(Vector3? fromScale, float duration, float? delay = null, AnimationCurve curve = null)
    {
        MGTween t = newTween(duration, delay, curve);
        t.scaleOffset = fromScale.HasValue ? fromScale.Value - transform.localScale : Vector3.zero;
        startTween(t);
    }

    /// <summary>
    /// Moves from the given world position back to where the object is now.
    /// </summary>
    public void addAnimationStep(Vector3? position, float duration, float? delay = null, AnimationCurve curves = null)
    {
        addAnimationStep(position, null, null, null, null, null, null, null, duration, delay, curves);
    }

    /// <summary>
    /// Animates from the "1" values (world position, local rotation in radians, local scale, colour)
    /// to the "2" values; a missing "2" value is the object's current one, a missing "1" value leaves
    /// that property alone (for colour, a missing "1" starts from the current colour).
    /// </summary>
    public void addAnimationStep(Vector3? position1 = null, Vector3? position2 = null, Vector3? rotation1 = null, Vector3? rotation2 = null, Vector3? scale1 = null, Vector3? scale2 = null, Color? color1 = null, Color? color2 = null, float duration = 0f, float? delay = null, AnimationCurve curves = null)
    {
        if (position2.HasValue)
        {
            transform.position = position2.Value;
        }
        if (rotation2.HasValue)
        {
            transform.localEulerAngles = rotation2.Value * Mathf.Rad2Deg;
        }
        if (scale2.HasValue)
        {
            transform.localScale = scale2.Value;
        }

        MGTween t = newTween(duration, delay, curves);
        t.positionOffset = position1.HasValue ? position1.Value - transform.position : Vector3.zero;
        t.rotationOffset = rotation1.HasValue ? rotation1.Value * Mathf.Rad2Deg - transform.localEulerAngles : Vector3.zero;
        t.scaleOffset = scale1.HasValue ? scale1.Value - transform.localScale : Vector3.zero;
        if (color1.HasValue || color2.HasValue)
        {
            Color current = getColor();
            t.hasColor = true;
            t.color1 = color1 ?? current;
            t.color2 = color2 ?? current;
        }
        startTween(t);
    }

    /// <summary>
    /// Fades from fully transparent up to the given colour.
    /// </summary>
    public void fadeUp(Color color, float duration)
    {
        Color clear = color;
        clear.a = 0f;
        addAnimationStep(color1: clear, color2: color, duration: duration);
    }

    private MGTween newTween(float duration, float? delay, AnimationCurve curve)
    {
        MGTween t = new MGTween();
        t.duration = duration;
        t.delay = delay ?? 0f;
        t.curve = curve;
        return t;
    }

    /// <summary>
    /// Shows the start state at once, so the object holds it through the delay.
    /// </summary>
    private void startTween(MGTween t)
    {
        if (_tweens == null)
        {
            _tweens = new List<MGTween>();
        }
        _tweens.Add(t);
        applyTween(t, 0f, false);
    }

    private void updateTweens(float dt)
    {
        if (_tweens == null || _tweens.Count == 0)
        {
            return;
        }

        for (int i = _tweens.Count - 1; i >= 0; i--)
        {
            MGTween t = _tweens[i];
            t.elapsed += dt;
            bool done = t.elapsed >= t.delay + t.duration;
            float p = t.duration > 0f ? Mathf.Clamp01((t.elapsed - t.delay) / t.duration) : 1f;
            applyTween(t, p, done);
            if (done)
            {
                _tweens.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Puts the object at progress p along the tween; a finished tween lands exactly on its target.
    /// </summary>
    private void applyTween(MGTween t, float p, bool done)
    {
        float k = done ? 1f : (t.curve != null ? t.curve.Evaluate(p) : p);
        float remain = 1f - k;

        Vector3 pos = t.positionOffset * remain;
        transform.position += pos - t.appliedPosition;
        t.appliedPosition = pos;

        Vector3 rot = t.rotationOffset * remain;
        if (rot != t.appliedRotation)
        {
            transform.localEulerAngles += rot - t.appliedRotation;
            t.appliedRotation = rot;
        }

        Vector3 scale = t.scaleOffset * remain;
        transform.localScale += scale - t.appliedScale;
        t.appliedScale = scale;

        if (t.hasColor)
        {
            setColor(t.color1 + (t.color2 - t.color1) * k);
        }
    }

    #endregion
}
