/*
 * Holds one level's data as a DLevel subclass that adds a mobile-skip flag; the full constructor
 * copies each argument into the matching inherited field, while the empty one leaves every field
 * at its default.
 */
using System;

namespace UnitySheetsDataTypes
{
    public class Level : DLevel
    {
        /// <summary>
        /// The only field Level declares itself; all others set below are inherited.
        /// </summary>
        public bool skipOnMobile;

        public Level()
        {
        }

        public Level(
            string displayName,
            string prefabName,
            string playlist,
            string consoleFlag,
            string[] showFlags,
            Int32 parTotalDeaths,
            Int32[] deathRatingTiers, 
            int difficulty,
            string voiceoverSoundId,
            eVoType voType,
            bool skipOnMobile,
            string cutsceneId,
            string demoStartVO,
            string demoEndVO,
            string demoCutsceneId
       )
        {
            this.displayName = displayName;
            this.prefabName = prefabName;
            this.playlist = playlist;
            this.consoleFlag = consoleFlag;
            // Arrays are stored by reference, so later changes to the caller's array show here
            // too.
            this.showFlags = showFlags;
            this.parTotalDeaths = parTotalDeaths;
            this.deathRatingTiers = deathRatingTiers;
            this.difficulty = difficulty;
            this.voiceoverSoundId = voiceoverSoundId;
            this.voType = voType;
            this.skipOnMobile = skipOnMobile;
            this.cutsceneId = cutsceneId;
            this.demoStartVO = demoStartVO;
            this.demoEndVO = demoEndVO;
            this.demoCutsceneId = demoCutsceneId;
        }
    }
}
