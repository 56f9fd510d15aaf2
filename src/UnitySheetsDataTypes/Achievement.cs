namespace UnitySheetsDataTypes
{
    /// <summary>
    /// Row of the achievement sheet; all columns live on DAchievement.
    /// </summary>
    public class Achievement : DAchievement
    {
        public Achievement(string id, int PSTrophyPackIndex, bool isHidden) : base(id, PSTrophyPackIndex, isHidden)
        {
        }
    }
}
