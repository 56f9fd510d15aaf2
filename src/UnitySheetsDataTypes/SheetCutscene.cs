using System.Collections;

namespace UnitySheetsDataTypes
{
    public class SheetCutscene : IEnumerable
    {
        public string[] labels = new string[] { "id","title","body","soundId","duration" };
        private Cutscene[] _rows = new Cutscene[1] {
            new Cutscene("cutscene_uplink", "txt_cutscene_uplink_title", "txt_cutscene_uplink_body", "cutscene_uplink_vo", 8.0f)
        };

        public SheetCutscene()
        {
        }

        public int Length { get { return _rows.Length; } }

        public Cutscene this[int index] { get { return _rows[index]; } }

        /// <summary>
        /// Null for a missing or empty id.
        /// </summary>
        public Cutscene this[string id]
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
    }
}
