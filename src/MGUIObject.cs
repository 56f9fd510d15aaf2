using UnityEngine;

/// <summary>
/// A UI object. Screens make it clickable through setObjectInteraction, which gives it a box
/// collider sized to its renderer.
/// </summary>
public class MGUIObject : MGObjectContainer
{
    public virtual BoxCollider addCustomBoxCollider()
    {
        BoxCollider bc = GetComponent<BoxCollider>();
        if (bc == null)
        {
            bc = gameObject.AddComponent<BoxCollider>();
        }
        ResetColliderSize();
        return bc;
    }

    /// <summary>
    /// Fits the box collider to the renderer's local bounds, at least one unit deep.
    /// </summary>
    public virtual void ResetColliderSize()
    {
        BoxCollider bc = GetComponent<BoxCollider>();
        Vector3 center, size;
        if (bc != null && getLocalBounds(out center, out size))
        {
            bc.center = center;
            bc.size = new Vector3(size.x, size.y, Mathf.Max(size.z, 1f));
        }
    }
}
