/// <summary>
/// Which robots play: the two-robot story (red and blue) or the four-robot party.
/// </summary>
public enum GAMETYPE
{
    twoP,
    fourP
}
