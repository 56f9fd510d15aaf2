namespace UnitySheetsDataTypes
{
    /// <summary>
    /// Row of the languages sheet: per-language title graphic, subtitle size change and the
    /// speaker names that subtitle lines start with.
    /// </summary>
    public class Languages
    {
        public string id;
        public string titleGraphic;
        public float subtitleSizeModifier;
        public string daveName;
        public string irisName;

        public Languages(string id, string titleGraphic, float subtitleSizeModifier, string daveName, string irisName)
        {
            this.id = id;
            this.titleGraphic = titleGraphic;
            this.subtitleSizeModifier = subtitleSizeModifier;
            this.daveName = daveName;
            this.irisName = irisName;
        }
    }
}
