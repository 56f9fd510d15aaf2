/*
 * Holds a sheet of Subtitles rows as enumerable data, with column labels, an update timestamp and
 * a preallocated row array.
 */
namespace UnitySheetsDataTypes
{
    public partial class SheetSubtitles : System.Collections.IEnumerable
    {
        public System.DateTime updated = new System.DateTime(2018,11,23,7,33,51);
        /// <summary>
        /// Apart from id and duration, each label prefixes its column name with a type such as
        /// float[] or string[].
        /// </summary>
        public string[] labels = new string[] { "id","duration","float[] timings","string[] content_en","string[] content_au","string[] content_cns","string[] content_cnt","string[] content_es","string[] content_pt","string[] content_ja","string[] content_fr","string[] content_de","string[] content_ru","string[] content_ko," }; 
        /// <summary>
        /// Has 389 slots, each null until assigned.
        /// </summary>
        private Subtitles[] _rows = new Subtitles[389];
        private static string[] columnNames =  {"id",};

        public SheetSubtitles()
        {
        }
}
}
