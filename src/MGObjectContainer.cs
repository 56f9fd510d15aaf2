using TMPro;
using UnityEngine;

/// <summary>
/// An object that makes framework objects as its children: empty objects, prefab copies, sprites
/// and text fields. Each new child gets its component, learns its container and screen, and has
/// init run before it is handed back.
/// </summary>
public class MGObjectContainer : MGBaseObject
{
    public MGBaseObject createObj(string name)
    {
        return createObj<MGBaseObject>(name);
    }

    public T createObj<T>(string name) where T : MGBaseObject
    {
        GameObject go = newChild(name);
        return setupChild(go.AddComponent<T>());
    }

    public MGBaseObject createObj(Transform prefab)
    {
        return createObj<MGBaseObject>(prefab);
    }

    /// <summary>
    /// Copies the prefab under this object, keeping the prefab's name and local placement, or
    /// putting it at the given world position. The copy's own T is used when it has one.
    /// </summary>
    public T createObj<T>(Transform prefab, Vector3? position = null) where T : MGBaseObject
    {
        Transform copy = Instantiate(prefab, transform);
        copy.name = prefab.name;
        if (position.HasValue)
        {
            copy.position = position.Value;
        }

        T obj = copy.GetComponent<T>();
        if (obj == null)
        {
            obj = copy.gameObject.AddComponent<T>();
        }
        return setupChild(obj);
    }

    public MGUIObject createSprite(string spriteName)
    {
        return createSprite<MGUIObject>(spriteName);
    }

    /// <summary>
    /// A blank sprite: a quad of the default sprite size, named after the graphic, with its own
    /// material and mesh so it can be tinted alone.
    /// </summary>
    public T createSprite<T>(string spriteName) where T : MGBaseObject
    {
        GameObject go = newChild(spriteName);

        MGSpriteComponent spr = go.AddComponent<MGSpriteComponent>();
        spr.spriteName = spriteName;

        float hw = spr.width * 0.5f;
        float hh = spr.height * 0.5f;
        Mesh quad = new Mesh();
        quad.name = spriteName;
        quad.vertices = new Vector3[] { new Vector3(-hw, -hh, 0f), new Vector3(hw, -hh, 0f), new Vector3(hw, hh, 0f), new Vector3(-hw, hh, 0f) };
        quad.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f) };
        quad.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
        quad.RecalculateBounds();
        go.AddComponent<MeshFilter>().sharedMesh = quad;

        Material mat = new Material(Shader.Find("Unlit/Transparent"));
        mat.name = spriteName;
        go.AddComponent<MeshRenderer>().sharedMaterial = mat;

        return setupChild(go.AddComponent<T>());
    }

    /// <summary>
    /// A text field anchored at its position by hAlign and vAlign. wrapWidth above 0 wraps the
    /// text at that percentage of the screen width.
    /// </summary>
    public MGTextField createText(string text, float size, MGTextField.hAlign hAlign, MGTextField.vAlign vAlign, Color color, TMP_FontAsset font = null, float wrapWidth = 0f)
    {
        GameObject go = newChild("Text");
        go.AddComponent<TextMeshPro>();
        MGTextField field = go.AddComponent<MGTextField>();
        field.setup(text, size, hAlign, vAlign, color, font, wrapWidth);
        return setupChild(field);
    }

    private GameObject newChild(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform, false);
        return go;
    }

    private T setupChild<T>(T obj) where T : MGBaseObject
    {
        obj._parentContainer = this;
        MGUIScreenBase screen = this as MGUIScreenBase;
        obj._uiScreen = screen != null ? screen : _uiScreen;
        obj.init();
        return obj;
    }
}
