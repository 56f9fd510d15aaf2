using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// General helpers for lists, hierarchies and display strings.
/// </summary>
public static class MGTools
{
    /// <summary>
    /// A random entry; the list must not be empty.
    /// </summary>
    public static T getRandomElementFromList<T>(List<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Puts the transform and everything under it on the named layer.
    /// </summary>
    public static void recursiveLayerChange(Transform root, string layerName)
    {
        root.gameObject.layer = LayerMask.NameToLayer(layerName);
        foreach (Transform child in root)
        {
            recursiveLayerChange(child, layerName);
        }
    }

    /// <summary>
    /// Walks up from start to stopAt (inclusive) and returns the first T found, or null once stopAt
    /// or the top of the hierarchy is passed.
    /// </summary>
    public static T findComponentInParentHeirarchy<T>(GameObject start, GameObject stopAt) where T : Component
    {
        Transform t = start != null ? start.transform : null;
        while (t != null)
        {
            T found = t.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            if (stopAt != null && t.gameObject == stopAt)
            {
                break;
            }
            t = t.parent;
        }
        return null;
    }

    /// <summary>
    /// Minutes and seconds, both at least two digits: 3725 gives "62:05".
    /// </summary>
    public static string buildFullTimeCodeFromSeconds(int seconds)
    {
        int minutes = seconds / 60;
        return minutes.ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    /// <summary>
    /// "TheLongWay" becomes "The Long Way"; a space goes before each capital that follows a
    /// lower-case letter or a digit.
    /// </summary>
    public static string ToSpaceSeparatedStringFromCamelCase(string text)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            if (i > 0 && char.IsUpper(text[i]) && (char.IsLower(text[i - 1]) || char.IsDigit(text[i - 1])))
            {
                sb.Append(' ');
            }
            sb.Append(text[i]);
        }
        return sb.ToString();
    }
}
