/*
 * Holds three StoryScripting rows, keyed by eventID for the Sheet base class, and ToArray copies
 * out whatever enumerating the sheet yields.
 */
namespace UnitySheetsDataTypes
{
    public class SheetStoryScripting : Sheet<StoryScripting>
    {
        /// <summary>
        /// Each row's first string equals a SheetLevel prefab name.
        /// </summary>
        private StoryScripting[] _rows = new StoryScripting[3] {
            new StoryScripting("twoP_03", "reverseControls", 6.0f, true, true, false),
            new StoryScripting("twoP_04", "megaSpawn", 1.0f, false, false, true),
            new StoryScripting("twoP_07", "finalDoor", 0.0f, true, false, false)
        };

        public SheetStoryScripting()
        {
        }

        protected override StoryScripting[] rows { get { return _rows; } }

        protected override string idOf(StoryScripting row) { return row.eventID; }

        /// <summary>
        /// The filled rows, in sheet order.
        /// </summary>
        public StoryScripting[] ToArray()
        {
            // Builds a fresh list and array on every call, so reordering or resizing the result
            // leaves _rows untouched. An empty enumeration gives a zero-length array, not null.
            System.Collections.Generic.List<StoryScripting> list = new System.Collections.Generic.List<StoryScripting>();
            foreach (StoryScripting row in this)
                list.Add(row);
            return list.ToArray();
        }
    }
}
