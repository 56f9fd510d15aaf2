/*
 * Lists twenty Level rows (seven twoP, ten fourP and three vault_four) and hands them to the Sheet
 * base class through rows, keyed by prefab name. Some rows refer to other sheets by plain string.
 * Their voice strings equal SheetSound ids, and "email_welcome", "cutscene_uplink" and
 * "email_final" equal ids in SheetEmail and SheetCutscene. SheetStoryScripting's rows reuse the
 * prefab names twoP_03, twoP_04 and twoP_07.
 */
using System;

namespace UnitySheetsDataTypes
{
    /// <summary>
    /// Levels in playlist order; the string indexer looks a level up by prefabName.
    /// </summary>
    public class SheetLevel : Sheet<Level>
    {
        /// <summary>
        /// The third argument repeats the prefix of the prefab name. Each four-number array rises
        /// strictly, from { 0, 2, 5, 8 } in the first row to { 3, 7, 12, 18 } in the last fourP
        /// rows. Voice ids are not numbered by level: Exit Interview (twoP_07) uses vo_twoP_05,
        /// Spare Parts and Overtime have none, and every fourP and vault_four row has none. The
        /// size 20 must equal the initializer count, or compilation fails.
        /// </summary>
        private Level[] _rows = new Level[20] {
            new Level("Calibration", "twoP_01", "twoP", "", new string[0], 4, new Int32[] { 0, 2, 5, 8 }, 1, "vo_twoP_01", DLevel.eVoType.START, false, "email_welcome", "", "", ""),
            new Level("Sharp Edges", "twoP_02", "twoP", "", new string[0], 5, new Int32[] { 0, 2, 5, 8 }, 1, "vo_twoP_02", DLevel.eVoType.TRIGGER_SPIKES, false, "", "", "", ""),
            new Level("Adaptability", "twoP_03", "twoP", "", new string[0], 6, new Int32[] { 0, 3, 6, 9 }, 2, "vo_twoP_03", DLevel.eVoType.START, false, "cutscene_uplink", "", "", ""),
            new Level("Crowd Control", "twoP_04", "twoP", "", new string[0], 6, new Int32[] { 0, 3, 6, 9 }, 2, "vo_twoP_04", DLevel.eVoType.DECAL_SELECT, false, "", "", "", ""),
            new Level("Spare Parts", "twoP_05", "twoP", "", new string[0], 6, new Int32[] { 0, 3, 6, 9 }, 2, "", DLevel.eVoType.START, false, "", "", "", ""),
            new Level("Overtime", "twoP_06", "twoP", "", new string[0], 7, new Int32[] { 1, 3, 6, 10 }, 3, "", DLevel.eVoType.START, false, "", "", "", ""),
            new Level("Exit Interview", "twoP_07", "twoP", "", new string[0], 8, new Int32[] { 1, 3, 6, 10 }, 3, "vo_twoP_05", DLevel.eVoType.FINALLEVEL, false, "email_final", "", "", ""),
            new Level("Four Corners", "fourP_01", "fourP", "", new string[0], 6, new Int32[] { 0, 3, 6, 9 }, 1, "", DLevel.eVoType.NONE, false, "", "", "", ""),
            new Level("Relay", "fourP_02", "fourP", "", new string[0], 8, new Int32[] { 1, 4, 8, 12 }, 2, "", DLevel.eVoType.NONE, false, "", "", "", ""),
            new Level("Gridlock", "fourP_03", "fourP", "", new string[0], 10, new Int32[] { 1, 4, 8, 12 }, 2, "", DLevel.eVoType.NONE, false, "", "", "", ""),
            new Level("Full House", "fourP_04", "fourP", "", new string[0], 12, new Int32[] { 2, 5, 9, 14 }, 3, "", DLevel.eVoType.NONE, false, "", "", "", ""),
            new Level("Crossfire", "fourP_05", "fourP", "", new string[0], 12, new Int32[] { 2, 5, 9, 14 }, 3, "", DLevel.eVoType.NONE, false, "", "", "", ""),
            new Level("Tight Squeeze", "fourP_06", "fourP", "", new string[0], 12, new Int32[] { 2, 5, 9, 14 }, 3, "", DLevel.eVoType.NONE, false, "", "", "", ""),
            new Level("Long Way Round", "fourP_07", "fourP", "", new string[0], 14, new Int32[] { 2, 6, 10, 16 }, 3, "", DLevel.eVoType.NONE, false, "", "", "", ""),
            new Level("Switchback", "fourP_08", "fourP", "", new string[0], 14, new Int32[] { 2, 6, 10, 16 }, 3, "", DLevel.eVoType.NONE, false, "", "", "", ""),
            new Level("Bottleneck", "fourP_09", "fourP", "", new string[0], 16, new Int32[] { 3, 7, 12, 18 }, 3, "", DLevel.eVoType.NONE, false, "", "", "", ""),
            new Level("Last Call", "fourP_10", "fourP", "", new string[0], 16, new Int32[] { 3, 7, 12, 18 }, 3, "", DLevel.eVoType.NONE, false, "", "", "", ""),
            new Level("Maze Entry", "vault_four_01", "vault_four", "", new string[0], 8, new Int32[] { 1, 4, 8, 12 }, 2, "", DLevel.eVoType.NONE, false, "", "", "", ""),
            new Level("Maze Core", "vault_four_02", "vault_four", "", new string[0], 10, new Int32[] { 1, 4, 8, 12 }, 3, "", DLevel.eVoType.NONE, false, "", "", "", ""),
            new Level("Maze Exit", "vault_four_03", "vault_four", "", new string[0], 12, new Int32[] { 2, 5, 9, 14 }, 3, "", DLevel.eVoType.NONE, false, "", "", "", "")
        };

        public SheetLevel()
        {
        }

        protected override Level[] rows { get { return _rows; } }

        /// <summary>
        /// Keys each row by prefabName, not by its display title, so two rows sharing a prefab name
        /// would share a key. All twenty prefab names here differ.
        /// </summary>
        protected override string idOf(Level row) { return row.prefabName; }
    }
}
