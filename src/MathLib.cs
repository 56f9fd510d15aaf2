using UnityEngine;

/// <summary>
/// Small maths helpers: angle constants in radians, random splits and range remapping.
/// </summary>
public static class MathLib
{
    public const float R90 = Mathf.PI * 0.5f;
    public const float R180 = Mathf.PI;

    /// <summary>
    /// A random value from -1 to 1.
    /// </summary>
    public static float rsplit { get { return Random.value * 2f - 1f; } }

    public static float degreesToRadians(float degrees)
    {
        return degrees * Mathf.Deg2Rad;
    }

    /// <summary>
    /// A point on a circle of the given radius in the XZ plane; 0 radians points along +x.
    /// </summary>
    public static Vector3 radiansToXZVector3(float radians, float radius)
    {
        return new Vector3(Mathf.Cos(radians) * radius, 0f, Mathf.Sin(radians) * radius);
    }

    /// <summary>
    /// Maps value from inMin..inMax onto outMin..outMax, e.g. 3.5 in 3..4 onto 3..30 gives 16.5.
    /// With clamp the result stays inside the output range.
    /// </summary>
    public static float Normalize(float value, float inMin, float inMax, float outMin, float outMax, bool clamp)
    {
        float t = inMax != inMin ? (value - inMin) / (inMax - inMin) : 0f;
        if (clamp)
        {
            t = Mathf.Clamp01(t);
        }
        return outMin + (outMax - outMin) * t;
    }

    /// <summary>
    /// Time of the curve's last key, 0 for a curve without keys.
    /// </summary>
    public static float GetCurveDuration(AnimationCurve curve)
    {
        if (curve == null || curve.length == 0)
        {
            return 0f;
        }
        return curve.keys[curve.length - 1].time;
    }
}
