/// <summary>
/// Leaderboard names; the game defines none.
/// </summary>
public enum Leaderboards
{
}
