namespace UnitySheetsDataTypes
{
    /// <summary>
    /// Row of the email sheet; all columns live on DEmail.
    /// </summary>
    public class Email : DEmail
    {
        public Email(string id, string subject, string sender, string body, string date, string soundId, float duration, string specialBuildFlag)
        {
            this.id = id;
            this.subject = subject;
            this.sender = sender;
            this.body = body;
            this.date = date;
            this.soundId = soundId;
            this.duration = duration;
            this.specialBuildFlag = specialBuildFlag;
        }
    }
}
