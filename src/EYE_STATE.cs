/// <summary>
/// Lid poses of a robot eye (GE_PlayerEye).
/// </summary>
public enum EYE_STATE
{
    open,
    partial,
    strain,
    squint,
    bored,
    freight,
    nervious,
    closed
}
