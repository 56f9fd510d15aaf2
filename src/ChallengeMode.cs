/// <summary>
/// Challenge modifiers; the values are stored in saves and keys, so the order is fixed.
/// </summary>
public enum ChallengeMode
{
    None,
    Slippery,
    OldTimey,
    RainingBombs,
    All
}
