using System;

/// <summary>
/// A click or confirm handler registered on a screen for one UI object, found by the name of that
/// object's collider. intVal travels with it back to the handler.
/// </summary>
public class MGUIInteraction
{
    public enum interactionPhase
    {
        up
    }

    public MGUIObject parentObj;
    public Action<MGUIInteraction> methodCall;
    public interactionPhase phase;
    public int intVal;

    public MGUIInteraction(MGUIObject parentObj, Action<MGUIInteraction> methodCall, interactionPhase phase, int intVal)
    {
        this.parentObj = parentObj;
        this.methodCall = methodCall;
        this.phase = phase;
        this.intVal = intVal;
    }
}
