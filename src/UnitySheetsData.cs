/*
 * Keeps one instance per sheet type in a private static field that each property fills on its
 * first read. Every later read returns that same object, so a change made to a row through one
 * caller is seen by all others. No sheet is built ahead of time, so the cost of building a sheet
 * falls on whichever code reads it first.
 */
using UnitySheetsDataTypes;

/// <summary>
/// The game's data sheets, each built once on first use, so rows are the same objects for every
/// caller.
/// </summary>
public static class UnitySheetsData
{
    private static SheetLevel _level;
    private static SheetSound _sound;
    private static SheetAchievement _achievement;
    private static SheetCopy _copy;
    private static SheetEmail _email;
    private static SheetCutscene _cutscene;
    private static SheetCredits _credits;
    private static SheetStoryScripting _storyScripting;
    private static SheetSubtitles _subtitles;
    private static SheetLanguages _languages;

    /// <summary>
    /// Every property follows this pattern. The backing field stays null until the first get, and
    /// nothing resets it, so a sheet lives for the rest of the program once it is built.
    /// </summary>
    public static SheetLevel Level { get { if (_level == null) _level = new SheetLevel(); return _level; } }
    public static SheetSound Sound { get { if (_sound == null) _sound = new SheetSound(); return _sound; } }
    public static SheetAchievement Achievement { get { if (_achievement == null) _achievement = new SheetAchievement(); return _achievement; } }
    public static SheetCopy Copy { get { if (_copy == null) _copy = new SheetCopy(); return _copy; } }
    public static SheetEmail Email { get { if (_email == null) _email = new SheetEmail(); return _email; } }
    public static SheetCutscene Cutscene { get { if (_cutscene == null) _cutscene = new SheetCutscene(); return _cutscene; } }
    public static SheetCredits Credits { get { if (_credits == null) _credits = new SheetCredits(); return _credits; } }
    public static SheetStoryScripting StoryScripting { get { if (_storyScripting == null) _storyScripting = new SheetStoryScripting(); return _storyScripting; } }
    public static SheetSubtitles Subtitles { get { if (_subtitles == null) _subtitles = new SheetSubtitles(); return _subtitles; } }
    public static SheetLanguages Languages { get { if (_languages == null) _languages = new SheetLanguages(); return _languages; } }
}
