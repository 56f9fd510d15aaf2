/*
 * Each public method builds one Debug.Log line from its arguments and leaves the optional
 * dictionaries to describe, so the three message shapes differ only in their prefix and in whether
 * a value follows the label. Nothing is kept between calls, and a call has no effect beyond the
 * log.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Event and screen tracking. No analytics service is reachable, so each hit is written to the log.
/// </summary>
public static class MGAnalytics
{
    public static void trackEvent(string category, string action, string label, Dictionary<int, string> customDimensions = null)
    {
        Debug.Log("Analytics event: " + category + " / " + action + " / " + label + describe(customDimensions, null));
    }

    /// <summary>
    /// The value follows the label after an equals sign; for example, trackEvent("level", "win",
    /// "3", 12) logs Analytics event: level / win / 3 = 12.
    /// </summary>
    public static void trackEvent(string category, string action, string label, int value, Dictionary<int, string> customDimensions = null, Dictionary<int, float> customMetrics = null)
    {
        Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " = " + value + describe(customDimensions, customMetrics));
    }

    public static void trackScreen(string screenName, Dictionary<int, string> customDimensions = null, Dictionary<int, float> customMetrics = null)
    {
        Debug.Log("Analytics screen: " + screenName + describe(customDimensions, customMetrics));
    }

    /// <summary>
    /// Dimensions come first as [dN=value] and metrics follow as [mN=value], each in its
    /// dictionary's enumeration order. A null or empty dictionary adds nothing, so a plain call
    /// ends at the label or value. For example, dimensions {1: easy} and metrics {2: 0.5} give "
    /// [d1=easy] [m2=0.5]". The float is formatted in the current culture.
    /// </summary>
    private static string describe(Dictionary<int, string> dimensions, Dictionary<int, float> metrics)
    {
        StringBuilder sb = new StringBuilder();
        if (dimensions != null)
        {
            foreach (KeyValuePair<int, string> kvp in dimensions)
            {
                sb.Append(" [d" + kvp.Key + "=" + kvp.Value + "]");
            }
        }
        if (metrics != null)
        {
            foreach (KeyValuePair<int, float> kvp in metrics)
            {
                sb.Append(" [m" + kvp.Key + "=" + kvp.Value + "]");
            }
        }
        return sb.ToString();
    }
}
