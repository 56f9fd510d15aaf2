using System;
using System.Collections.Generic;

/// <summary>
/// Level record, the base of the sheet's Level rows. A level belongs to one playlist ("twoP",
/// "fourP" or a vault tag) and its room is the prefab named prefabName.
/// </summary>
public class DLevel
{
    public string displayName;
    public string prefabName;
    public string playlist;
    public string consoleFlag;
    public string[] showFlags;
    public Int32 parTotalDeaths;
    /// <summary>
    /// Highest death count for each rating from Flawless to Poor; more deaths than the last tier is
    /// Terrible.
    /// </summary>
    public Int32[] deathRatingTiers;
    public int difficulty;
    public string voiceoverSoundId;
    public eVoType voType;
    public string cutsceneId;
    public string demoStartVO;
    public string demoEndVO;
    public string demoCutsceneId;

    /// <summary>
    /// When the level's voiceover plays.
    /// </summary>
    public enum eVoType
    {
        NONE,
        START,
        END,
        FINALLEVEL,
        DECAL_SELECT,
        TRIGGER_SPIKES
    }

    public enum eRatings
    {
        Flawless,
        Good,
        Average,
        Poor,
        Terrible
    }

    private static Dictionary<string, GE_DeathRoom> _deathRooms = new Dictionary<string, GE_DeathRoom>();

    /// <summary>
    /// The levels of a playlist in sheet order; empty for an unknown tag.
    /// </summary>
    public static List<DLevel> GetLevelPlaylist(string playlist)
    {
        List<DLevel> levels = new List<DLevel>();
        foreach (DLevel level in UnitySheetsData.Level)
        {
            if (level.playlist == playlist)
                levels.Add(level);
        }
        return levels;
    }

    /// <summary>
    /// Position of this level in its playlist, from 0; -1 when it is not in the sheet.
    /// </summary>
    public int GetPlaylistIndex()
    {
        return GetLevelPlaylist(playlist).IndexOf(this);
    }

    /// <summary>
    /// The room prefab for this level, built once per prefabName (again if it was destroyed).
    /// </summary>
    public GE_DeathRoom GetDeathRoom()
    {
        GE_DeathRoom room;
        if (_deathRooms.TryGetValue(prefabName, out room) && room != null)
            return room;

        room = UIAssets.CreateRoomPrefab(prefabName, playlist == "twoP" ? 2 : 4, voType == eVoType.FINALLEVEL);
        _deathRooms[prefabName] = room;
        return room;
    }

    /// <summary>
    /// Rating as an eRatings value: the first tier that deaths does not exceed.
    /// </summary>
    public int GetPlayerRating(int deaths)
    {
        if (deathRatingTiers != null)
        {
            for (int i = 0; i < deathRatingTiers.Length && i < (int)eRatings.Terrible; i++)
            {
                if (deaths <= deathRatingTiers[i])
                    return i;
            }
        }
        return (int)eRatings.Terrible;
    }
}
