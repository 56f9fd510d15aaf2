/// <summary>
/// AppMain's top-level state: the menus, or a game session in a room.
/// </summary>
public enum MAINSTATE
{
    none,
    menu,
    game
}
