/// <summary>
/// Which entries a leaderboard shows.
/// </summary>
public enum LeaderboardScope
{
    Global
}
