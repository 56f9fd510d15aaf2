using System.Collections;

namespace UnitySheetsDataTypes
{
    public class SheetStoryScripting : IEnumerable
    {
        public string[] labels = new string[] { "levelPrefabName","eventID","eventDelay","playOnce","instantApplyOnReset","restartEventOnDeath" };
        private StoryScripting[] _rows = new StoryScripting[3] {
            new StoryScripting("twoP_03", "reverseControls", 6.0f, true, true, false),
            new StoryScripting("twoP_04", "megaSpawn", 1.0f, false, false, true),
            new StoryScripting("twoP_07", "finalDoor", 0.0f, true, false, false)
        };

        public SheetStoryScripting()
        {
        }

        public int Length { get { return _rows.Length; } }

        public StoryScripting this[int index] { get { return _rows[index]; } }

        /// <summary>
        /// Null for a missing or empty id.
        /// </summary>
        public StoryScripting this[string id]
        {
            get
            {
                if (string.IsNullOrEmpty(id))
                    return null;
                for (int i = 0; i < _rows.Length; i++)
                {
                    if (_rows[i] != null && _rows[i].eventID == id)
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

        /// <summary>
        /// The filled rows, in sheet order.
        /// </summary>
        public StoryScripting[] ToArray()
        {
            System.Collections.Generic.List<StoryScripting> list = new System.Collections.Generic.List<StoryScripting>();
            foreach (StoryScripting row in this)
                list.Add(row);
            return list.ToArray();
        }
    }
}
