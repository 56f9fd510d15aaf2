/// <summary>
/// Motion of the menu selection bar.
/// </summary>
public enum BAR_STATE
{
    intro,
    moveDown,
    moveUp,
    outro,
    rest
}
