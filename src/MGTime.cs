using UnityEngine;

/// <summary>
/// Frame times of the framework. Game time stops while paused; UI time and unscaled time keep
/// running, so menus still animate over a paused room.
/// </summary>
public static class MGTime
{
    /// <summary>
    /// Length of one physics step; deltaP counts time in these steps.
    /// </summary>
    private const float _physicsStep = 0.02f;

    /// <summary>
    /// Game time of this frame, 0 while paused. Inside FixedUpdate this is the fixed step.
    /// </summary>
    public static float deltaTime { get { return Time.deltaTime; } }

    public static float deltaTimeUI { get { return Time.unscaledDeltaTime; } }

    public static float deltaTimeUnscaled { get { return Time.unscaledDeltaTime; } }

    /// <summary>
    /// Game time in physics steps: 1 for one 0.02 s step.
    /// </summary>
    public static float deltaP { get { return deltaTime / _physicsStep; } }

    /// <summary>
    /// Easing rates: x += (target - x) * delta10 closes about a tenth of the gap per 0.01 s.
    /// </summary>
    public static float delta10 { get { return deltaTime * 10f; } }

    public static float delta50 { get { return deltaTime * 50f; } }

    /// <summary>
    /// Stops the engine's scaled time, so physics and fixed steps halt with the room.
    /// </summary>
    public static void Pause()
    {
        Time.timeScale = 0f;
    }

    public static void Unpause()
    {
        Time.timeScale = 1f;
    }
}
