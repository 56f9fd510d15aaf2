/// <summary>
/// Credits record. A Person shows role, name and quote; a Licence shows role as title and quote as
/// text (name "red" draws the title in red); an Image shows the sprite named by name in the good
/// ending and by quote in the bad one.
/// </summary>
public class DCredits
{
    public enum eCreditType
    {
        Person,
        Image,
        Licence
    }

    public eCreditType creditType;
    public string role;
    public string name;
    public string quote;
    public string platformExclusive;
    public bool endGameCreditsOnly;
}
