using System.Collections;

namespace UnitySheetsDataTypes
{
    public class SheetCredits : IEnumerable
    {
        public string[] labels = new string[] { "creditType","role","name","quote","platformExclusive","endGameCreditsOnly" };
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

        public int Length { get { return _rows.Length; } }

        public Credits this[int index] { get { return _rows[index]; } }

        /// <summary>
        /// Null for a missing or empty id.
        /// </summary>
        public Credits this[string id]
        {
            get
            {
                if (string.IsNullOrEmpty(id))
                    return null;
                for (int i = 0; i < _rows.Length; i++)
                {
                    if (_rows[i] != null && _rows[i].name == id)
                        return _rows[i];
                }
                return null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < _rows.Length; i++)
            {
                if (_rows[i] != null)
                    yield return _rows[i];
            }
        }
    }
}
