/*
 * Holds ten Languages rows for the Sheet base class, keyed by id, and adds one named getter per
 * row that reads the array at a fixed position.
 */
namespace UnitySheetsDataTypes
{
    public class SheetLanguages : Sheet<Languages>
    {
        /// <summary>
        /// The declared size 10 must equal the number of initializers, or the code does not
        /// compile.
        /// </summary>
        private Languages[] _rows = new Languages[10] {
            new Languages("en", "gMainLogo", 0.0f, "DAVE", "IRIS"),
            new Languages("es", "gMainLogo", 0.0f, "DAVE", "IRIS"),
            new Languages("cns", "gMainLogo", 4.0f, "DAVE", "IRIS"),
            new Languages("cnt", "gMainLogo", 4.0f, "DAVE", "IRIS"),
            new Languages("de", "gMainLogo", 0.0f, "DAVE", "IRIS"),
            new Languages("ru", "gMainLogo", 0.0f, "DAVE", "IRIS"),
            new Languages("pt", "gMainLogo", 0.0f, "DAVE", "IRIS"),
            new Languages("fr", "gMainLogo", 0.0f, "DAVE", "IRIS"),
            new Languages("ja", "gMainLogo", 4.0f, "DAVE", "IRIS"),
            new Languages("ko", "gMainLogo", 4.0f, "DAVE", "IRIS")
        };

        public SheetLanguages()
        {
        }

        protected override Languages[] rows { get { return _rows; } }

        protected override string idOf(Languages row) { return row.id; }

        /// <summary>
        /// Each getter is tied to its row only by position, and each row's first string equals that
        /// getter's name. For example, ja returns _rows[8], whose first field is "ja". Inserting or
        /// reordering rows shifts these indexes, so every getter after the change point must be
        /// renumbered to match.
        /// </summary>
        public Languages en { get { return _rows[0]; } }
        public Languages es { get { return _rows[1]; } }
        public Languages cns { get { return _rows[2]; } }
        public Languages cnt { get { return _rows[3]; } }
        public Languages de { get { return _rows[4]; } }
        public Languages ru { get { return _rows[5]; } }
        public Languages pt { get { return _rows[6]; } }
        public Languages fr { get { return _rows[7]; } }
        public Languages ja { get { return _rows[8]; } }
        public Languages ko { get { return _rows[9]; } }
    }
}
