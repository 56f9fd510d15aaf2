/// <summary>
/// State of a slot in the player roster.
/// </summary>
public enum RosterItemState
{
    Disconnected,
    Connected,
    SignedIn,
    Joined
}
