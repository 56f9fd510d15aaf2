namespace UnitySheetsDataTypes
{
    /// <summary>
    /// Row of the story scripting sheet; all columns live on DStoryScripting.
    /// </summary>
    public class StoryScripting : DStoryScripting
    {
        public StoryScripting(string levelPrefabName, string eventID, float eventDelay, bool playOnce, bool instantApplyOnReset, bool restartEventOnDeath)
            : base(levelPrefabName, eventID, eventDelay, playOnce, instantApplyOnReset, restartEventOnDeath)
        {
        }
    }
}
