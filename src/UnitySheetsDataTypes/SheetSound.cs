/*
 * Holds the 52 Sound rows in a fixed array, hands them to the Sheet base class through rows keyed
 * by id, and adds named getters that read the array at fixed indexes. The getters are tied to the
 * rows only by position, so a row added anywhere but the end moves every later getter onto the
 * wrong row. Rows 44 to 51 carry ids that SheetLevel, SheetEmail and SheetCutscene name as plain
 * strings, so those strings and these ids have to stay identical.
 */
namespace UnitySheetsDataTypes
{
    public class SheetSound : Sheet<Sound>
    {
        /// <summary>
        /// The rows fall into two blocks. At indexes 0 to 21 the second argument is false and the
        /// float lies between 0.6 and 1.0. From index 22 on, that flag is true and the float is
        /// always 1.0. In every row the fifth argument is false and the last array is empty. The
        /// sixth and seventh arguments always equal each other and are true in fifteen rows. The
        /// first string array lists one to four names; finalStoryVO at 25 is the only row with
        /// four. The size 52 must equal the initializer count, or the file does not compile.
        /// </summary>
        private Sound[] _rows = new Sound[52] {
            new Sound("explosion", false, 1.0f, false, false, false, false, new string[] { "sfx_explosion_01", "sfx_explosion_02" }, new string[0]),
            new Sound("laser_activate", false, 0.8f, false, false, false, false, new string[] { "sfx_laser_on" }, new string[0]),
            new Sound("laser_deactivate", false, 0.8f, false, false, false, false, new string[] { "sfx_laser_off" }, new string[0]),
            new Sound("start", false, 1.0f, false, false, false, false, new string[] { "sfx_room_start" }, new string[0]),
            new Sound("newLevel", false, 1.0f, false, false, false, false, new string[] { "sfx_new_level" }, new string[0]),
            new Sound("death", false, 1.0f, false, false, false, false, new string[] { "sfx_death" }, new string[0]),
            new Sound("win", false, 1.0f, false, false, false, false, new string[] { "sfx_win" }, new string[0]),
            new Sound("trapUp", false, 0.8f, false, false, false, false, new string[] { "sfx_trap_up" }, new string[0]),
            new Sound("trapDown", false, 0.8f, false, false, false, false, new string[] { "sfx_trap_down" }, new string[0]),
            new Sound("lightOn", false, 0.7f, false, false, false, false, new string[] { "sfx_light_on" }, new string[0]),
            new Sound("lightOff", false, 0.7f, false, false, false, false, new string[] { "sfx_light_off" }, new string[0]),
            new Sound("pickup", false, 1.0f, false, false, false, false, new string[] { "sfx_pickup" }, new string[0]),
            new Sound("selfDestructBeep", false, 0.8f, false, false, false, false, new string[] { "sfx_beep" }, new string[0]),
            new Sound("botVoice", false, 0.6f, true, false, false, false, new string[] { "sfx_bot_voice_01", "sfx_bot_voice_02", "sfx_bot_voice_03" }, new string[0]),
            new Sound("hydraulicOn", false, 0.8f, false, false, false, false, new string[] { "sfx_hydraulic_on" }, new string[0]),
            new Sound("hydraulicOff", false, 0.8f, false, false, false, false, new string[] { "sfx_hydraulic_off" }, new string[0]),
            new Sound("ui_scroll", false, 0.6f, false, false, false, false, new string[] { "sfx_ui_scroll" }, new string[0]),
            new Sound("ui_back", false, 0.6f, false, false, false, false, new string[] { "sfx_ui_back" }, new string[0]),
            new Sound("ui_forward", false, 0.6f, false, false, false, false, new string[] { "sfx_ui_forward" }, new string[0]),
            new Sound("ds_musicMenu", false, 0.7f, false, false, false, false, new string[] { "mus_menu" }, new string[0]),
            new Sound("ds_musicCreditsGood", false, 0.7f, false, false, false, false, new string[] { "mus_credits_good" }, new string[0]),
            new Sound("ds_musicCreditsBad", false, 0.7f, false, false, false, false, new string[] { "mus_credits_bad" }, new string[0]),
            new Sound("DS_messing_reverse_off", true, 1.0f, false, false, false, false, new string[] { "DS_messing_reverse_off_01" }, new string[0]),
            new Sound("DS_messing_multispawn", true, 1.0f, false, false, false, false, new string[] { "DS_messing_multispawn_01" }, new string[0]),
            new Sound("DS_sound_check", true, 1.0f, false, false, false, false, new string[] { "DS_sound_check_01" }, new string[0]),
            new Sound("finalStoryVO", true, 1.0f, false, false, false, false, new string[] { "finalStoryVO_01", "finalStoryVO_02", "finalStoryVO_03", "finalStoryVO_04" }, new string[0]),
            new Sound("DS_interrupt_success", true, 1.0f, false, false, true, true, new string[] { "DS_interrupt_success_01", "DS_interrupt_success_02" }, new string[0]),
            new Sound("DS_interrupt_death", true, 1.0f, false, false, true, true, new string[] { "DS_interrupt_death_01", "DS_interrupt_death_02" }, new string[0]),
            new Sound("DS_discover_decals", true, 1.0f, false, false, false, false, new string[] { "DS_discover_decals_01", "DS_discover_decals_02", "DS_discover_decals_03" }, new string[0]),
            new Sound("DS_reactions_good", true, 1.0f, false, false, true, true, new string[] { "DS_reactions_good_01", "DS_reactions_good_02", "DS_reactions_good_03" }, new string[0]),
            new Sound("DS_reactions_bad", true, 1.0f, false, false, true, true, new string[] { "DS_reactions_bad_01", "DS_reactions_bad_02", "DS_reactions_bad_03" }, new string[0]),
            new Sound("DS_tooManyDeaths", true, 1.0f, false, false, true, true, new string[] { "DS_tooManyDeaths_01", "DS_tooManyDeaths_02" }, new string[0]),
            new Sound("DS_inactivity_redandblue", true, 1.0f, false, false, true, true, new string[] { "DS_inactivity_redandblue_01" }, new string[0]),
            new Sound("DS_inactivity_red", true, 1.0f, false, false, true, true, new string[] { "DS_inactivity_red_01" }, new string[0]),
            new Sound("DS_inactivity_blue", true, 1.0f, false, false, true, true, new string[] { "DS_inactivity_blue_01" }, new string[0]),
            new Sound("DS_midLevel", true, 1.0f, false, false, true, true, new string[] { "DS_midLevel_01", "DS_midLevel_02" }, new string[0]),
            new Sound("DS_diedAtStartOfLevel", true, 1.0f, false, false, true, true, new string[] { "DS_diedAtStartOfLevel_01", "DS_diedAtStartOfLevel_02" }, new string[0]),
            new Sound("DS_random_start", true, 1.0f, false, false, true, true, new string[] { "DS_random_start_01", "DS_random_start_02" }, new string[0]),
            new Sound("DEMO_end", true, 1.0f, false, false, false, false, new string[] { "DEMO_end_01" }, new string[0]),
            new Sound("DEMO_endscreen", true, 1.0f, false, false, false, false, new string[] { "DEMO_endscreen_01" }, new string[0]),
            new Sound("DS_trigger_explode", true, 1.0f, false, false, true, true, new string[] { "DS_trigger_explode_01" }, new string[0]),
            new Sound("DS_trigger_killSelf", true, 1.0f, false, false, true, true, new string[] { "DS_trigger_killSelf_01" }, new string[0]),
            new Sound("DS_trigger_dancing", true, 1.0f, false, false, true, true, new string[] { "DS_trigger_dancing_01" }, new string[0]),
            new Sound("DS_trigger_carryMe", true, 1.0f, false, false, true, true, new string[] { "DS_trigger_carryMe_01" }, new string[0]),
            new Sound("vo_twoP_01", true, 1.0f, false, false, false, false, new string[] { "vo_twoP_01_01", "vo_twoP_01_02" }, new string[0]),
            new Sound("vo_twoP_02", true, 1.0f, false, false, false, false, new string[] { "vo_twoP_02_01", "vo_twoP_02_02" }, new string[0]),
            new Sound("vo_twoP_03", true, 1.0f, false, false, false, false, new string[] { "vo_twoP_03_01", "vo_twoP_03_02" }, new string[0]),
            new Sound("vo_twoP_04", true, 1.0f, false, false, false, false, new string[] { "vo_twoP_04_01", "vo_twoP_04_02" }, new string[0]),
            new Sound("vo_twoP_05", true, 1.0f, false, false, false, false, new string[] { "vo_twoP_05_01", "vo_twoP_05_02" }, new string[0]),
            new Sound("email_welcome_vo", true, 1.0f, false, false, false, false, new string[] { "email_welcome_vo_01" }, new string[0]),
            new Sound("email_final_vo", true, 1.0f, false, false, false, false, new string[] { "email_final_vo_01" }, new string[0]),
            new Sound("cutscene_uplink_vo", true, 1.0f, false, false, false, false, new string[] { "cutscene_uplink_vo_01" }, new string[0])
        };

        /// <summary>
        /// Does nothing; the array is already filled by its field initializer when the sheet is
        /// constructed.
        /// </summary>
        public SheetSound()
        {
        }

        /// <summary>
        /// Hands the base class the same array the getters below read, so both views always see the
        /// same rows.
        /// </summary>
        protected override Sound[] rows { get { return _rows; } }

        /// <summary>
        /// All 52 ids in the array are different, so each key names exactly one row.
        /// </summary>
        protected override string idOf(Sound row) { return row.id; }

        /// <summary>
        /// Each getter returns the row whose id matches the getter's own name: explosion reads
        /// _rows[0] and ui_forward reads _rows[18]. Putting a new row at index 0 would make
        /// explosion return that new row and ui_forward return the ui_back row.
        /// </summary>
        public Sound explosion { get { return _rows[0]; } }
        public Sound laser_activate { get { return _rows[1]; } }
        public Sound laser_deactivate { get { return _rows[2]; } }
        public Sound start { get { return _rows[3]; } }
        public Sound newLevel { get { return _rows[4]; } }
        public Sound death { get { return _rows[5]; } }
        public Sound win { get { return _rows[6]; } }
        public Sound trapUp { get { return _rows[7]; } }
        public Sound trapDown { get { return _rows[8]; } }
        public Sound lightOn { get { return _rows[9]; } }
        public Sound lightOff { get { return _rows[10]; } }
        public Sound pickup { get { return _rows[11]; } }
        public Sound selfDestructBeep { get { return _rows[12]; } }
        /// <summary>
        /// botVoice at 13 is the only row whose fourth argument is true, and it lists three names
        /// in its first array.
        /// </summary>
        public Sound botVoice { get { return _rows[13]; } }
        public Sound hydraulicOn { get { return _rows[14]; } }
        public Sound hydraulicOff { get { return _rows[15]; } }
        public Sound ui_scroll { get { return _rows[16]; } }
        public Sound ui_back { get { return _rows[17]; } }
        public Sound ui_forward { get { return _rows[18]; } }
        /// <summary>
        /// The indexes skip from 18 to 22. Rows 19 to 21 (ds_musicMenu and the two credits tracks)
        /// and rows 23 and 24 (DS_messing_multispawn and DS_sound_check) have no getter here.
        /// </summary>
        public Sound DS_messing_reverse_off { get { return _rows[22]; } }
        public Sound finalStoryVO { get { return _rows[25]; } }
        /// <summary>
        /// From here to DS_random_start at 37, every getter except DS_discover_decals (28) reads a
        /// row whose sixth and seventh arguments are true.
        /// </summary>
        public Sound DS_interrupt_success { get { return _rows[26]; } }
        public Sound DS_interrupt_death { get { return _rows[27]; } }
        public Sound DS_discover_decals { get { return _rows[28]; } }
        public Sound DS_reactions_good { get { return _rows[29]; } }
        public Sound DS_reactions_bad { get { return _rows[30]; } }
        public Sound DS_tooManyDeaths { get { return _rows[31]; } }
        public Sound DS_inactivity_redandblue { get { return _rows[32]; } }
        public Sound DS_inactivity_red { get { return _rows[33]; } }
        public Sound DS_inactivity_blue { get { return _rows[34]; } }
        public Sound DS_midLevel { get { return _rows[35]; } }
        public Sound DS_diedAtStartOfLevel { get { return _rows[36]; } }
        public Sound DS_random_start { get { return _rows[37]; } }
        /// <summary>
        /// DEMO_end and DEMO_endscreen at 38 and 39 are the last rows with getters. Rows 40 to 51
        /// (the four DS_trigger_ rows, the five vo_twoP_ rows and the email and cutscene rows) have
        /// none.
        /// </summary>
        public Sound DEMO_end { get { return _rows[38]; } }
        public Sound DEMO_endscreen { get { return _rows[39]; } }
    }
}
