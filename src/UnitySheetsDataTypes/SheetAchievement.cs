/*
 * Defines the achievement table as a fixed array of 21 rows and exposes it in two ways. The base
 * class gets the whole array through rows and each row's key through idOf. The named properties
 * return single rows by fixed position. The rows are created along with the sheet, so through
 * UnitySheetsData every caller shares them.
 */
namespace UnitySheetsDataTypes
{
    public class SheetAchievement : Sheet<Achievement>
    {
        /// <summary>
        /// Each row gives an id, a number and a flag. Throughout the table the number equals the
        /// row's index plus one; for example, deaths_10 sits at index 9 with 10. The flag is true
        /// only for deathlevel_50, alldead, danceparty and skinbot. The declared size must equal
        /// the number of rows listed, or the code does not compile.
        /// </summary>
        private Achievement[] _rows = new Achievement[21] {
            new Achievement("story_1", 1, false),
            new Achievement("story_10", 2, false),
            new Achievement("story_20", 3, false),
            new Achievement("story_40", 4, false),
            new Achievement("story_60", 5, false),
            new Achievement("complete_story", 6, false),
            new Achievement("party_1", 7, false),
            new Achievement("party_10", 8, false),
            new Achievement("complete_party", 9, false),
            new Achievement("deaths_10", 10, false),
            new Achievement("deaths_100", 11, false),
            new Achievement("deaths_250", 12, false),
            new Achievement("deaths_999", 13, false),
            new Achievement("deathlevel_50", 14, true),
            new Achievement("perfect_3", 15, false),
            new Achievement("perfect_6", 16, false),
            new Achievement("perfect_9", 17, false),
            new Achievement("alldead", 18, true),
            new Achievement("danceparty", 19, true),
            new Achievement("skinbot", 20, true),
            new Achievement("viewcredits", 21, false)
        };

        public SheetAchievement()
        {
        }

        protected override Achievement[] rows { get { return _rows; } }

        protected override string idOf(Achievement row) { return row.id; }

        /// <summary>
        /// These properties read by position, not by id. Inserting or reordering a row shifts what
        /// they return; for example, moving viewcredits to the front would make story_1 return
        /// viewcredits.
        /// </summary>
        public Achievement story_1 { get { return _rows[0]; } }
        public Achievement story_10 { get { return _rows[1]; } }
        public Achievement story_20 { get { return _rows[2]; } }
        public Achievement story_40 { get { return _rows[3]; } }
        public Achievement story_60 { get { return _rows[4]; } }
        public Achievement complete_story { get { return _rows[5]; } }
        public Achievement party_1 { get { return _rows[6]; } }
        public Achievement party_10 { get { return _rows[7]; } }
        public Achievement complete_party { get { return _rows[8]; } }
        public Achievement deaths_10 { get { return _rows[9]; } }
        public Achievement deaths_100 { get { return _rows[10]; } }
        public Achievement deaths_250 { get { return _rows[11]; } }
        public Achievement deaths_999 { get { return _rows[12]; } }
        public Achievement deathlevel_50 { get { return _rows[13]; } }
        public Achievement perfect_3 { get { return _rows[14]; } }
        public Achievement perfect_6 { get { return _rows[15]; } }
        public Achievement perfect_9 { get { return _rows[16]; } }
        public Achievement alldead { get { return _rows[17]; } }
        public Achievement danceparty { get { return _rows[18]; } }
        public Achievement skinbot { get { return _rows[19]; } }
        public Achievement viewcredits { get { return _rows[20]; } }
    }
}
