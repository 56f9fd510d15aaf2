/*
 * Holds the display text table as one fixed array of 59 rows, each an id followed by ten text
 * columns. The base class receives the table through rows and idOf. Named properties return single
 * rows by fixed position, for code that knows which text it needs. Only eleven rows carry
 * different text across their columns; the rest repeat one string ten times. Some texts contain
 * line breaks, which the host's Look prints as " / ".
 */
namespace UnitySheetsDataTypes
{
    /// <summary>
    /// Display text, one column per language (DTranslation order). English fills every column where
    /// no translation is known.
    /// </summary>
    public class SheetCopy : Sheet<Copy>
    {
        /// <summary>
        /// Each Copy takes the id first and then ten strings in column order. The declared size of
        /// 59 must equal the number of rows listed, and a row's position decides which named
        /// property returns it. The array is built along with the sheet, so under UnitySheetsData
        /// every caller shares these row objects.
        /// </summary>
        private Copy[] _rows = new Copy[59] {
            new Copy("txt_email_skip", "SKIP", "SKIP", "SKIP", "SKIP", "SKIP", "SKIP", "SKIP", "SKIP", "SKIP", "SKIP"),
            new Copy("txt_ui_DISCOVERED", "DISCOVERED", "DISCOVERED", "DISCOVERED", "DISCOVERED", "DISCOVERED", "DISCOVERED", "DISCOVERED", "DISCOVERED", "DISCOVERED", "DISCOVERED"),
            new Copy("txt_ui_back", "BACK", "ATRÁS", "返回", "返回", "ZURÜCK", "НАЗАД", "VOLTAR", "RETOUR", "戻る", "뒤로"),
            new Copy("txt_ui_challengeMode", "CHALLENGE MODE", "CHALLENGE MODE", "CHALLENGE MODE", "CHALLENGE MODE", "CHALLENGE MODE", "CHALLENGE MODE", "CHALLENGE MODE", "CHALLENGE MODE", "CHALLENGE MODE", "CHALLENGE MODE"),
            new Copy("txt_ui_challengeMode_all", "ALL CHALLENGES", "ALL CHALLENGES", "ALL CHALLENGES", "ALL CHALLENGES", "ALL CHALLENGES", "ALL CHALLENGES", "ALL CHALLENGES", "ALL CHALLENGES", "ALL CHALLENGES", "ALL CHALLENGES"),
            new Copy("txt_ui_challengeMode_bombRain", "BOMB RAIN", "BOMB RAIN", "BOMB RAIN", "BOMB RAIN", "BOMB RAIN", "BOMB RAIN", "BOMB RAIN", "BOMB RAIN", "BOMB RAIN", "BOMB RAIN"),
            new Copy("txt_ui_challengeMode_oldTimey", "OLD FILM", "OLD FILM", "OLD FILM", "OLD FILM", "OLD FILM", "OLD FILM", "OLD FILM", "OLD FILM", "OLD FILM", "OLD FILM"),
            new Copy("txt_ui_challengeMode_slippery", "SLIPPERY FLOORS", "SLIPPERY FLOORS", "SLIPPERY FLOORS", "SLIPPERY FLOORS", "SLIPPERY FLOORS", "SLIPPERY FLOORS", "SLIPPERY FLOORS", "SLIPPERY FLOORS", "SLIPPERY FLOORS", "SLIPPERY FLOORS"),
            new Copy("txt_ui_challengeMode_warning", "CHALLENGES CHANGE HOW EVERY ROOM PLAYS.", "CHALLENGES CHANGE HOW EVERY ROOM PLAYS.", "CHALLENGES CHANGE HOW EVERY ROOM PLAYS.", "CHALLENGES CHANGE HOW EVERY ROOM PLAYS.", "CHALLENGES CHANGE HOW EVERY ROOM PLAYS.", "CHALLENGES CHANGE HOW EVERY ROOM PLAYS.", "CHALLENGES CHANGE HOW EVERY ROOM PLAYS.", "CHALLENGES CHANGE HOW EVERY ROOM PLAYS.", "CHALLENGES CHANGE HOW EVERY ROOM PLAYS.", "CHALLENGES CHANGE HOW EVERY ROOM PLAYS."),
            new Copy("txt_ui_colorblind", "COLOURBLIND MODE", "COLOURBLIND MODE", "COLOURBLIND MODE", "COLOURBLIND MODE", "COLOURBLIND MODE", "COLOURBLIND MODE", "COLOURBLIND MODE", "COLOURBLIND MODE", "COLOURBLIND MODE", "COLOURBLIND MODE"),
            new Copy("txt_ui_continue", "CONTINUE", "CONTINUE", "CONTINUE", "CONTINUE", "CONTINUE", "CONTINUE", "CONTINUE", "CONTINUE", "CONTINUE", "CONTINUE"),
            new Copy("txt_ui_credits", "CREDITS", "CREDITS", "CREDITS", "CREDITS", "CREDITS", "CREDITS", "CREDITS", "CREDITS", "CREDITS", "CREDITS"),
            new Copy("txt_ui_decal", "DECAL", "DECAL", "DECAL", "DECAL", "DECAL", "DECAL", "DECAL", "DECAL", "DECAL", "DECAL"),
            new Copy("txt_ui_defaults", "DEFAULTS", "DEFAULTS", "DEFAULTS", "DEFAULTS", "DEFAULTS", "DEFAULTS", "DEFAULTS", "DEFAULTS", "DEFAULTS", "DEFAULTS"),
            new Copy("txt_ui_diavol", "NARRATION VOLUME", "NARRATION VOLUME", "NARRATION VOLUME", "NARRATION VOLUME", "NARRATION VOLUME", "NARRATION VOLUME", "NARRATION VOLUME", "NARRATION VOLUME", "NARRATION VOLUME", "NARRATION VOLUME"),
            new Copy("txt_ui_exit", "EXIT", "EXIT", "EXIT", "EXIT", "EXIT", "EXIT", "EXIT", "EXIT", "EXIT", "EXIT"),
            new Copy("txt_ui_graphics", "GRAPHICS", "GRAPHICS", "GRAPHICS", "GRAPHICS", "GRAPHICS", "GRAPHICS", "GRAPHICS", "GRAPHICS", "GRAPHICS", "GRAPHICS"),
            new Copy("txt_ui_language", "LANGUAGE", "IDIOMA", "语言", "語言", "SPRACHE", "ЯЗЫК", "IDIOMA", "LANGUE", "言語", "언어"),
            new Copy("txt_ui_loading", "LOADING", "LOADING", "LOADING", "LOADING", "LOADING", "LOADING", "LOADING", "LOADING", "LOADING", "LOADING"),
            new Copy("txt_ui_locked", "LOCKED", "LOCKED", "LOCKED", "LOCKED", "LOCKED", "LOCKED", "LOCKED", "LOCKED", "LOCKED", "LOCKED"),
            new Copy("txt_ui_messageReceived", "MESSAGE RECEIVED", "MESSAGE RECEIVED", "MESSAGE RECEIVED", "MESSAGE RECEIVED", "MESSAGE RECEIVED", "MESSAGE RECEIVED", "MESSAGE RECEIVED", "MESSAGE RECEIVED", "MESSAGE RECEIVED", "MESSAGE RECEIVED"),
            new Copy("txt_ui_mode", "MODE", "MODO", "模式", "模式", "MODUS", "РЕЖИМ", "MODO", "MODE", "モード", "모드"),
            new Copy("txt_ui_musicvol", "MUSIC VOLUME", "MUSIC VOLUME", "MUSIC VOLUME", "MUSIC VOLUME", "MUSIC VOLUME", "MUSIC VOLUME", "MUSIC VOLUME", "MUSIC VOLUME", "MUSIC VOLUME", "MUSIC VOLUME"),
            new Copy("txt_ui_navigationalAdversityTest", "NAVIGATIONAL ADVERSITY TEST", "NAVIGATIONAL ADVERSITY TEST", "NAVIGATIONAL ADVERSITY TEST", "NAVIGATIONAL ADVERSITY TEST", "NAVIGATIONAL ADVERSITY TEST", "NAVIGATIONAL ADVERSITY TEST", "NAVIGATIONAL ADVERSITY TEST", "NAVIGATIONAL ADVERSITY TEST", "NAVIGATIONAL ADVERSITY TEST", "NAVIGATIONAL ADVERSITY TEST"),
            new Copy("txt_ui_off", "OFF", "NO", "关", "關", "AUS", "ВЫКЛ", "DESLIGADO", "NON", "オフ", "끄기"),
            new Copy("txt_ui_on", "ON", "SÍ", "开", "開", "AN", "ВКЛ", "LIGADO", "OUI", "オン", "켜기"),
            new Copy("txt_ui_party", "PARTY", "FIESTA", "派对", "派對", "PARTY", "ВЕЧЕРИНКА", "FESTA", "FÊTE", "パーティー", "파티"),
            new Copy("txt_ui_quit", "QUIT", "SALIR", "退出", "退出", "BEENDEN", "ВЫХОД", "SAIR", "QUITTER", "終了", "종료"),
            new Copy("txt_ui_resume", "RESUME", "RESUME", "RESUME", "RESUME", "RESUME", "RESUME", "RESUME", "RESUME", "RESUME", "RESUME"),
            new Copy("txt_ui_saving", "SAVING", "SAVING", "SAVING", "SAVING", "SAVING", "SAVING", "SAVING", "SAVING", "SAVING", "SAVING"),
            new Copy("txt_ui_secretFound", "SECRET FOUND", "SECRET FOUND", "SECRET FOUND", "SECRET FOUND", "SECRET FOUND", "SECRET FOUND", "SECRET FOUND", "SECRET FOUND", "SECRET FOUND", "SECRET FOUND"),
            new Copy("txt_ui_select", "SELECT", "SELECCIONAR", "选择", "選擇", "AUSWÄHLEN", "ВЫБРАТЬ", "SELECIONAR", "SÉLECTIONNER", "選択", "선택"),
            new Copy("txt_ui_selectLevel", "SELECT LEVEL", "SELECT LEVEL", "SELECT LEVEL", "SELECT LEVEL", "SELECT LEVEL", "SELECT LEVEL", "SELECT LEVEL", "SELECT LEVEL", "SELECT LEVEL", "SELECT LEVEL"),
            new Copy("txt_ui_settings", "SETTINGS", "AJUSTES", "设置", "設定", "EINSTELLUNGEN", "НАСТРОЙКИ", "CONFIGURAÇÕES", "PARAMÈTRES", "設定", "설정"),
            new Copy("txt_ui_start", "START", "START", "START", "START", "START", "START", "START", "START", "START", "START"),
            new Copy("txt_ui_story", "STORY", "HISTORIA", "故事", "故事", "GESCHICHTE", "СЮЖЕТ", "HISTÓRIA", "HISTOIRE", "ストーリー", "스토리"),
            new Copy("txt_ui_subtitles", "SUBTITLES", "SUBTÍTULOS", "字幕", "字幕", "UNTERTITEL", "СУБТИТРЫ", "LEGENDAS", "SOUS-TITRES", "字幕", "자막"),
            new Copy("txt_ui_sxfvol", "EFFECTS VOLUME", "EFFECTS VOLUME", "EFFECTS VOLUME", "EFFECTS VOLUME", "EFFECTS VOLUME", "EFFECTS VOLUME", "EFFECTS VOLUME", "EFFECTS VOLUME", "EFFECTS VOLUME", "EFFECTS VOLUME"),
            new Copy("txt_ui_systemReport", "SYSTEM REPORT", "SYSTEM REPORT", "SYSTEM REPORT", "SYSTEM REPORT", "SYSTEM REPORT", "SYSTEM REPORT", "SYSTEM REPORT", "SYSTEM REPORT", "SYSTEM REPORT", "SYSTEM REPORT"),
            new Copy("txt_ui_testComplete", "TEST COMPLETE", "TEST COMPLETE", "TEST COMPLETE", "TEST COMPLETE", "TEST COMPLETE", "TEST COMPLETE", "TEST COMPLETE", "TEST COMPLETE", "TEST COMPLETE", "TEST COMPLETE"),
            new Copy("txt_ui_testSuspended", "TEST SUSPENDED", "TEST SUSPENDED", "TEST SUSPENDED", "TEST SUSPENDED", "TEST SUSPENDED", "TEST SUSPENDED", "TEST SUSPENDED", "TEST SUSPENDED", "TEST SUSPENDED", "TEST SUSPENDED"),
            new Copy("txt_ui_testTerminated", "TEST TERMINATED", "TEST TERMINATED", "TEST TERMINATED", "TEST TERMINATED", "TEST TERMINATED", "TEST TERMINATED", "TEST TERMINATED", "TEST TERMINATED", "TEST TERMINATED", "TEST TERMINATED"),
            new Copy("txt_ui_vault", "VAULT", "VAULT", "VAULT", "VAULT", "VAULT", "VAULT", "VAULT", "VAULT", "VAULT", "VAULT"),
            new Copy("txt_ui_vaultUnlocked", "VAULT UNLOCKED", "VAULT UNLOCKED", "VAULT UNLOCKED", "VAULT UNLOCKED", "VAULT UNLOCKED", "VAULT UNLOCKED", "VAULT UNLOCKED", "VAULT UNLOCKED", "VAULT UNLOCKED", "VAULT UNLOCKED"),
            new Copy("txt_ui_vib", "VIBRATION", "VIBRATION", "VIBRATION", "VIBRATION", "VIBRATION", "VIBRATION", "VIBRATION", "VIBRATION", "VIBRATION", "VIBRATION"),
            new Copy("txt_ui_rating_flawless", "FLAWLESS", "FLAWLESS", "FLAWLESS", "FLAWLESS", "FLAWLESS", "FLAWLESS", "FLAWLESS", "FLAWLESS", "FLAWLESS", "FLAWLESS"),
            new Copy("txt_ui_rating_good", "GOOD", "GOOD", "GOOD", "GOOD", "GOOD", "GOOD", "GOOD", "GOOD", "GOOD", "GOOD"),
            new Copy("txt_ui_rating_average", "AVERAGE", "AVERAGE", "AVERAGE", "AVERAGE", "AVERAGE", "AVERAGE", "AVERAGE", "AVERAGE", "AVERAGE", "AVERAGE"),
            new Copy("txt_ui_rating_poor", "POOR", "POOR", "POOR", "POOR", "POOR", "POOR", "POOR", "POOR", "POOR", "POOR"),
            new Copy("txt_ui_rating_terrible", "TERRIBLE", "TERRIBLE", "TERRIBLE", "TERRIBLE", "TERRIBLE", "TERRIBLE", "TERRIBLE", "TERRIBLE", "TERRIBLE", "TERRIBLE"),
            new Copy("vault_four", "MAZE VAULT", "MAZE VAULT", "MAZE VAULT", "MAZE VAULT", "MAZE VAULT", "MAZE VAULT", "MAZE VAULT", "MAZE VAULT", "MAZE VAULT", "MAZE VAULT"),
            new Copy("txt_email_welcome_subject", "Welcome to the test programme", "Welcome to the test programme", "Welcome to the test programme", "Welcome to the test programme", "Welcome to the test programme", "Welcome to the test programme", "Welcome to the test programme", "Welcome to the test programme", "Welcome to the test programme", "Welcome to the test programme"),
            new Copy("txt_email_welcome_sender", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations"),
            new Copy("txt_email_welcome_body", "Two test robots are assigned to you. Guide each one to the circle of its own colour. Spikes and lasers of the other colour will hurt them. IRIS will narrate. Please ignore most of it.", "Two test robots are assigned to you. Guide each one to the circle of its own colour. Spikes and lasers of the other colour will hurt them. IRIS will narrate. Please ignore most of it.", "Two test robots are assigned to you. Guide each one to the circle of its own colour. Spikes and lasers of the other colour will hurt them. IRIS will narrate. Please ignore most of it.", "Two test robots are assigned to you. Guide each one to the circle of its own colour. Spikes and lasers of the other colour will hurt them. IRIS will narrate. Please ignore most of it.", "Two test robots are assigned to you. Guide each one to the circle of its own colour. Spikes and lasers of the other colour will hurt them. IRIS will narrate. Please ignore most of it.", "Two test robots are assigned to you. Guide each one to the circle of its own colour. Spikes and lasers of the other colour will hurt them. IRIS will narrate. Please ignore most of it.", "Two test robots are assigned to you. Guide each one to the circle of its own colour. Spikes and lasers of the other colour will hurt them. IRIS will narrate. Please ignore most of it.", "Two test robots are assigned to you. Guide each one to the circle of its own colour. Spikes and lasers of the other colour will hurt them. IRIS will narrate. Please ignore most of it.", "Two test robots are assigned to you. Guide each one to the circle of its own colour. Spikes and lasers of the other colour will hurt them. IRIS will narrate. Please ignore most of it.", "Two test robots are assigned to you. Guide each one to the circle of its own colour. Spikes and lasers of the other colour will hurt them. IRIS will narrate. Please ignore most of it."),
            new Copy("txt_email_final_subject", "Last test today", "Last test today", "Last test today", "Last test today", "Last test today", "Last test today", "Last test today", "Last test today", "Last test today", "Last test today"),
            new Copy("txt_email_final_sender", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations", "Dave, Lab Operations"),
            new Copy("txt_email_final_body", "One chamber left. IRIS has asked for the room to be sealed afterwards. I have not agreed to that. Finish the test and wait for my signal.", "One chamber left. IRIS has asked for the room to be sealed afterwards. I have not agreed to that. Finish the test and wait for my signal.", "One chamber left. IRIS has asked for the room to be sealed afterwards. I have not agreed to that. Finish the test and wait for my signal.", "One chamber left. IRIS has asked for the room to be sealed afterwards. I have not agreed to that. Finish the test and wait for my signal.", "One chamber left. IRIS has asked for the room to be sealed afterwards. I have not agreed to that. Finish the test and wait for my signal.", "One chamber left. IRIS has asked for the room to be sealed afterwards. I have not agreed to that. Finish the test and wait for my signal.", "One chamber left. IRIS has asked for the room to be sealed afterwards. I have not agreed to that. Finish the test and wait for my signal.", "One chamber left. IRIS has asked for the room to be sealed afterwards. I have not agreed to that. Finish the test and wait for my signal.", "One chamber left. IRIS has asked for the room to be sealed afterwards. I have not agreed to that. Finish the test and wait for my signal.", "One chamber left. IRIS has asked for the room to be sealed afterwards. I have not agreed to that. Finish the test and wait for my signal."),
            new Copy("txt_cutscene_uplink_title", "UPLINK CONNECTED", "UPLINK CONNECTED", "UPLINK CONNECTED", "UPLINK CONNECTED", "UPLINK CONNECTED", "UPLINK CONNECTED", "UPLINK CONNECTED", "UPLINK CONNECTED", "UPLINK CONNECTED", "UPLINK CONNECTED"),
            new Copy("txt_cutscene_uplink_body", "IRIS> Remote session opened.\nIRIS> Loading chamber three.\nIRIS> Control inversion routine armed.", "IRIS> Remote session opened.\nIRIS> Loading chamber three.\nIRIS> Control inversion routine armed.", "IRIS> Remote session opened.\nIRIS> Loading chamber three.\nIRIS> Control inversion routine armed.", "IRIS> Remote session opened.\nIRIS> Loading chamber three.\nIRIS> Control inversion routine armed.", "IRIS> Remote session opened.\nIRIS> Loading chamber three.\nIRIS> Control inversion routine armed.", "IRIS> Remote session opened.\nIRIS> Loading chamber three.\nIRIS> Control inversion routine armed.", "IRIS> Remote session opened.\nIRIS> Loading chamber three.\nIRIS> Control inversion routine armed.", "IRIS> Remote session opened.\nIRIS> Loading chamber three.\nIRIS> Control inversion routine armed.", "IRIS> Remote session opened.\nIRIS> Loading chamber three.\nIRIS> Control inversion routine armed.", "IRIS> Remote session opened.\nIRIS> Loading chamber three.\nIRIS> Control inversion routine armed.")
        };

        /// <summary>
        /// Empty, since every row comes from the field initializer, which runs before this body.
        /// </summary>
        public SheetCopy()
        {
        }

        /// <summary>
        /// Returns the array itself, so the base class sees every row, including the nine rows from
        /// index 50 to 58 that have no named property below.
        /// </summary>
        protected override Copy[] rows { get { return _rows; } }

        /// <summary>
        /// The id is each row's first constructor argument, and every id in the table is distinct.
        /// For example, txt_email_welcome_sender and txt_email_final_sender hold the same text
        /// under different ids.
        /// </summary>
        protected override string idOf(Copy row) { return row.id; }

        /// <summary>
        /// Index 0, the first row, with SKIP in all ten columns.
        /// </summary>
        public Copy txt_email_skip { get { return _rows[0]; } }
        /// <summary>
        /// Index 1, with the upper-case text DISCOVERED in every column.
        /// </summary>
        public Copy txt_ui_DISCOVERED { get { return _rows[1]; } }
        /// <summary>
        /// Index 2, the first row whose columns differ: the first reads BACK and the second ATRÁS.
        /// </summary>
        public Copy txt_ui_back { get { return _rows[2]; } }
        /// <summary>
        /// Index 3, the first of the challenge rows at indexes 3 to 8, none of which is translated.
        /// </summary>
        public Copy txt_ui_challengeMode { get { return _rows[3]; } }
        /// <summary>
        /// Index 4, with ALL CHALLENGES in every column.
        /// </summary>
        public Copy txt_ui_challengeMode_all { get { return _rows[4]; } }
        /// <summary>
        /// Index 5, with BOMB RAIN in every column.
        /// </summary>
        public Copy txt_ui_challengeMode_bombRain { get { return _rows[5]; } }
        /// <summary>
        /// Index 6; the id and the text differ in wording, since the text reads OLD FILM.
        /// </summary>
        public Copy txt_ui_challengeMode_oldTimey { get { return _rows[6]; } }
        /// <summary>
        /// Index 7, with SLIPPERY FLOORS in every column.
        /// </summary>
        public Copy txt_ui_challengeMode_slippery { get { return _rows[7]; } }
        /// <summary>
        /// Index 8, the only full sentence among the challenge rows, ending with a full stop.
        /// </summary>
        public Copy txt_ui_challengeMode_warning { get { return _rows[8]; } }
        /// <summary>
        /// Index 9; the id is spelt colorblind while the text reads COLOURBLIND MODE.
        /// </summary>
        public Copy txt_ui_colorblind { get { return _rows[9]; } }
        /// <summary>
        /// Index 10, with CONTINUE in every column.
        /// </summary>
        public Copy txt_ui_continue { get { return _rows[10]; } }
        /// <summary>
        /// Index 11, with CREDITS in every column.
        /// </summary>
        public Copy txt_ui_credits { get { return _rows[11]; } }
        /// <summary>
        /// Index 12, with DECAL in every column.
        /// </summary>
        public Copy txt_ui_decal { get { return _rows[12]; } }
        /// <summary>
        /// Index 13, with DEFAULTS in every column.
        /// </summary>
        public Copy txt_ui_defaults { get { return _rows[13]; } }
        /// <summary>
        /// Index 14, whose text reads NARRATION VOLUME, one of three volume labels along with
        /// txt_ui_musicvol and txt_ui_sxfvol.
        /// </summary>
        public Copy txt_ui_diavol { get { return _rows[14]; } }
        /// <summary>
        /// Index 15, which is untranslated, unlike txt_ui_quit at index 27.
        /// </summary>
        public Copy txt_ui_exit { get { return _rows[15]; } }
        /// <summary>
        /// Index 16, with GRAPHICS in every column.
        /// </summary>
        public Copy txt_ui_graphics { get { return _rows[16]; } }
        /// <summary>
        /// Index 17, which is translated: its first two columns read LANGUAGE and IDIOMA.
        /// </summary>
        public Copy txt_ui_language { get { return _rows[17]; } }
        /// <summary>
        /// Index 18, with LOADING in every column.
        /// </summary>
        public Copy txt_ui_loading { get { return _rows[18]; } }
        /// <summary>
        /// Index 19, with LOCKED in every column.
        /// </summary>
        public Copy txt_ui_locked { get { return _rows[19]; } }
        /// <summary>
        /// Index 20, with MESSAGE RECEIVED in every column.
        /// </summary>
        public Copy txt_ui_messageReceived { get { return _rows[20]; } }
        /// <summary>
        /// Index 21, which is translated; the first and eighth columns both read MODE, and the
        /// second and seventh both read MODO.
        /// </summary>
        public Copy txt_ui_mode { get { return _rows[21]; } }
        /// <summary>
        /// Index 22, with MUSIC VOLUME in every column.
        /// </summary>
        public Copy txt_ui_musicvol { get { return _rows[22]; } }
        /// <summary>
        /// Index 23, with NAVIGATIONAL ADVERSITY TEST in every column.
        /// </summary>
        public Copy txt_ui_navigationalAdversityTest { get { return _rows[23]; } }
        /// <summary>
        /// Index 24, which is translated and sits before txt_ui_on; its second column reads NO.
        /// </summary>
        public Copy txt_ui_off { get { return _rows[24]; } }
        /// <summary>
        /// Index 25, which is translated; its second column reads SÍ.
        /// </summary>
        public Copy txt_ui_on { get { return _rows[25]; } }
        /// <summary>
        /// Index 26, which is translated, though its fifth column keeps PARTY like the first.
        /// </summary>
        public Copy txt_ui_party { get { return _rows[26]; } }
        /// <summary>
        /// Index 27, which is translated: QUIT, then SALIR.
        /// </summary>
        public Copy txt_ui_quit { get { return _rows[27]; } }
        /// <summary>
        /// Index 28, with RESUME in every column.
        /// </summary>
        public Copy txt_ui_resume { get { return _rows[28]; } }
        /// <summary>
        /// Index 29, with SAVING in every column.
        /// </summary>
        public Copy txt_ui_saving { get { return _rows[29]; } }
        /// <summary>
        /// Index 30, with SECRET FOUND in every column.
        /// </summary>
        public Copy txt_ui_secretFound { get { return _rows[30]; } }
        /// <summary>
        /// Index 31, which is translated; its second column reads SELECCIONAR.
        /// </summary>
        public Copy txt_ui_select { get { return _rows[31]; } }
        /// <summary>
        /// Index 32, which is untranslated even though txt_ui_select is translated.
        /// </summary>
        public Copy txt_ui_selectLevel { get { return _rows[32]; } }
        /// <summary>
        /// Index 33, which is translated; its fourth and ninth columns hold the same string.
        /// </summary>
        public Copy txt_ui_settings { get { return _rows[33]; } }
        /// <summary>
        /// Index 34, with START in every column.
        /// </summary>
        public Copy txt_ui_start { get { return _rows[34]; } }
        /// <summary>
        /// Index 35, which is translated: STORY, then HISTORIA.
        /// </summary>
        public Copy txt_ui_story { get { return _rows[35]; } }
        /// <summary>
        /// Index 36, the last of the eleven translated rows in table order.
        /// </summary>
        public Copy txt_ui_subtitles { get { return _rows[36]; } }
        /// <summary>
        /// Index 37, whose text reads EFFECTS VOLUME.
        /// </summary>
        public Copy txt_ui_sxfvol { get { return _rows[37]; } }
        /// <summary>
        /// Index 38, with SYSTEM REPORT in every column.
        /// </summary>
        public Copy txt_ui_systemReport { get { return _rows[38]; } }
        /// <summary>
        /// Index 39, the first of three test outcome texts at indexes 39 to 41.
        /// </summary>
        public Copy txt_ui_testComplete { get { return _rows[39]; } }
        /// <summary>
        /// Index 40, with TEST SUSPENDED in every column.
        /// </summary>
        public Copy txt_ui_testSuspended { get { return _rows[40]; } }
        /// <summary>
        /// Index 41, with TEST TERMINATED in every column.
        /// </summary>
        public Copy txt_ui_testTerminated { get { return _rows[41]; } }
        /// <summary>
        /// Index 42, with VAULT in every column.
        /// </summary>
        public Copy txt_ui_vault { get { return _rows[42]; } }
        /// <summary>
        /// Index 43, with VAULT UNLOCKED in every column.
        /// </summary>
        public Copy txt_ui_vaultUnlocked { get { return _rows[43]; } }
        /// <summary>
        /// Index 44, whose text reads VIBRATION.
        /// </summary>
        public Copy txt_ui_vib { get { return _rows[44]; } }
        /// <summary>
        /// Index 45, the first of five rating texts at indexes 45 to 49, in the order FLAWLESS,
        /// GOOD, AVERAGE, POOR, TERRIBLE.
        /// </summary>
        public Copy txt_ui_rating_flawless { get { return _rows[45]; } }
        /// <summary>
        /// Index 46, with GOOD in every column.
        /// </summary>
        public Copy txt_ui_rating_good { get { return _rows[46]; } }
        /// <summary>
        /// Index 47, with AVERAGE in every column.
        /// </summary>
        public Copy txt_ui_rating_average { get { return _rows[47]; } }
        /// <summary>
        /// Index 48, with POOR in every column.
        /// </summary>
        public Copy txt_ui_rating_poor { get { return _rows[48]; } }
        /// <summary>
        /// Index 49, the last row with a named property; vault_four at index 50 and the email and
        /// cutscene rows after it are reached only through rows.
        /// </summary>
        public Copy txt_ui_rating_terrible { get { return _rows[49]; } }
    }
}
