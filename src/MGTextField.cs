using TMPro;
using UnityEngine;

/// <summary>
/// A text field over a TextMeshPro component. The object's position is the text's anchor: with
/// hAlign.left the text runs right from x, with center it is centred on x, with right it ends at x;
/// vAlign does the same vertically. Sizes are the text's measured size.
/// </summary>
public class MGTextField : MGUIObject
{
    public enum hAlign
    {
        left,
        center,
        right
    }

    public enum vAlign
    {
        top,
        center,
        bottom
    }

    private TextMeshPro _textMesh;
    private hAlign _hAlign = hAlign.left;
    private vAlign _vAlign = vAlign.center;

    /// <summary>
    /// Wrap width as a percentage of the screen width; 0 does not wrap.
    /// </summary>
    private float _wrapWidth = 0f;

    private TextMeshPro textMesh
    {
        get
        {
            if (_textMesh == null)
            {
                _textMesh = GetComponent<TextMeshPro>();
                if (_textMesh == null)
                {
                    _textMesh = gameObject.AddComponent<TextMeshPro>();
                }
            }
            return _textMesh;
        }
    }

    /// <summary>
    /// Called by createText before init.
    /// </summary>
    public void setup(string text, float size, hAlign inHAlign, vAlign inVAlign, Color color, TMP_FontAsset font, float wrapWidth)
    {
        _hAlign = inHAlign;
        _vAlign = inVAlign;
        _wrapWidth = wrapWidth;
        textMesh.text = text;
        textMesh.fontSize = size;
        textMesh.color = color;
        textMesh.alignment = alignmentOf(inHAlign, inVAlign);
        if (font != null)
        {
            textMesh.font = font;
        }
    }

    public string currentString { get { return textMesh.text; } }

    public void setString(string text)
    {
        textMesh.text = text;
    }

    public void setFont(TMP_FontAsset font)
    {
        textMesh.font = font;
    }

    public void setTextSize(float size)
    {
        textMesh.fontSize = size;
    }

    /// <summary>
    /// Extra space between lines, in hundredths of the font size.
    /// </summary>
    public void setLineSpacing(float spacing)
    {
        textMesh.lineSpacing = spacing;
    }

    /// <summary>
    /// Extra space between characters, in hundredths of the font size.
    /// </summary>
    public void setSpacing(float spacing)
    {
        textMesh.characterSpacing = spacing;
    }

    public override void setColor(Color inColor)
    {
        textMesh.color = inColor;
    }

    public override Color getColor()
    {
        return textMesh.color;
    }

    /// <summary>
    /// Measured width of the text in its own units, before any scaling.
    /// </summary>
    public float containerWidth { get { return measure().x; } }

    public float rendererWidth { get { return w; } }

    public float rendererHeight { get { return h; } }

    protected override bool getLocalBounds(out Vector3 center, out Vector3 size)
    {
        Vector2 m = measure();
        size = new Vector3(m.x, m.y, 0f);
        center = Vector3.zero;

        if (_hAlign == hAlign.left)
        {
            center.x = m.x * 0.5f;
        }
        else if (_hAlign == hAlign.right)
        {
            center.x = -m.x * 0.5f;
        }

        if (_vAlign == vAlign.top)
        {
            center.y = -m.y * 0.5f;
        }
        else if (_vAlign == vAlign.bottom)
        {
            center.y = m.y * 0.5f;
        }
        return true;
    }

    private Vector2 measure()
    {
        float wrap = _wrapWidth > 0f ? (MGUIScreenBase.rightBorder - MGUIScreenBase.leftBorder) * _wrapWidth / 100f : 0f;
        return textMesh.GetPreferredValues(textMesh.text, wrap, 0f);
    }

    private static TextAlignmentOptions alignmentOf(hAlign inHAlign, vAlign inVAlign)
    {
        switch (inVAlign)
        {
            case vAlign.top:
                return inHAlign == hAlign.left ? TextAlignmentOptions.TopLeft : inHAlign == hAlign.right ? TextAlignmentOptions.TopRight : TextAlignmentOptions.Top;
            case vAlign.bottom:
                return inHAlign == hAlign.left ? TextAlignmentOptions.BottomLeft : inHAlign == hAlign.right ? TextAlignmentOptions.BottomRight : TextAlignmentOptions.Bottom;
            default:
                return inHAlign == hAlign.left ? TextAlignmentOptions.Left : inHAlign == hAlign.right ? TextAlignmentOptions.Right : TextAlignmentOptions.Center;
        }
    }
}
