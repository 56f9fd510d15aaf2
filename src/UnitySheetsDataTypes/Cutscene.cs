namespace UnitySheetsDataTypes
{
    /// <summary>
    /// Row of the cutscene sheet: a command-prompt scene between story rooms. title and body are
    /// Copy ids; soundId is the voice line played with it; duration is in seconds.
    /// </summary>
    public class Cutscene
    {
        public string id;
        public string title;
        public string body;
        public string soundId;
        public float duration;

        public Cutscene(string id, string title, string body, string soundId, float duration)
        {
            this.id = id;
            this.title = title;
            this.body = body;
            this.soundId = soundId;
            this.duration = duration;
        }
    }
}
