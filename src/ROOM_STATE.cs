/// <summary>
/// A room plays its intro before it is live.
/// </summary>
public enum ROOM_STATE
{
    intro,
    normal
}
