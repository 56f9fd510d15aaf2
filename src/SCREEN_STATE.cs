/// <summary>
/// Life of a UI screen: open while it takes input, outro while it animates out, closed once it is
/// gone.
/// </summary>
public enum SCREEN_STATE
{
    closed,
    open,
    outro
}
