/// <summary>
/// Robot colours. The names go into saved keys, so they stay lower-case.
/// </summary>
public enum INTERACTION_COLOR
{
    none,
    red,
    blue,
    yellow,
    green,
    any
}
