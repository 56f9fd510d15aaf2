/*
 * Holds the single Cutscene row, keyed by id for the Sheet base class; its first string also
 * appears in a SheetLevel row, and its fourth string equals a SheetSound id.
 */
namespace UnitySheetsDataTypes
{
    public class SheetCutscene : Sheet<Cutscene>
    {
        private Cutscene[] _rows = new Cutscene[1] {
            new Cutscene("cutscene_uplink", "txt_cutscene_uplink_title", "txt_cutscene_uplink_body", "cutscene_uplink_vo", 8.0f)
        };

        public SheetCutscene()
        {
        }

        protected override Cutscene[] rows { get { return _rows; } }

        protected override string idOf(Cutscene row) { return row.id; }
    }
}
