/// <summary>
/// States of GE_Engine.
/// </summary>
public enum ENGINESTATE
{
    wait,
    gameplay,
    failState,
    winState
}
