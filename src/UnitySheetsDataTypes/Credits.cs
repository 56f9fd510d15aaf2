namespace UnitySheetsDataTypes
{
    /// <summary>
    /// Row of the credits sheet; all columns live on DCredits.
    /// </summary>
    public class Credits : DCredits
    {
        public Credits(eCreditType creditType, string role, string name, string quote, string platformExclusive, bool endGameCreditsOnly)
        {
            this.creditType = creditType;
            this.role = role;
            this.name = name;
            this.quote = quote;
            this.platformExclusive = platformExclusive;
            this.endGameCreditsOnly = endGameCreditsOnly;
        }
    }
}
