namespace UnitySheetsDataTypes
{
    /// <summary>
    /// Row of the sound sheet; all columns live on DSound.
    /// </summary>
    public class Sound : DSound
    {
        public Sound(string id, bool isVO, float volume, bool playOnController, bool stopIfVoicePlaying, bool nonRepeatPlay, bool refillPool, string[] files, string[] alternateFiles)
            : base(id, isVO, volume, playOnController, stopIfVoicePlaying, nonRepeatPlay, refillPool, files, alternateFiles)
        {
        }
    }
}
