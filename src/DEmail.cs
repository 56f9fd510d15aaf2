/// <summary>
/// Email record shown by UI_Screen_Email. subject, sender and body are Copy ids; duration is how
/// long the screen stays, in seconds; specialBuildFlag limits the email to one special build.
/// </summary>
public class DEmail
{
    public string id;
    public string subject;
    public string sender;
    public string body;
    public string date;
    public string soundId;
    public float duration;
    public string specialBuildFlag;
}
