/*
 * Runs a play session as a single engine object that steps through a playlist of rooms, with the
 * per-frame work picked by a state delegate. startGame fills the room list and either builds the
 * first room or opens a cutscene or email screen first, in which case OnCutsceneFinished builds it
 * later. createRoom swaps in the room prefab, resets or keeps the per-room counters, applies story
 * scripting and sets up the camera. SetState installs gameplayLoop, failLoop, winLoop or idleLoop,
 * which Update calls each frame. Deaths, timers and voice-line flags are shared fields that these
 * methods read and reset in turn.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class GE_Engine : MGCoreSystem
{
    /// <summary>
    /// Starts with an empty handler, so SetState can raise it without a null check. It is raised
    /// before _currentState changes, so a handler reading CurrentState still sees the previous
    /// state.
    /// </summary>
    public static event Action<ENGINESTATE> EngineStateChanged = delegate { };

    public ENGINESTATE CurrentState { get { return _currentState; } }

	/// <summary>
	/// Until the first SetState with a different state, _stateLoop stays null and Update runs no
	/// loop. Calling SetState(wait) first changes nothing, because the state already equals wait.
	/// </summary>
	private ENGINESTATE _currentState = ENGINESTATE.wait;
	/// <summary>
	/// Set in init; the static accessors below dereference it, so they only work after init has
	/// run.
	/// </summary>
	private static GE_Engine _instance;
	public GE_RoomCamera roomCam;

	private GAMETYPE _currentGameType;
    /// <summary>
    /// A value of "twoP" turns on cutscene and email gating, the voice lines and the fade-out
    /// ending; other tags end on the game-over menu.
    /// </summary>
    public string _currentLevelList;
	/// <summary>
	/// Index into _roomList. startGame sets it from the starting offset, winLoop increments it and
	/// levelSkip wraps it.
	/// </summary>
	private int _roomNum = 0;
	private GE_DeathRoom _currentRoom;
	private List<DLevel> _roomList = new List<DLevel>();
    public bool finalGoodEnding = true;
	/// <summary>
	/// Decremented every frame in every state; failState and winState set it to 1.5 and their loops
	/// act once it drops below zero.
	/// </summary>
	private float _subStateTimer = 0f;
    /// <summary>
    /// Counts resets since the last fresh room; createRoom zeroes it when a new room starts.
    /// </summary>
    public int roomResetCount;
	private Action _stateLoop;
	private float _sessionTime = 0f;
	/// <summary>
	/// Zeroed only when a fresh room is built, so it keeps running across retries of the same room.
	/// </summary>
	private float _roomTime = 0f;
    /// <summary>
    /// winLoop compares it with the already negative _subStateTimer, so a value of -2 starts the
    /// fade 2 seconds after the win delay runs out.
    /// </summary>
    public float finalFadeoutDelay = 0;

    public int numFailsPerRoom = 0;
    public int totalDeathsInLevel { get { return redDeathsInLevel + blueDeathsInLevel + yellowDeathsInLevel + greenDeathsInLevel; } }
    public bool playedIntroVO;
    public bool playRandomIntro = false;

    public int redDeathsInLevel;
    public int blueDeathsInLevel;
    public int yellowDeathsInLevel;
    public int greenDeathsInLevel;

    /// <summary>
    /// Lets the first qualifying death trigger the too-many-deaths line even when the count is not
    /// 10 or 16, 22 and so on.
    /// </summary>
    bool firstTooManyDeathsVOPlayed = false;

    public bool triggeredLevelEvent = false;
    public bool endedLevelEvent = false;
    public bool playedTriggerVO = false;

	/// <summary>
	/// _instance is assigned before base.init and the subsystem setup, so code they run can already
	/// read GE_Engine.instance.
	/// </summary>
	public override void init()
	{
		_instance = this;
		base.init();

        addSubSystem<GE_FXManager>();

        //subscribe to listen for user changes
        UserDataManager.Instance.usersChangedCallback += OnUsersChanged;
        UserDataManager.Instance.controllerDisconnectedCallback += OnControllerDisconnected;
	}

	public static GE_Engine instance
	{
		get { return _instance; }
	}

	public GAMETYPE currentGameType { get { return _currentGameType; } }

    public static GAMETYPE CurrentGameType { get { return GE_Engine._instance.currentGameType; } }
    public static string CurrentLevelList { get { return GE_Engine._instance._currentLevelList; } }

	public GE_DeathRoom currentRoom	
	{
		get { return _currentRoom; }
	}

	public int roomNum
	{
		get { return _roomNum; }
	}

	public int roomsTotal
	{
		get { return _roomList.Count; }
	}

	public float sessionTime
	{
		get { return _sessionTime; }
	}

	public float roomTime
	{
		get { return _roomTime; }
	}

	/// <summary>
	/// Order matters: session settings and audio triggers are reset first, then the list tag is
	/// resolved, and the tag is stored before any room is built.
	/// </summary>
	public void startGame(GAMETYPE inMode, int startingRoomOffset, string listTag)
	{
        GE_Settings.resetSession();

        AudioTriggerManager.Instance.Init();

        // Only an exact empty string gets the default; a null tag passes through unchanged.
        if (listTag == string.Empty)
        {
            if (inMode == GAMETYPE.twoP)
                listTag = "twoP";
            else
                listTag = "fourP";
        }

		_roomList.Clear();
		_sessionTime = 0f;
		// The offset is used as is, so it must be a valid index into the playlist loaded below.
		_roomNum = startingRoomOffset;

        Dictionary<int, string> customData = new Dictionary<int, string>();

        // The tag carries the game type that is starting.
        customData.Add(1, inMode.ToString());

        MGAnalytics.trackEvent("Game", "Start", "Session", customData);

        // Per-room counters are reset here as well as in createRoom, because a cutscene may delay
        // room creation.
        this.numFailsPerRoom = 0;
        // a new session starts with the good ending, as a bad one is only set by a death in the last room
        finalGoodEnding = true;
        finalFadeoutDelay = 0;

		_currentGameType = inMode;
        _currentLevelList = listTag;


        List<DLevel> levelList = new List<DLevel>();

		// Both modes load the playlist for the tag. An unknown mode only logs, which leaves
		// _roomList empty, so createRoom logs again and builds nothing.
		switch (inMode)
		{
		case GAMETYPE.twoP:
                levelList = DLevel.GetLevelPlaylist(listTag);
				_roomList.AddRange(levelList);

			break;
		case GAMETYPE.fourP:
            levelList = DLevel.GetLevelPlaylist(listTag);
            _roomList.AddRange(levelList);

			break;
		default:
			Debug.LogError("bad game type: " + inMode);
			break;
		}

        // On the twoP playlist, outside auto-start, the starting room's cutsceneId is looked up
        // first as a cutscene and then as an email. If a screen opens, the method returns without
        // building a room or entering gameplay.
        if (listTag == "twoP" && !AppMain.instance.autoStart)
        {
            var playlistRoom = _roomList[_roomNum];

            var cutScene = UnitySheetsData.Cutscene[playlistRoom.cutsceneId];
            if (cutScene != null)
            {
                UI_MenuSystem.instance.openUIScreen<UI_Screen_CommandPrompt_Connected>(cutScene.id);
                return;
            }

            // An email with no build flag always shows. A flagged email shows only when this
            // build's flag is set and matches; otherwise execution falls through to the normal
            // start.
            var email = UnitySheetsData.Email[playlistRoom.cutsceneId];
            if (email != null)
            {
                //gate check special build
                if (string.IsNullOrEmpty(email.specialBuildFlag))
                {
                    UI_MenuSystem.instance.openUIScreen<UI_Screen_Email>(email.id);
                    return;
                }

                //gate check special build
                if (!string.IsNullOrEmpty(AppMain.instance.specialBuildFlag) && AppMain.instance.specialBuildFlag == email.specialBuildFlag)
                {
                    UI_MenuSystem.instance.openUIScreen<UI_Screen_Email>(email.id);
                    return;
                }
            }
        }

		createRoom(false);

        roomCam.linkedCamera.transparencySortMode = TransparencySortMode.Orthographic;
		
		SetState(ENGINESTATE.gameplay);
	}

    /// <summary>
    /// Repeats the tail of startGame after a cutscene or email screen, also reopening the gameplay
    /// screen. createRoom(false) treats the room as fresh.
    /// </summary>
    public void OnCutsceneFinished()
    {
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Gameplay>(string.Empty);
        createRoom(false);
        roomCam.linkedCamera.transparencySortMode = TransparencySortMode.Orthographic;
        SetState(ENGINESTATE.gameplay);
    }

	/// <summary>
	/// Deaths with the any color, or a color not listed, add to no colour counter but still count
	/// toward the totals and break perfect-level streaks.
	/// </summary>
	public void addToDeathCount(INTERACTION_COLOR interactionColor, int userId){

        switch (interactionColor)
        {
            case INTERACTION_COLOR.any:
                break;
            case INTERACTION_COLOR.red:
                redDeathsInLevel++;
                break;
            case INTERACTION_COLOR.blue:
                blueDeathsInLevel++;
                break;
            case INTERACTION_COLOR.yellow:
                yellowDeathsInLevel++;
                break;
            case INTERACTION_COLOR.green:
                greenDeathsInLevel++;
                break;
            default:
                break;
        }

        GE_Settings.addDeathsTotal(currentGameType, userId);
        GE_Settings.ResetPerfectLevelStreaks();

        // Only for the twoP playlist, when there are 10 or more deaths or more than 300 seconds
        // with more than 4. Because roomTime survives resets, the time test spans all retries of
        // the room.
        if (_currentLevelList == "twoP" && ((totalDeathsInLevel >= 10 ) || (roomTime > 300f && totalDeathsInLevel > 4)) )
        {
            // Rooms at playlist index 64 or above never get this line.
            if (currentRoom.level.GetPlaylistIndex() < 64)
            {
                // Example: at 301 seconds the 5th death plays it because the flag is unset;
                // (5-10)%6 is -5 in C#, so the modulo test alone would not fire. After that it
                // plays at 10, 16, 22 and every further 6 deaths.
                if (totalDeathsInLevel == 10 || ((totalDeathsInLevel-10) % 6 == 0 || !firstTooManyDeathsVOPlayed) )
                {
                    firstTooManyDeathsVOPlayed = true;
                    MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_tooManyDeaths);
                }
            }
        }

        // Unlocks on every death from the 50th on, not just the 50th.
        if (totalDeathsInLevel >= 50)
        {
            CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.deathlevel_50);
        }
	}

    /// <summary>
    /// Ratings come from the level's own GetPlayerRating, in red, blue, yellow, green order. The
    /// array has 2 entries in twoP and 4 otherwise, and only fourP fills the last two.
    /// </summary>
    public int[] GetPlayerRatings()
    {
        int[] ratings;
        if (currentGameType == GAMETYPE.twoP)
            ratings = new int[2];
        else
        {
            ratings = new int[4];
        }

        var level = currentRoom.level;
        ratings[0] = level.GetPlayerRating(redDeathsInLevel);
        ratings[1] = level.GetPlayerRating(blueDeathsInLevel);
        if (currentGameType == GAMETYPE.fourP)
        {
            ratings[2] = level.GetPlayerRating(yellowDeathsInLevel);
            ratings[3] = level.GetPlayerRating(greenDeathsInLevel);
        }
        return ratings;
    }

    /// <summary>
    /// Maps a death count to a rating: 0 is Flawless, 1–2 Good, 3–5 Average, 6–8 Poor and 9 or more
    /// Terrible.
    /// </summary>
    int GetPlayerRating(int deaths)
    {
        if (deaths == 0)
            return (int)DLevel.eRatings.Flawless;
        else if (deaths < 3)
            return (int)DLevel.eRatings.Good;
        else if (deaths < 6)
            return (int)DLevel.eRatings.Average;
        else if (deaths < 9)
            return (int)DLevel.eRatings.Poor;

        return (int)DLevel.eRatings.Terrible;
    }

	/// <summary>
	/// Rebuilds the current room but keeps the death counts, room time and story flags. If the
	/// state is already gameplay, SetState only clears bombs.
	/// </summary>
	public void resetRoom()
	{
		createRoom(true);
		SetState(ENGINESTATE.gameplay);
	}

	/// <summary>
	/// Needs a non-empty _roomList and a valid _roomNum. isResetting decides whether per-room
	/// counters and flags are kept (retry) or cleared (new room).
	/// </summary>
	private void createRoom(bool isResetting = true)
	{
		if (_roomList.Count < 1)
		{
			Debug.LogError("### no death rooms exist > gametype: " + _currentGameType);
			return;
		}

		roomCam.isActive = true;
		GE_FXManager.instance.clearFX();

		GE_DeathRoom roomPrefab = _roomList [_roomNum].GetDeathRoom ();
		if (roomPrefab == null) {
			Debug.LogError ("COULD NOT FIND DEATH ROOM WITH NAME: " + _roomList [_roomNum].prefabName);
		}

		// In auto-start mode, a configured room prefab replaces the playlist room, but the
		// playlist entry is still attached as its level.
		if (AppMain.instance.autoStart && AppMain.instance.autoStartRoom != null) {
			roomPrefab = AppMain.instance.autoStartRoom;
		}

        // The old room is torn down before the new one is created, so only one room instance
        // exists at a time.
        if (_currentRoom != null)
			_currentRoom.destruct ();

		_currentRoom = createObj<GE_DeathRoom>(roomPrefab.transform);
		// The clone takes the prefab's name, because story scripting matches on it, analytics
		// splits it and it is saved as lastLevel.
		_currentRoom.name = roomPrefab.name;

        Dictionary<int, string> customData = new Dictionary<int, string>();

        customData.Add(1, instance.currentGameType.ToString());

        // The label joins the last two underscore parts, so "Room_A_3" becomes "A 3". The name
        // must contain at least one underscore for the Length-2 index to exist.
        string[] dataSplit = _currentRoom.name.Split('_');

        MGAnalytics.trackEvent("Game", "Start Level", dataSplit[dataSplit.Length - 2] + " " + dataSplit[dataSplit.Length - 1], customData);

		if (AppMain.instance.autoStart) {
			_currentRoom.gameObject.SetActive (true);
		}

		// The level must be attached before setupRoom and the story lookup, both of which read
		// room data.
		_currentRoom.level = _roomList[_roomNum];

		// A fresh room clears every per-room counter and voice flag and plays the new-level sound.
		// A reset only bumps roomResetCount.
		if (!isResetting)
		{
			redDeathsInLevel = 0;
            blueDeathsInLevel = 0;
			yellowDeathsInLevel = 0;
            greenDeathsInLevel = 0;

			_roomTime = 0f;
			numFailsPerRoom = 0;

            playedTriggerVO = false;
            triggeredLevelEvent = false;
            endedLevelEvent = false;

            firstTooManyDeathsVOPlayed = false;

            playedMidLevelVO = false;
            playedEarlyDeathVO = false;

            roomResetCount = 0;

            MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.newLevel);
        }
        else
        {
            roomResetCount++;
        }

		_currentRoom.setupRoom(isResetting);


		/////---STORY SCRIPTING---/////

		string eventId = string.Empty;
		// Only the first row whose levelPrefabName matches the room is looked at; the loop breaks
		// after it whatever happens. A row is skipped when the event already ended, or when it
		// plays once and has already triggered.
		DStoryScripting[] eventsArray = UnitySheetsData.StoryScripting.ToArray();
		for (int a = 0; a < eventsArray.Length; a++) {
			DStoryScripting ev = eventsArray [a];

			if (ev.levelPrefabName == _currentRoom.name) {

                if (endedLevelEvent)
                    break;

                if (ev.playOnce && triggeredLevelEvent)
                    break;

				if (ev.eventID != string.Empty) {

                    Debug.Log("STORY EVENT: RESTTING? " + isResetting + " INSTANT APPLY ON RESET? " + ev.instantApplyOnReset + " TRIGGERED LEVEL EVENT? " + triggeredLevelEvent);

					// A retry after the event has triggered applies it at once if the row asks for
					// that. Otherwise the delay is reduced by the time already spent in the room:
					// a delay of 20 on a retry at roomTime 12 fires after 8. finalDoor always gets
					// its full delay.
					if (isResetting && ev.instantApplyOnReset && triggeredLevelEvent) {
                        _currentRoom.prepStoryEvent(ev.eventID, 0f);
					} else {
                        if(ev.eventID == "finalDoor")
                            _currentRoom.prepStoryEvent(ev.eventID, ev.eventDelay);
                        else
                            _currentRoom.prepStoryEvent(ev.eventID, ev.eventDelay - roomTime);
					}
					eventId = ev.eventID;
				}
				break;
			}
		}

        // The intro wait is random between 2.5 and 6 seconds. Playlist indices 0 and 3, and rooms
        // with a story event, use 1.5 instead, or 5.5 when the event is megaSpawn.
        if (!isResetting)
        {
            playedIntroVO = false;
            introWaitTime = Random.Range(2.5f, 6f);

            if (currentRoom.level.GetPlaylistIndex()==0 || currentRoom.level.GetPlaylistIndex()==3 || !string.IsNullOrEmpty(eventId))
            {
                if(eventId == "megaSpawn")
                    introWaitTime =5.5f;
                else
                    introWaitTime = 1.5f;
            }

            // A random intro plays only when the level has a voice type other than NONE and
            // neither a voiceover nor a cutscene id.
            if (currentRoom.level.voType == DLevel.eVoType.NONE)
                playRandomIntro = false;
            else if (string.IsNullOrEmpty(currentRoom.level.voiceoverSoundId) && string.IsNullOrEmpty(currentRoom.level.cutsceneId))
                playRandomIntro = true;
            else
                playRandomIntro = false;
        }

        //set last level id

        UserDataManager.PrimaryUser.SetString("lastLevel", _currentRoom.name);

        roomCam.parentRoom = _currentRoom;
        roomCam.setOffsets(new Vector3(_currentRoom.camX, _currentRoom.camY, _currentRoom.camZ), 
            new Vector3(_currentRoom.camLookX, _currentRoom.camLookY, _currentRoom.camLookZ));
        roomCam.setLookBias(_currentRoom.lookBias, _currentRoom.lookPositionBias);


        //rain bombs
        clearBombs();
        _bombTargetIndex = Random.Range(0, currentRoom != null ? currentRoom.players.Count : 4);
        resetRainBombTimer();
	}

    /// <summary>
    /// Time since the last bomb and the random gap before the next; both are set by
    /// resetRainBombTimer.
    /// </summary>
    private float _timeSinceLastBomb;
    private float _timeToNextBomb;
    private int _bombTargetIndex;

    public float idleVOTimer = 0f;
    private bool playedInitialIdleVO = false;
    public bool playedMidLevelVO;

    /// <summary>
    /// Time.time of the last mid-level voice attempt, used to space attempts 30 seconds apart.
    /// </summary>
    private float lastTryTime = 0f;
    public bool playedEarlyDeathVO = false;

    /// <summary>
    /// Bombs spawned by rainBomb, destroyed and emptied by clearBombs on every SetState and room
    /// creation.
    /// </summary>
    private List<GE_Bomb> bombList = new List<GE_Bomb>();

	/// <summary>
	/// clearBombs runs on every call, even when the state does not change. Setup, analytics and the
	/// event run only on an actual change.
	/// </summary>
	public void SetState(ENGINESTATE inState)
	{
        clearBombs();

		if (inState != _currentState)
		{
			_stateLoop = null;
			switch (inState)
			{
			case ENGINESTATE.gameplay:
				_stateLoop = gameplayLoop;
				break;
			// Sets the 1.5 second delay before failLoop resets the room, and counts this fail for
			// the room before reporting it.
			case ENGINESTATE.failState:
				_stateLoop = failLoop;
                _subStateTimer = 1.5f;

				numFailsPerRoom++;

				MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.death);

				Dictionary<int, string> customData = new Dictionary<int, string>();
				Dictionary<int, float> customMetrics = new Dictionary<int, float>();

				customMetrics.Add(1, numFailsPerRoom);
				customMetrics.Add(2, _roomTime);

				customData.Add(1, instance.currentGameType.ToString());

				string[] dataSplit = _currentRoom.name.Split('_');

				MGAnalytics.trackEvent("Game", "Fail Level", dataSplit[dataSplit.Length - 2] + " " + dataSplit[dataSplit.Length - 1], numFailsPerRoom, customData, customMetrics);
			
				roomCam.shakeCamera(1f);
				break;
			// A win with zero deaths in every colour adds to the room's perfect count; any death
			// resets the streaks. The room time is truncated to whole seconds when stored.
			case ENGINESTATE.winState:
                if(currentRoom.level.voType != DLevel.eVoType.FINALLEVEL)
                    MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.win);

                if (redDeathsInLevel + blueDeathsInLevel + yellowDeathsInLevel + greenDeathsInLevel == 0)
                    GE_Settings.IncrementPerfectLevels(_currentRoom.name);
                else
                    GE_Settings.ResetPerfectLevelStreaks();
 

                GE_Settings.setLevelTime(_currentRoom.level,(int)roomTime,currentGameType);
                GE_Settings.setHasCompletedWithChallenge(_currentRoom.level, currentGameType, GE_Settings.challengeMode);

				_stateLoop = winLoop;

                _subStateTimer = 1.5f;

                // All four colours are stored even in two-player games, where yellow and green are
                // normally zero.
                GE_Settings.setNumDeaths(_currentRoom.name, INTERACTION_COLOR.red, currentGameType, redDeathsInLevel);
                GE_Settings.setNumDeaths(_currentRoom.name, INTERACTION_COLOR.blue, currentGameType, blueDeathsInLevel);
                GE_Settings.setNumDeaths(_currentRoom.name, INTERACTION_COLOR.yellow, currentGameType, yellowDeathsInLevel);
                GE_Settings.setNumDeaths(_currentRoom.name, INTERACTION_COLOR.green, currentGameType, greenDeathsInLevel);

				customData = new Dictionary<int, string>();
				customMetrics = new Dictionary<int, float>();

				customMetrics.Add(1, numFailsPerRoom);
				customMetrics.Add(2, _roomTime);

				customData.Add(1, instance.currentGameType.ToString());

				dataSplit = _currentRoom.name.Split('_');

				MGAnalytics.trackEvent("Game", "Win Level", dataSplit[dataSplit.Length - 2] + " " + dataSplit[dataSplit.Length - 1], (int)_roomTime, customData, customMetrics);
                break;
			case ENGINESTATE.wait:
				_stateLoop = idleLoop;
				break;
			}

            EngineStateChanged(inState);
			_currentState = inState;
		}
	}

	/// <summary>
	/// Relies on winLoop having already advanced _roomNum. It uses the same cutscene and email
	/// gating as startGame, but without the auto-start check.
	/// </summary>
	public void loadNextRoom()
	{
        if (CurrentLevelList == "twoP")
        {
            Debug.Log("Room num: " + _roomNum);
            var nextLevel = _roomList[_roomNum];
            var cutScene = UnitySheetsData.Cutscene[nextLevel.cutsceneId];
            if (cutScene != null)
            {
                UI_MenuSystem.instance.openUIScreen<UI_Screen_CommandPrompt_Connected>(cutScene.id);
                return;
            }

            var email = UnitySheetsData.Email[nextLevel.cutsceneId];
            if (email != null)
            {
                //gate check special build
                if (string.IsNullOrEmpty(email.specialBuildFlag))
                {
                    UI_MenuSystem.instance.openUIScreen<UI_Screen_Email>(email.id);
                    return;
                }

                //gate check special build
                if (!string.IsNullOrEmpty(AppMain.instance.specialBuildFlag) && AppMain.instance.specialBuildFlag == email.specialBuildFlag)
                {
                    UI_MenuSystem.instance.openUIScreen<UI_Screen_Email>(email.id);
                    return;
                }
            }
        }

		createRoom(false);
		SetState(ENGINESTATE.gameplay);
	}

	/// <summary>
	/// Makes every player invincible and moves each one 1 unit above the goal circle of its own
	/// colour. If several circles share a colour, the last one found wins.
	/// </summary>
	public void levelWin()
	{
		foreach(GE_PlayerBase pla in currentRoom.players)
		{
			pla.setInvincible();

			GE_GoalCircle[] circles = currentRoom.gameObject.GetComponentsInChildren<GE_GoalCircle>();
			foreach(GE_GoalCircle cir in circles)
			{
				if(cir.interactionColor == pla.interactionColor)
				{
					pla.x = cir.x;
					pla.z = cir.z;
					pla.y = cir.y + 1;
				}
			}
		}
	}

	//{ DEV FUNCTIONS

	public void levelSkip(int d)
	{
		_roomNum += d;
		if (_roomNum > _roomList.Count - 1)
		{
			_roomNum = 0;
		}
		if (_roomNum < 0)
		{
			_roomNum = _roomList.Count - 1;
		}
		createRoom(false);

		// Going through winState runs its records for the freshly built room, with zero deaths and
		// zero time, before gameplay resumes.
		SetState(ENGINESTATE.winState);
		SetState(ENGINESTATE.gameplay);

		UI_MenuSystem.instance.openUIScreen<UI_Screen_Gameplay>(string.Empty);
	}

    private void clearBombs()
    {
        for (int i = 0; i < bombList.Count; i++)
        {
            GE_Bomb bomb = bombList[i];
            // The null check skips bombs whose objects were already destroyed, which Unity reports
            // as null.
            if (bomb != null)
            {
                Destroy(bomb.gameObject);
            }
            
            
        }

        bombList.Clear();
    }

    /// <summary>
    /// Seconds of idling before an inactivity line; repeatTime shortens the 180 second mid-level
    /// threshold to 178.
    /// </summary>
    private float minIdleTime = 45f;
    private float repeatTime = 2f;

	/// <summary>
	/// The sub-state timer drops before the state loop runs, so a timer set to 1.5 is checked after
	/// this frame's delta is taken off.
	/// </summary>
	public override void Update()
	{
		_subStateTimer -= MGTime.deltaTime;

		if (_stateLoop != null)
		{
			_stateLoop();
		}

		base.Update();
	}

	//STATES
	private void gameplayLoop()
	{
		// Both timers advance only in gameplay, so fail, win and wait time is not counted.
		_sessionTime += MGTime.deltaTime;
		_roomTime += MGTime.deltaTime;

        TryPlayIntroVO();
        TryPlayIdleVO();
        TryPlayMidLevelVO();
        // Bombs drop only while the RainingBombs challenge is on and a room exists.
        if (GE_Settings.getChallengeEnabled(ChallengeMode.RainingBombs) && _currentRoom != null)
        {
            _timeSinceLastBomb += MGTime.deltaTime;

            if (_timeSinceLastBomb > _timeToNextBomb)
            {
                rainBomb();

            }
        }
	}

    private void resetRainBombTimer()
    {
        _timeSinceLastBomb = 0f;
        // Each gap is drawn fresh between 1.5 and 6.5 seconds.
        _timeToNextBomb = Random.Range(1.5f, 6.5f);
    }

    /// <summary>
    /// Targets players in turn, wrapping to 0. It tries up to 11 random points within 3 units on x
    /// and z, 30 units above the target, casting 200 units down against all layers and ignoring
    /// triggers. If none hits, the bomb still spawns at the last point tried.
    /// </summary>
    private void rainBomb()
    {
        _bombTargetIndex++;
        if (_bombTargetIndex >= _currentRoom.players.Count)
            _bombTargetIndex = 0;
        GE_PlayerBase target = _currentRoom.players[_bombTargetIndex];

        bool hitGround = false;

        int failCount = 0;

        Vector3 spawnPos = Vector3.zero;
        do
        {
            float randX = Random.Range(-3.0f, 3.0f);
            float randZ = Random.Range(-3.0f, 3.0f);

            spawnPos = target.transform.position + new Vector3(randX, 30f, randZ);

            hitGround = Physics.Raycast(spawnPos, Vector3.down, 200f, -1, QueryTriggerInteraction.Ignore);
            failCount++;

            if (failCount > 10)
                break;
        } 
        while (!hitGround);

        // The bomb is parented under the current room.
        Transform bomb = GameObject.Instantiate(DSAssets.LevelObjectPrefabs.bomb, _currentRoom.transform);
        bomb.position = spawnPos;

        bomb.rotation = Quaternion.identity;

        
        bombList.Add(bomb.GetComponent<GE_Bomb>());


        resetRainBombTimer();
    }

	/// <summary>
	/// After the 1.5 second delay, four dead players in a four-player game unlock an achievement.
	/// resetRoom then switches back to gameplay, so this runs once.
	/// </summary>
	private void failLoop()
	{
		if (_subStateTimer < 0)
		{
            int deadPlayers = 0;
            foreach (var p in _currentRoom.players)
                if (p.isDead)
                    deadPlayers++;
            
            if (deadPlayers == 4 && currentGameType == GAMETYPE.fourP)
                CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.alldead);

			resetRoom();
		}
	}


	private void winLoop()
	{
		if (_subStateTimer < 0)
		{
			// Runs on every frame until the state changes, so in the else branch the index goes up
			// and is clamped back each frame.
			_roomNum++;
			// Auto-start always takes the else branch. Otherwise, while rooms remain, the lab
			// report opens and the wait state stops this loop until the next room loads.
			if (AppMain.instance.autoStart == false && _roomList.Count > _roomNum && _roomNum >= 0)
			{
                UI_MenuSystem.instance.openUIScreen<UI_Screen_LabReport>(string.Empty);
                UserDataManager.SaveUserData(GE_Settings.GetPlayingUsers(currentGameType).ToArray());
                SetState(ENGINESTATE.wait);
			}
			else
			{
                // Example: with 10 rooms, winning room 9 makes the index 10, which is clamped back
                // to 9.
                _roomNum = _roomList.Count-1;

                if (_currentLevelList == "twoP")
                {
                    // The twoP ending stays in winState, so this is checked every frame. It fires
                    // once, when the timer falls below finalFadeoutDelay and no fade is running
                    // yet.
                    if (_subStateTimer < finalFadeoutDelay && !UI_Screen_Gameplay.instance.isFadingOut)
                    {
                        UI_Screen_Gameplay.instance.StartFadeOut();
                        UserDataManager.SaveUserData(GE_Settings.GetPlayingUsers(currentGameType).ToArray());
                    }
                }
                else
                {

                    if (UI_Screen_GameOver.instance != null)
                        UI_Screen_GameOver.instance.gameoverType = GAMEOVER_TYPE.win;

                    AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_GameOver));
                    UserDataManager.SaveUserData(GE_Settings.GetPlayingUsers(currentGameType).ToArray());
                }
			}
		}
	}

	/// <summary>
	/// The wait state does no per-frame work, so the room and session timers stay frozen.
	/// </summary>
	private void idleLoop()
	{

	}

    #region "Controller input handling"

    public void PauseCharacters()
    {
        if (currentRoom != null )
        {
            foreach (GE_PlayerBase playerBase in instance.currentRoom.players)
            {
                playerBase.disengageControl();
            }
        }
    }

    /// <summary>
    /// Besides restoring control, it reapplies each player's face and hat.
    /// </summary>
    public void ResumeCharacters()
    {
        if (instance.currentRoom != null)
        {
            //assign controllers to characters
            foreach (GE_PlayerBase playerBase in instance.currentRoom.players)
            {
                playerBase.engageControl();
                playerBase.dispenseFace();
                playerBase.AssignHat();
            }
        }
    }

    /// <summary>
    /// Acts only during the game state. With no primary user and no room, it returns to the landing
    /// menu. With no active users, it pauses. Otherwise it rebinds every player to the current
    /// controller count.
    /// </summary>
    public void OnUsersChanged()
    {
        Debug.Log("GE_ENGINE ON USERS CHANGED");
        if (AppMain.instance.currentState == MAINSTATE.game)
        {
            if (UserDataManager.PrimaryUser == null && currentRoom == null)
            {
                //received users changed but user is null (after logout on start up)
                MGTime.Unpause();
                AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_Landing));
            }
            else if (UserDataManager.GetActiveUserIds().Count == 0)
            {
                //ALL USERS LOGGED OUT. PROMPT	
                Debug.Log("ALL USERS SIGNED OUT");
                instance.PauseCharacters();
                MGTime.Pause();
                // Tells the interrupt screen that this pause comes from sign-out, not a
                // disconnect.
                UI_Screen_GameInterrupt.controllerDisconnected = false;
                UI_MenuSystem.instance.openUIScreen<UI_Screen_GameInterrupt>(string.Empty);
            }
            else if (instance.currentRoom != null)
            {
                //assign new controllers to characters
                foreach (GE_PlayerBase playerBase in instance.currentRoom.players)
                {
                    playerBase.setupController(UserDataManager.ControllerCount);
                }   
            }
        }
    }

    public void OnControllerDisconnected()
    {
        if (AppMain.instance.currentState == MAINSTATE.game)
        {
            //pause characters
            instance.PauseCharacters();
            MGTime.Pause();
            UI_Screen_GameInterrupt.controllerDisconnected = true;

            UI_MenuSystem.instance.openUIScreen<UI_Screen_GameInterrupt>(string.Empty);
        }
    }

    /// <summary>
    /// Makes the given player the only one in the room flagged as the active bot. If it is already
    /// flagged, nothing changes.
    /// </summary>
    public void SetActiveBotForPlayer(GE_PlayerBase activeBot)
    {
        if (activeBot.isActiveBot)
            return;

        activeBot.isActiveBot = true;
        foreach(GE_PlayerBase pb in currentRoom.players)
        {
            if(pb != activeBot)
            {
                pb.isActiveBot = false;
            }
        }
    }
    #endregion

    /// <summary>
    /// Only for twoP, reading players 0 and 1. The shared timer grows while either player idles and
    /// resets when neither does.
    /// </summary>
    public void TryPlayIdleVO()
    {
        if (_currentLevelList != "twoP")
            return;

        if (currentRoom.players[0].idleTimer > 0f || currentRoom.players[1].idleTimer > 0f)
        {
            idleVOTimer += MGTime.deltaTime;
        }
        else
        {
            idleVOTimer = 0f;
        }

        if (MGSoundManager.instance.voicePlaying)
            return;

        // Once the shared timer passes 45 seconds, the line is picked by which player's own idle
        // time is over 45. If neither is, nothing plays and the timer keeps growing.
        if (idleVOTimer > minIdleTime){
            if(currentRoom.players[0].idleTimer > minIdleTime && currentRoom.players[1].idleTimer > minIdleTime)
            {
                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_inactivity_redandblue);
                idleVOTimer = 0f;
                playedInitialIdleVO = true;
            }
            else if(currentRoom.players[0].idleTimer > minIdleTime)
            {
                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_inactivity_red);
                idleVOTimer = 0f;
                playedInitialIdleVO = true;
            }
            else if (currentRoom.players[1].idleTimer > minIdleTime)
            {
                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_inactivity_blue);
                idleVOTimer = 0f;
                playedInitialIdleVO = true;
            }
        }
    }

    /// <summary>
    /// At most once per fresh room and skipped above playlist index 64. After 178 seconds of room
    /// time it tries every 30 seconds with a coin flip until the line plays.
    /// </summary>
    public void TryPlayMidLevelVO()
    {
        if (_currentLevelList != "twoP")
            return;

        int playlistIndex = currentRoom.level.GetPlaylistIndex();
        if (playlistIndex > 64)
            return;

        if (playedMidLevelVO)
            return;

        if (MGSoundManager.instance.voicePlaying)
            return;

        if (roomTime > 180f-repeatTime)
        {
            if (Time.time - lastTryTime < 30f)
                return;

            lastTryTime = Time.time;

            if (Random.value > 0.5f)
            {
                Debug.Log("PLAYING MID LEVEL VO");
                playedMidLevelVO = true;
                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_midLevel);
            }
        }
    }

    /// <summary>
    /// Only the first death in the first 30 seconds of a fresh room counts as early. It has a 20%
    /// chance of the early line and never falls through to the generic line. Every other death has
    /// a 25% chance of the interrupt line.
    /// </summary>
    public void TryPlayDeathVO()
    {
        if (_currentLevelList != "twoP")
            return;

        int playlistIndex = currentRoom.level.GetPlaylistIndex();
        if (playlistIndex > 64)
            return;

        if (MGSoundManager.instance.voicePlaying)
            return;

        if (!playedEarlyDeathVO && roomTime < 30f)
        {
            playedEarlyDeathVO = true;
            if (Random.value > 0.8f)
            {
                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_diedAtStartOfLevel);
            }
            return;
        }

        if (Random.value > 0.75f)
        {
            MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_interrupt_death);
            return;
        }
    }

    /// <summary>
    /// Overwritten by createRoom for each fresh room.
    /// </summary>
    public float introWaitTime = 1.5f;
    /// <summary>
    /// Plays once per fresh room, after introWaitTime seconds of room time. START levels use the
    /// plain voice call, FINALLEVEL and DECAL_SELECT pass the extra arguments, and the random intro
    /// can follow.
    /// </summary>
    public void TryPlayIntroVO()
    {
        if (currentRoom.level.playlist == "twoP" && roomTime > introWaitTime && !playedIntroVO)
        {
            if (currentRoom.level != null && (currentRoom.level.voType == DLevel.eVoType.START || currentRoom.level.voType == DLevel.eVoType.FINALLEVEL || currentRoom.level.voType == DLevel.eVoType.DECAL_SELECT))
            {

                if (currentRoom.level.voType == DLevel.eVoType.START)
                    MGSoundManager.instance.PlayVoice(currentRoom.level.voiceoverSoundId);
                else
                    MGSoundManager.instance.PlayVoice(currentRoom.level.voiceoverSoundId, 0, true);
            }

            if (playRandomIntro)
            {
                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_random_start);
            }

            playedIntroVO = true;
        }
    }
}
