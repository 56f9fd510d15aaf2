using UnityEngine;

/// <summary>
/// Colour conversions for rich-text tags.
/// </summary>
public static class ExtentionsColor
{
    /// <summary>
    /// "RRGGBB" without alpha, e.g. red gives "FF0000".
    /// </summary>
    public static string ColorToHex_24bit(Color color)
    {
        Color32 c = color;
        return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
    }
}
