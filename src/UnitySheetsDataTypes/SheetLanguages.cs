using System.Collections;

namespace UnitySheetsDataTypes
{
    public class SheetLanguages : IEnumerable
    {
        public string[] labels = new string[] { "id","titleGraphic","subtitleSizeModifier","daveName","irisName" };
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

        public int Length { get { return _rows.Length; } }

        public Languages this[int index] { get { return _rows[index]; } }

        /// <summary>
        /// Null for a missing or empty id.
        /// </summary>
        public Languages this[string id]
        {
            get
            {
                if (string.IsNullOrEmpty(id))
                    return null;
                for (int i = 0; i < _rows.Length; i++)
                {
                    if (_rows[i] != null && _rows[i].id == id)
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
