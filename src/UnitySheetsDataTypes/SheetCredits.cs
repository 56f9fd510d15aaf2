/*
 * Holds the nine Credits rows in a fixed array and passes them to the Sheet base class through
 * rows, with idOf giving each row's key.
 */
namespace UnitySheetsDataTypes
{
    public class SheetCredits : Sheet<Credits>
    {
        /// <summary>
        /// Rows are kept in the order written: one Image row, then six Person rows, then two
        /// Licence rows. Only the first row has its final flag set. The declared size 9 must equal
        /// the number of initializers, or the file does not compile.
        /// </summary>
        private Credits[] _rows = new Credits[9] {
            new Credits(DCredits.eCreditType.Image, "", "gCreditsGood", "gCreditsBad", "", true),
            new Credits(DCredits.eCreditType.Person, "DESIGN", "THE DESIGN TEAM", "Measure twice, explode once", "", false),
            new Credits(DCredits.eCreditType.Person, "PROGRAMMING", "THE CODE TEAM", "It worked on my robot", "", false),
            new Credits(DCredits.eCreditType.Person, "ART", "THE ART TEAM", "Every cube was placed by hand", "", false),
            new Credits(DCredits.eCreditType.Person, "AUDIO", "THE AUDIO TEAM", "Beep", "", false),
            new Credits(DCredits.eCreditType.Person, "NARRATION", "IRIS", "Your results have been recorded", "", false),
            new Credits(DCredits.eCreditType.Person, "QUALITY ASSURANCE", "THE TEST TEAM", "We died so the robots could live", "", false),
            new Credits(DCredits.eCreditType.Licence, "FONTS", "", "Fonts are used under their own licences.", "", false),
            new Credits(DCredits.eCreditType.Licence, "THANK YOU FOR PLAYING", "red", "No robots were permanently harmed.", "", false)
        };

        public SheetCredits()
        {
        }

        protected override Credits[] rows { get { return _rows; } }

        /// <summary>
        /// The key is the row's name field, not a separate id, so two rows with the same name would
        /// get the same key.
        /// </summary>
        protected override string idOf(Credits row) { return row.name; }
    }
}
