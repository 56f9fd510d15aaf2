/*
 * Builds and runs one playable room: setupRoom scans the room's child objects once to collect
 * triggerable objects, floor tiles and overall bounds, then spawns one player per spawn point and
 * adds decorative scenery around those bounds. Update then moves the room from an animated intro
 * into normal play. During normal play it counts down colour trigger buffers, starts and advances
 * a scheduled story event, and checks each frame whether every player stands on a goal circle.
 * triggerByColor and triggerByTag forward triggers to the collected objects. The scanned lists,
 * the player list and the trigger dictionaries are shared by all of these, so setupRoom must run
 * before Update, and spawnPlayers must run before level objects link to players.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_DeathRoom : MGObjectContainer
{
    /// <summary>
    /// Counts how many of the four spawn lists are non-empty; setupRoom adds to it and never resets
    /// it.
    /// </summary>
    private int _numSpawnColors = 0;
    /// <summary>
    /// How many players must stand on goal circles to solve the room; createPlayer adds one per
    /// player created.
    /// </summary>
    private int _numCirclesNeeded = 0;
    private ROOM_STATE _roomState = ROOM_STATE.intro;
    /// <summary>
    /// Seconds spent in the intro state; Update compares it against introDuration plus
    /// roomIntroTimeAdditional.
    /// </summary>
    private float _roomStateTimer = 0f;
    /// <summary>
    /// Extra seconds added to introDuration, both for the intro animation timing and for when the
    /// intro ends.
    /// </summary>
    public float roomIntroTimeAdditional = 0f;
    public float introDuration = 3f;
    public bool limitCameraLookY = false;
    private bool _roomSolved = false;
    /// <summary>
    /// False while freshly spawned players are inactive; the first normal-state frame of Update
    /// activates them and sets this to true.
    /// </summary>
    private bool _finalPlayerSpawn = false;
    private bool _didPlayAirVentPrompt = false;
    private bool _didPlayFinalGoodbye = false;
    /// <summary>
    /// Counts setupRoom calls on this instance so unused assets are unloaded only every 26th call.
    /// </summary>
    private int _unloadounter = 0;
    public List<GE_FloorSquare> floorTiles { get { return _floorTiles; } }

    [Header("Build Info")]
    public int difficuly = 0;

    /// <summary>
    /// Consecutive frames in which enough players stood on circles; the room counts as solved only
    /// after more than 10.
    /// </summary>
    private int _winBuffer = 0;

    //all the level objects
    private GE_BaseLevelObject[] _levelObjArray;

    /// <summary>
    /// Maps a trigger tag to a counter that triggerByTag sets to 5; tagIsTriggered reports true
    /// while it is above zero.
    /// </summary>
    private Dictionary<string, int> _taggedTriggers = new Dictionary<string, int>();

    public int numRearWallPieces = 3;
    public int numSideWallPieces = 3;
    public int numWallStacks = 1;

    public int sequenceBuildSeed = 0;

    /// <summary>
    /// Placeholder bounds; setupRoom overwrites them with the extremes of the level objects' x and
    /// y.
    /// </summary>
    private float _leftBounds = -10f;
    private float _rightBounds = 10f;
    private float _bottomBounds = -5f;

    public float LeftBounds { get { return _leftBounds; } }
    public float RightBounds { get { return _rightBounds; } }
    public float BottomBounds { get { return _bottomBounds; } }

    public float playerSpawnHeightMultiplier = 1f;
    public float playerSpawnHeightRandomMultiplier = 1f;
    public Vector3 lookPositionBias = Vector3.zero;

    /// <summary>
    /// Per-colour countdown in seconds: triggerByColor sets it to 0.1 and the normal state of
    /// Update subtracts frame time, so IsColorTriggered is true for roughly 0.1 seconds after a
    /// trigger.
    /// </summary>
    private Dictionary<INTERACTION_COLOR, float> _roomTriggerBuffers = new Dictionary<INTERACTION_COLOR, float>();

    [Header("Camera Settings")]
    public Camera idealCamera; //so we can blend between room to room
    /// <summary>
    /// Point the ideal camera is aimed at in the editor, offset by camLookX/Y/Z in OnDrawGizmos.
    /// </summary>
    public Transform idealCameraProxyTarget; //so we can blend between room to room
    public float camX = 0f;
    public float camY = 0f;
    public float camZ = 0f;
    public float camLookX = 0f;
    public float camLookY = 0f;
    public float camLookZ = 0f;
    public float lookBias = 0f;
    public bool allowCustomLightIntensity = false;

    public bool customAction = false;
    public bool includeInBuild = true;
    [Header("Misc")]
    public float outerSceneryZ = 0f;
    public string roomTag = "";

    private MGBaseObject outerSceneryContainer;
    public DLevel level;
    private bool playRandomOutro = false;

    [HideInInspector] public int circlesInContact = 0;
    [HideInInspector] public List<GE_PlayerBase> players = new List<GE_PlayerBase>();
    [HideInInspector] public List<Vector3> redSpawn = new List<Vector3>();
    [HideInInspector] public List<Vector3> blueSpawn = new List<Vector3>();
    [HideInInspector] public List<Vector3> yellowSpawn = new List<Vector3>();
    [HideInInspector] public List<Vector3> greenSpawn = new List<Vector3>();
    private List<GE_FloorSquare> _floorTiles = new List<GE_FloorSquare>();
    private List<GE_BaseLevelObject> _triggerables = new List<GE_BaseLevelObject>();
    /// <summary>
    /// Maps a position key such as "2.0,1.0,-3.0" (one decimal per axis) to the floor tile at that
    /// position; getWorldBlockAt uses the same key format.
    /// </summary>
    private Dictionary<string, GE_FloorSquare> _solidBlockNeighorLookup = new Dictionary<string, GE_FloorSquare>();

    private static Vector3[] _snapshotPlayerPositionsAuto;
    private static float _snapShotTimer;
    private bool hasDanced = false;

    [HideInInspector] public bool isUIRoom = false;

    public ROOM_STATE roomState { get { return _roomState; } }

    /************** Story Specific ***************/
    private string _pendingEventID = "";

    public string currentlyActiveStoryEvent = "";
    public bool playedStoryEvent = false;

    private float _eventDelay = 0f;
    private float _eventTimer = 0f;
    private float _eventDuration = 0f;
    private float _eventExpirationTimer = 0f;

    private float _baseStoryTimer = 0f;
    private int _baseStorySubStage = 0;

    private int _megaSpawnNum = 0;
    private float megaSpawnWaitTime = 0f;
    private bool playedMegaspawnVO = false;


    /*********************************************/

    private Dictionary<string, MGBaseObject> _storyObjects = new Dictionary<string, MGBaseObject>();


    /************** Colour Blindness ***************/
    private Light topLight;
    /// <summary>
    /// Light intensity captured once in setupRoom; Update scales from this base so the multipliers
    /// do not compound from frame to frame.
    /// </summary>
    private float topLightIntensity;
    /// <summary>
    /// True when the room's light already carried a GE_PulsingLight; Update then leaves the light
    /// alone.
    /// </summary>
    private bool alwaysPulse = false;

    /// <summary>
    /// Either the light's own pulsing component or one added in a disabled state, which Update
    /// switches on for the bombs challenge.
    /// </summary>
    private GE_PulsingLight pulsingLight;
    /***********************************************/

    private static Vector3[] _snapshotPlayerPositions = null;

    #region Room Info

    /// <summary>
    /// Returns false for a colour with no buffer entry, which is every colour until setupRoom has
    /// added the four entries.
    /// </summary>
    public bool IsColorTriggered(INTERACTION_COLOR inColor)
    {
        if (_roomTriggerBuffers.ContainsKey(inColor))
        {
            return _roomTriggerBuffers[inColor] > 0f;
        }
        else return false;
    }

    /// <summary>
    /// Takes the part of the object name after its last underscore, or the whole name if there is
    /// none, and converts it with MGTools.ToSpaceSeparatedStringFromCamelCase.
    /// </summary>
    public string humanReadableRoomName
    {
        get
        {
            string n = name;
            string[] nameArr = n.Split('_');
            if (nameArr.Length > 1) n = nameArr[nameArr.Length - 1];
			return MGTools.ToSpaceSeparatedStringFromCamelCase(n);
        }
    }

    /// <summary>
    /// Same split as humanReadableRoomName without the conversion: a name "A_B_LastPart" gives
    /// "LastPart".
    /// </summary>
    public string roomID
    {
        get
        {
            string n = name;
            string[] nameArr = n.Split('_');
            if (nameArr.Length > 1) n = nameArr[nameArr.Length - 1];
            return n;
        }
    }
    /// <summary>
    /// Null entries in players are skipped rather than counted.
    /// </summary>
    public bool APlayerHasDied
    {
        get
        {
            foreach(GE_PlayerBase gepb in players)
            {
                if (gepb != null && gepb.isDead)
                {
                    return true;
                }
            }

            return false;
        }

    }

    /// <summary>
    /// Builds a deterministic seed from the build seed and the truncated position, e.g. seed 0 and
    /// position (2.7, 0.5, 0.3) give 2 + 50 + 300 = 352. It then swaps Unity's global seed in and
    /// back out so the caller's random sequence continues after the call.
    /// </summary>
    public float getSeededValueForWorldPosition(Vector3 worldPosition)
    {
        int seed = sequenceBuildSeed + (int)(worldPosition.x) + (int)(worldPosition.y * 100f) + (int)(worldPosition.z * 1000f);
        int cachedSeed = Random.seed;
        Random.seed = seed;
        float val = Random.value;
        Random.seed = cachedSeed;
        return val;
    }

    /// <summary>
    /// Rounds each coordinate to one decimal, so positions that agree to the nearest tenth find the
    /// same tile; returns null where no tile was registered.
    /// </summary>
    public GE_FloorSquare getWorldBlockAt(float inX, float inY, float inZ)
    {
        string key = inX.ToString("0.0") + "," + inY.ToString("0.0") + "," + inZ.ToString("0.0");
        return _solidBlockNeighorLookup.ContainsKey(key) ? _solidBlockNeighorLookup[key] : null;
    }

    #endregion

    #region Constructor and Reset

    /// <summary>
    /// Does one-time room preparation in a fixed order: scanning children, then computing bounds,
    /// then spawning players, then linking level objects, then adding scenery. isResetting skips
    /// the intro animation and starts in the normal state. playRespawnSound only matters when
    /// resetting.
    /// </summary>
    public virtual void setupRoom(bool isResetting, bool playRespawnSound = true)
    {
        // Removes unused meshes under this room before the component scans below.
        MGMeshUtil.cleanupUnusedMeshes(gameObject);

        // On the 26th call the counter exceeds 25, Resources.UnloadUnusedAssets runs and the count
        // starts again.
        _unloadounter++;
        if (_unloadounter > 25)
        {
            Resources.UnloadUnusedAssets();
            _unloadounter = 0;
        }

        // clear out any persistent overlays
        if (UI_Screen_Gameplay.instance != null)
        {
            UI_Screen_Gameplay.instance.clearOverlays();
        }

        // Dictionary.Add throws if the key already exists, so these four lines need an empty
        // buffer dictionary.
        _roomTriggerBuffers.Add(INTERACTION_COLOR.red, 0f);
        _roomTriggerBuffers.Add(INTERACTION_COLOR.blue, 0f);
        _roomTriggerBuffers.Add(INTERACTION_COLOR.yellow, 0f);
        _roomTriggerBuffers.Add(INTERACTION_COLOR.green, 0f);

        // A reset skips the intro, and Update goes straight to normal play.
        if (isResetting) _roomState = ROOM_STATE.normal;
        else _roomState = ROOM_STATE.intro;

        // Logs a warning for any goal circle that is not flagged prePlaced or that still carries a
        // Renderer.
        GE_GoalCircle[] ggcArray = gameObject.GetComponentsInChildren<GE_GoalCircle>();
        for (int i = 0; i < ggcArray.Length; i++)
        {
            if (!ggcArray[i].prePlaced || ggcArray[i].GetComponent<Renderer>() != null)
            {
                Debug.LogWarning("### level " + name + " has pre-placed goal circle that is not correctly set up");
            }
        }

        // Takes the first Light found under the room as the top light that Update tints and
        // scales.
        topLight = gameObject.GetComponentInChildren<Light>();
        if (topLight != null)
        {
            topLight.renderMode = LightRenderMode.ForcePixel;
            if (!allowCustomLightIntensity)
            {
                topLight.intensity = 2f;
            }
            topLight.shadowStrength = 0.8f;

            // Adds the "junk_noclip" layer to the layers this light affects.
            topLight.cullingMask = topLight.cullingMask | 1 << LayerMask.NameToLayer("junk_noclip");
            topLightIntensity = topLight.intensity;

            // An existing pulsing component makes the room always pulse; otherwise a disabled one
            // is added for Update to toggle.
            pulsingLight = topLight.GetComponent<GE_PulsingLight>();

            if (pulsingLight != null)
            {
                alwaysPulse = true;
            }
            else
            {
                pulsingLight = topLight.gameObject.AddComponent<GE_PulsingLight>();
                pulsingLight.enabled = false;
                alwaysPulse = false;
            }
        }

        /// pull idea camera out of level build and into game code so we can set stuff up
        if (idealCamera != null)
        {
            // Keeps only the ideal camera's position in camX/Y/Z and then removes the camera
            // object.
            camX = idealCamera.transform.position.x;
            camY = idealCamera.transform.position.y;
            camZ = idealCamera.transform.position.z;

            // DestroyImmediate removes the camera before the stray-camera search; Unity's Destroy
            // is deferred to the end of the frame, so that search would still find it.
            GameObject.DestroyImmediate(idealCamera.gameObject);
            idealCamera = null;
        }

        /// search for stray cameras
        Camera[] camArray = gameObject.GetComponentsInChildren<Camera>();
        // Any camera still under the room is logged as an error and destroyed.
        for (int i = 0; i < camArray.Length; i++)
        {
            Debug.LogError("### stray camera found in level: " + name + " (" + camArray[i].name + ")");
            GameObject.Destroy(camArray[i].gameObject);
        }

        /// we want a collection of all level objects that can be triggered
        GE_DeathRay[] drArray = gameObject.GetComponentsInChildren<GE_DeathRay>();
        // Death rays, triggered movers, trap doors and spike tiles all go into _triggerables. An
        // object matched by more than one of these searches, or by the trigger-tag check further
        // down, is listed once per match.
        for (int i = 0; i < drArray.Length; i++)
        {
            _triggerables.Add(drArray[i]);
        }

        GE_TriggeredMover[] tmArray = gameObject.GetComponentsInChildren<GE_TriggeredMover>();
        for (int i = 0; i < tmArray.Length; i++)
        {
            _triggerables.Add(tmArray[i]);
        }

        GE_TrapDoor[] tdArray = gameObject.GetComponentsInChildren<GE_TrapDoor>();
        for (int i = 0; i < tdArray.Length; i++)
        {
            _triggerables.Add(tdArray[i]);
        }

        // Every floor tile is given this room as parent and added to _floorTiles; the tile list
        // also seeds the scenery randomisation below.
        GE_FloorSquare[] fsArray = gameObject.GetComponentsInChildren<GE_FloorSquare>();
        for (int i = 0; i < fsArray.Length; i++)
        {
            fsArray[i].parentRoom = this;
            _floorTiles.Add(fsArray[i]);

            // Only spike tiles respond to colour or tag triggers.
            if (fsArray[i].floorType == ENUM_FLOORTYPE.spikes)
            {
                _triggerables.Add(fsArray[i]);
            }

            // now we'll create a list of BASE blocks so we can use the node system for enemy pathing
            Vector3 worldPos = fsArray[i].transform.position;
            // Builds a key in the same format getWorldBlockAt uses.
            string fsKey = worldPos.x.ToString("0.0") + "," + worldPos.y.ToString("0.0") + "," + worldPos.z.ToString("0.0");
            // When two tiles share a key, the first one stays registered and the second is only
            // reported.
            if (!_solidBlockNeighorLookup.ContainsKey(fsKey))
            {
                _solidBlockNeighorLookup.Add(fsKey, fsArray[i]);
            }
            else
            {
                Debug.LogWarning("### two floor tiles are occupying the space at: " + worldPos.x + "/" + worldPos.y + "/" + worldPos.z + " fs.name: " + fsArray[i].name + " matches " + _solidBlockNeighorLookup[fsKey].name);
            }
        }

        /// disable grid snapping now we're done with it
        GridSnap[] snArray = GetComponentsInChildren<GridSnap>();
        // Switches off grid snapping so the snap components stop acting on objects after setup.
        for (int i = 0; i < snArray.Length; i++)
        {
            snArray[i].snap = false;
            snArray[i].enabled = false;
        }

        /// collect all level objects
        _levelObjArray = GetComponentsInChildren<GE_BaseLevelObject>();

        /// calculate room boundaries
        float bounds_nearZ = 10000f;
        // Starts each extreme at a large opposite value so the first object's coordinates replace
        // it. With no level objects these start values remain as the bounds.
        float bounds_farZ = -100000f;
        float bounds_left = 100000f;
        float bounds_right = -100000f;
        float bounds_top = -100000f;
        float bounds_bottom = 100000f;

        // nearZ ends as the smallest z and farZ as the largest z among the level objects.
        for (int i = 0; i < _levelObjArray.Length; i++)
        {
            if (_levelObjArray[i].x > bounds_right) bounds_right = _levelObjArray[i].x;
            if (_levelObjArray[i].x < bounds_left) bounds_left = _levelObjArray[i].x;
            if (_levelObjArray[i].y > bounds_top) bounds_top = _levelObjArray[i].y;
            if (_levelObjArray[i].y < bounds_bottom) bounds_bottom = _levelObjArray[i].y;
            if (_levelObjArray[i].z < bounds_nearZ) bounds_nearZ = _levelObjArray[i].z;
            if (_levelObjArray[i].z > bounds_farZ) bounds_farZ = _levelObjArray[i].z;
        }

        /// pull left and right bounds out so we can use them for camera calculations
        _leftBounds = bounds_left;
        // Only left, right and bottom are kept as fields; the other extremes are used only inside
        // this method.
        _rightBounds = bounds_right;
        _bottomBounds = bounds_bottom;

        /// create sizes and positions
        Vector3 worldRoomCenter = new Vector3(bounds_left + (bounds_right - bounds_left) * 0.5f, bounds_bottom + (bounds_top - bounds_bottom) * 0.5f, bounds_farZ + (bounds_nearZ - bounds_farZ) * 0.5f);
        // Center and size come from the extremes, e.g. objects at x -6 and 6 give center x 0 and
        // size x 12.
        Vector3 sizeRef = new Vector3(bounds_right - bounds_left, bounds_top - bounds_bottom, bounds_nearZ - bounds_farZ);

        // Any object with a non-empty triggerTag becomes triggerable by tag as well.
        for (int i = 0; i < _levelObjArray.Length; i++)
        {
            if (_levelObjArray[i].triggerTag.Length > 0)
            {
                _triggerables.Add(_levelObjArray[i]);
            }
            _levelObjArray[i].parentRoom = this;
            _levelObjArray[i].roomLink();
            // On a fresh entry each object gets the intro length, room center and size, and is
            // placed at its intro pose for time 0; Update then advances that pose.
            if (!isResetting)
            {
                _levelObjArray[i].setIntroTiming(introDuration + roomIntroTimeAdditional, worldRoomCenter, sizeRef);
                _levelObjArray[i].evalIntroPosition(0f);
            }
        }

        // goal circles can be triggered too
        GE_GoalCircle[] ggcircleArray = gameObject.GetComponentsInChildren<GE_GoalCircle>();
        // Goal circles are added to _triggerables as well.
        for (int i = 0; i < ggcircleArray.Length; i++)
        {
            _triggerables.Add(ggcircleArray[i]);
        }

        // Adds 1 per colour that has at least one spawn point, so four populated colours give 4.
        _numSpawnColors += redSpawn.Count > 0 ? 1 : 0;
        _numSpawnColors += blueSpawn.Count > 0 ? 1 : 0;
        _numSpawnColors += yellowSpawn.Count > 0 ? 1 : 0;
        _numSpawnColors += greenSpawn.Count > 0 ? 1 : 0;

        /// spawn players
        spawnPlayers(isResetting, playRespawnSound);

        // Runs after spawnPlayers so the level objects can link to the players that now exist.
        foreach (GE_BaseLevelObject gblo in _levelObjArray)
        {
            gblo.linkPlayer();
        }

        //add decorative scenery
        if (!isUIRoom && !GE_Settings.colorblindMode)
        {
            // UI rooms and colourblind mode get no outer scenery at all.
            outerSceneryContainer = createObj("OuterScenery");
            MGBaseObject floor = createObj(DSAssets.instance.sceneryPrefabs.worldFloor);
            floor.transform.position = worldRoomCenter;
            floor.y = bounds_bottom - 15f;
            floor.s = 4f;
            floor.transform.SetParent(outerSceneryContainer.transform);

            // Both lists hold six prefabs each, and pieces are picked from them at random.
            var rearWallPieceArray = new List<UnityEngine.Transform> { DSAssets.instance.sceneryPrefabs.outerWallA, DSAssets.instance.sceneryPrefabs.outerWallB, DSAssets.instance.sceneryPrefabs.outerWallC, DSAssets.instance.sceneryPrefabs.outerWallD, DSAssets.instance.sceneryPrefabs.outerWallE, DSAssets.instance.sceneryPrefabs.outerWallF };
            var cableRailArray = new List<UnityEngine.Transform> { DSAssets.instance.sceneryPrefabs.cableRail_0, DSAssets.instance.sceneryPrefabs.cableRail_1, DSAssets.instance.sceneryPrefabs.cableRail_2, DSAssets.instance.sceneryPrefabs.cableRail_3, DSAssets.instance.sceneryPrefabs.cableRail_4, DSAssets.instance.sceneryPrefabs.cableRail_5 };

            // Seeds Unity's random generator with the tile count so a room with the same tile
            // count gets the same scenery picks each time.
            Random.InitState(_floorTiles.Count);
            // Rear pieces are centered on the room: with 3 pieces of width 18, x is center - 18,
            // center and center + 18.
            float wallPieceWidth = 18f;
            // Each extra stack sits 32 units higher and one unit further out.
            for (int j = 0; j < numWallStacks; j++)
            {
                for (int i = 0; i < numRearWallPieces; i++)
                {
                    // Rear walls face back toward the room after a 180 degree turn.
                    MGBaseObject wallPiece = createObj(MGTools.getRandomElementFromList(rearWallPieceArray));
                    wallPiece.ry = MathLib.R180;
                    wallPiece.s = 0.5f;
                    wallPiece.x = worldRoomCenter.x + i * wallPieceWidth - (wallPieceWidth / 2f) * (numRearWallPieces - 1);
                    wallPiece.z = bounds_farZ + 10f + j;
                    wallPiece.y = -8f + (j * 32);
                    wallPiece.transform.SetParent(outerSceneryContainer.transform);
                }

                //add left and right flank scenery
                for (int i = 0; i < numSideWallPieces; i++)
                {
                    // Side pieces are placed 4 units beyond the left and right bounds, rotated +90
                    // and -90 degrees, and spread along z around the room center like the rear
                    // pieces.
                    MGBaseObject wallPiece = createObj(MGTools.getRandomElementFromList(rearWallPieceArray));
                    wallPiece.ry = MathLib.R90;
                    wallPiece.s = 0.5f;
                    wallPiece.x = bounds_left - 4f + j;
                    wallPiece.z = worldRoomCenter.z + i * wallPieceWidth - (wallPieceWidth / 2f) * (numSideWallPieces - 1);
                    wallPiece.y = -8f + (j * 32);
                    wallPiece.transform.SetParent(outerSceneryContainer.transform);

                    wallPiece = createObj(MGTools.getRandomElementFromList(rearWallPieceArray));
                    wallPiece.ry = -MathLib.R90;
                    wallPiece.s = 0.5f;
                    wallPiece.x = bounds_right + 4f + j;
                    wallPiece.z = worldRoomCenter.z + i * wallPieceWidth - (wallPieceWidth / 2f) * (numSideWallPieces - 1);
                    wallPiece.y = -8f + (j * 32);

                    wallPiece.transform.SetParent(outerSceneryContainer.transform);
                }
            }

            // Unity's integer Random.Range excludes the maximum, so this gives 2 to 5 cable rails.
            int numSceneryTubes = Random.Range(2, 6);
            for (int i = 0; i < numSceneryTubes; i++)
            {
                MGBaseObject sceneryTube = createObj(MGTools.getRandomElementFromList(cableRailArray));
                sceneryTube.z = Random.Range(bounds_farZ, bounds_nearZ);
                // Rails land between bounds_bottom - 7 and bounds_bottom - 5, below the lowest
                // level object.
                sceneryTube.y = Random.Range(bounds_bottom - 5f, bounds_bottom - 7f);
                sceneryTube.sz = Random.Range(0.1f, 0.5f);
                sceneryTube.transform.SetParent(outerSceneryContainer.transform);
            }
        }

        // UI rooms skip the camera background colour update.
        if (!isUIRoom) GE_Engine.instance.roomCam.UpdateBackgroundColour();
    }

    /// <summary>
    /// Creates one player of each colour in a row at x -3, -1, 1 and 3, all flagged isInUI.
    /// </summary>
    public void setMenuMode()
    {
        GE_PlayerBase redPlayer = createPlayer<GE_RedPlayer>(DSAssets.PlayerPrefabs.playerRed, new Vector3(-3f, 1f, 0f), INTERACTION_COLOR.red);
        redPlayer.isInUI = true;

        GE_PlayerBase bluePlayer = createPlayer<GE_BluePlayer>(DSAssets.PlayerPrefabs.playerBlue, new Vector3(-1f, 1f, 0f), INTERACTION_COLOR.blue);
        bluePlayer.isInUI = true;

        GE_PlayerBase yellowPlayer = createPlayer<GE_YellowPlayer>(DSAssets.PlayerPrefabs.playerYellow, new Vector3(1f, 1f, 0f), INTERACTION_COLOR.yellow);
        yellowPlayer.isInUI = true;

        GE_PlayerBase greenPlayer = createPlayer<GE_GreenPlayer>(DSAssets.PlayerPrefabs.playerGreen, new Vector3(3f, 1f, 0f), INTERACTION_COLOR.green);
        greenPlayer.isInUI = true;
    }

    /// <summary>
    /// Shows or hides every player by switching its GameObject on or off.
    /// </summary>
    public void TogglePlayers (bool visible)
    {
        foreach (GE_PlayerBase gepb in players)
        {
            gepb.gameObject.SetActive(visible);
        }
    }

    /// <summary>
    /// Spawns a player prefab as component T, raised by 0.8 times playerSpawnHeightMultiplier plus
    /// up to 0.2 times playerSpawnHeightRandomMultiplier. With both multipliers at 1, that puts it
    /// 0.8 to 1.0 above the spawn point.
    /// </summary>
    private GE_PlayerBase createPlayer<T>(Transform playerTransform, Vector3 spawnPoint, INTERACTION_COLOR icolor) where T : GE_PlayerBase
    {
        T p = createObj<T>(playerTransform, spawnPoint + new Vector3(0f, 0.8f * playerSpawnHeightMultiplier + Random.value * 0.2f * playerSpawnHeightRandomMultiplier, 0f));
        // Players in UI rooms are not given a controller setup.
        if (!isUIRoom) p.setupController(Rewired.ReInput.controllers.joystickCount);
        p.interactionColor = icolor;
        p.parentRoom = this;
        players.Add(p);
        // Each created player adds one required goal circle, so the win check needs every player
        // on a circle.
        _numCirclesNeeded++;
        return p;
    }

    /// <summary>
    /// Replaces all players with fresh ones from the four spawn lists, in the order red, blue,
    /// yellow, green.
    /// </summary>
    private void spawnPlayers(bool isResetting, bool playRespawnSound = true)
    {
        // Existing players are destructed before the list is cleared.
        foreach (GE_PlayerBase gepb in players)
        {
            gepb.destruct();
        }

        // Clears the list so only the players created below are counted.
        players.Clear();

        // spawn players at all spawn points

        foreach (Vector3 v in redSpawn) createPlayer<GE_RedPlayer>(DSAssets.PlayerPrefabs.playerRed, v, INTERACTION_COLOR.red);
        // A colour with several spawn points gets several players of that colour.
        foreach (Vector3 v in blueSpawn) createPlayer<GE_BluePlayer>(DSAssets.PlayerPrefabs.playerBlue, v, INTERACTION_COLOR.blue);
        foreach (Vector3 v in yellowSpawn) createPlayer<GE_YellowPlayer>(DSAssets.PlayerPrefabs.playerYellow, v, INTERACTION_COLOR.yellow);
        foreach (Vector3 v in greenSpawn) createPlayer<GE_GreenPlayer>(DSAssets.PlayerPrefabs.playerGreen, v, INTERACTION_COLOR.green);

        // The start sound plays here only on a reset; on a fresh entry Update plays it when the
        // intro ends.
        if (isResetting && playRespawnSound)
        {
            MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.start, -1, 1f); 
        }


        // deactivate all the players to give them a brief moment of invincibility at start of room
        if (!isResetting)
        {
            // Players stay inactive until the first normal-state frame of Update turns them on.
            _finalPlayerSpawn = false;
            foreach (GE_PlayerBase gepb in players)
            {
                gepb.gameObject.SetActive(false);
            }
        }
    }

    

    #endregion

    #region Player interaction

    /// <summary>
    /// Returns the first player with that colour, or null if none matches.
    /// </summary>
    public GE_PlayerBase getPlayerByColor(INTERACTION_COLOR c)
    {
        foreach (GE_PlayerBase gepb in players)
        {
            if (gepb.interactionColor == c) return gepb;
        }
        return null;
    }

    /// <summary>
    /// Returns the first player whose colour differs from c, or null when every player matches it.
    /// </summary>
    public GE_PlayerBase getPlayerNotMatchingColor(INTERACTION_COLOR c)
    {
        foreach (GE_PlayerBase gepb in players)
        {
            if (gepb.interactionColor != c) return gepb;
        }
        return null;
    }

    /// <summary>
    /// Marks the colour as triggered for about 0.1 seconds and calls triggerObj on every
    /// triggerable of that colour, once per list entry.
    /// </summary>
    public void triggerByColor(INTERACTION_COLOR inColor)
    {
        // Colours without a buffer entry still trigger objects; they just do not show up in
        // IsColorTriggered.
        if (_roomTriggerBuffers.ContainsKey(inColor)) _roomTriggerBuffers[inColor] = 0.1f;
        // An object listed twice in _triggerables receives triggerObj twice.
        foreach (GE_BaseLevelObject gblo in _triggerables)
        {
            if (gblo.interactionColor == inColor) gblo.triggerObj();
        }
    }

    /// <summary>
    /// Records the tag as triggered, then triggers every object carrying it; permanent selects
    /// triggerPermanent instead of triggerObj.
    /// </summary>
    public void triggerByTag(string objTag, bool permanent = false)
    {
        // Adds the tag on first use, and the next line sets the counter to 5 on every call.
        if (!_taggedTriggers.ContainsKey(objTag)) _taggedTriggers.Add(objTag, 5);
        _taggedTriggers[objTag] = 5;
        // Runs on every call, so callers that trigger each frame trigger these objects each frame.
        foreach (GE_BaseLevelObject gblo in _triggerables)
        {
            // The tag must match exactly.
            if (gblo.triggerTag == objTag)
            {
                if (permanent)
                    gblo.triggerPermanent();
                else
                    gblo.triggerObj();
            }
        }
    }

    /// <summary>
    /// True once triggerByTag has run for the tag while its counter is still above zero; unknown
    /// tags give false.
    /// </summary>
    public bool tagIsTriggered(string inTag)
    {
        return _taggedTriggers.ContainsKey(inTag) && _taggedTriggers[inTag] > 0;
    }

    /// <summary>
    /// Reacts to completion messages from objects; only "bigDay_DoorOpened" has an effect, playing
    /// the level's voiceover, and every other message is only logged.
    /// </summary>
    public void TriggerFinished(string message)
    {
		Debug.Log("ROOM RECIEVED TRIGGER FINISH " + message);
        // Unrecognised messages fall through the switch with no action.
        switch(message)
        {
            case "bigDay_DoorOpened":
                MGSoundManager.instance.PlayVoice(level.voiceoverSoundId, 1, true);
                break;
        }
    }

    #endregion

    #region Editor UI

    /// <summary>
    /// Draws the ideal camera's target and look point in the editor and turns the camera toward
    /// them, or toward the room when no proxy target is set.
    /// </summary>
    void OnDrawGizmos()
    {
        /// draw ideal camera ui
        if (idealCamera != null)
        {
            // The look point is the proxy target's position plus the camLookX/Y/Z offset.
            if (idealCameraProxyTarget != null)
            {
                Gizmos.DrawWireCube(idealCameraProxyTarget.transform.position, Vector3.one * 0.5f);
                Gizmos.DrawWireCube(idealCameraProxyTarget.transform.position + new Vector3(camLookX, camLookY, camLookZ), Vector3.one * 0.4f);
                Gizmos.DrawLine(idealCamera.transform.position, idealCameraProxyTarget.transform.position + new Vector3(camLookX, camLookY, camLookZ));
                Gizmos.DrawLine(idealCameraProxyTarget.transform.position + new Vector3(camLookX, camLookY, camLookZ), idealCameraProxyTarget.transform.position);
                // LookAt here changes the camera's rotation while the editor draws gizmos.
                idealCamera.transform.LookAt(idealCameraProxyTarget.transform.position + new Vector3(camLookX, camLookY, camLookZ), idealCamera.transform.up);
            }
            else
            {
                // Without a proxy target the camera looks at the room's own transform.
                idealCamera.transform.LookAt(transform, idealCamera.transform.up);
            }
        }

        /// we can put a custom action here and run it from editor
        if (customAction)
        {
            // Works as a one-shot inspector switch: it clears itself, then sets "debris" as the
            // trigger tag on every triggered mover under the room.
            customAction = false;

            // Only triggered movers are retagged; other level objects keep their tags.
            foreach (GE_BaseLevelObject bo in GetComponentsInChildren<GE_TriggeredMover>())
            {
                bo.triggerTag = "debris";
            }
        }
    }

    #endregion

    #region Story Event Functionality
    /// <summary>
    /// Schedules an event to start once _eventDelay seconds of normal play have passed, and clears
    /// whatever event was active.
    /// </summary>
    public void prepStoryEvent(string inEventID, float inEventDelay)
    {
        //reset state
        currentlyActiveStoryEvent = "";

        // TryEnterStoryEvent uses this id and clears it after the event is entered.
        _pendingEventID = inEventID;
        _eventDelay = inEventDelay;
        _eventTimer = 0f;
    }

    /// <summary>
    /// Drops both the active and the pending event; the win check calls this when the room is
    /// solved.
    /// </summary>
    public void clearStoryEventData()
    {
        currentlyActiveStoryEvent = "";
        _pendingEventID = "";
        _eventDelay = 0f;
        _eventTimer = 0f;
    }

    /// <summary>
    /// Called each normal-state frame. Once the accumulated time exceeds the delay it enters the
    /// event and clears the pending id.
    /// </summary>
    private void TryEnterStoryEvent()
    {
        // An empty pending id means nothing is scheduled.
        if (_pendingEventID.Length > 0)
        {
            // A delay of 0 enters the event on the first frame with nonzero delta time.
            _eventTimer += MGTime.deltaTime;
            if (_eventTimer > _eventDelay)
            {
                // enterStoryEvent reads _pendingEventID, so it must run before the id is cleared
                // on the next line.
                enterStoryEvent(_pendingEventID);
                // Cleared even when the id was not recognised, so an unknown event is attempted
                // only once.
                _pendingEventID = "";
            }
        }
    }

    /// <summary>
    /// Sets up the named event and marks it active; the switch reads _pendingEventID, which still
    /// equals eventID at this point.
    /// </summary>
    private void enterStoryEvent(string eventID)
    {
        // Restarts the expiration clock that reverseControls measures against _eventDuration.
        _eventExpirationTimer = 0f;

        // Each recognised case sets up its event and then marks it active below the switch.
        switch (_pendingEventID)
        {
            // Reverses every player's controls for 30 seconds and shows a story-event banner.
            case "reverseControls":
                foreach (GE_PlayerBase player in players)
                {
                    player.reverseControls();
                }

                // Creates a banner on the current menu screen when none exists, before the shared
                // instance is set up.
                if (UIO_NotificationBanner.Instance == null)
                {
                    var newMsgBanner = UI_MenuSystem.instance.currentScreen.createObj<UIO_NotificationBanner>("Banner");
                }

                UIO_NotificationBanner.Instance.SetUp(UIO_NotificationBanner.NotificationBannerType.STORYEVENT, UnitySheetsData.Copy.txt_ui_navigationalAdversityTest.GetCopy());
                // storyEventUpdate plays a warning voice line at 24 seconds (30 - 6) and restores
                // controls after 30 seconds.
                _eventDuration = 30f;
                // Stage 1 lets the warning voice line play exactly once before the stage moves to
                // 2.
                _baseStorySubStage = 1;
                break;
            case "finalDoor":
                break;
            case "megaSpawn":
                megaSpawnWaitTime = 0f;
                _megaSpawnNum = 0;
                break;
            // Unknown ids return before being marked active, so storyEventUpdate never runs for
            // them.
            default:
                Debug.LogError("### stroy event not recognised: " + _pendingEventID);
                return;
        }

        // From here Update calls storyEventUpdate every frame until the event clears this field.
        currentlyActiveStoryEvent = eventID;
        GE_Engine.instance.triggeredLevelEvent = true;
    }

    /// <summary>
    /// Advances the active event by one frame. _baseStoryTimer only ever grows, so the megaSpawn
    /// and finalDoor timings count from the first frame any story event ran in this room.
    /// _eventExpirationTimer restarts with each entered event.
    /// </summary>
    private void storyEventUpdate(string eventID)
    {
        // Both timers advance before the event checks, so the checks see this frame's time.
        _baseStoryTimer += MGTime.deltaTime;
        _eventExpirationTimer += MGTime.deltaTime;

        // Switches on the active event id rather than the eventID argument.
        switch(currentlyActiveStoryEvent)
        {
            case "reverseControls":
                // Plays once, when more than 24 seconds of a 30-second event have passed.
                if (_eventExpirationTimer > _eventDuration - 6f && _baseStorySubStage == 1)
                {
                    MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_messing_reverse_off, -1, true);
                    _baseStorySubStage++;
                }

                // At expiry controls are restored, the banner and overlays are cleared, and the
                // event ends.
                if (_eventDuration > 0f && _eventExpirationTimer > _eventDuration)
                {
                    foreach (GE_PlayerBase player in players)
                    {
                        player.unReverseControls();
                    }
                    UIO_NotificationBanner.Instance.SetReturning();
                    UI_Screen_Gameplay.instance.clearOverlays();
                    GE_Engine.instance.endedLevelEvent = true;
                    currentlyActiveStoryEvent = "";
                }
                break;
            // After 6.5 seconds, each frame clones every player as a bot until at least 25 clones
            // exist. It then waits 12 more seconds and resets the room.
            case "megaSpawn":
                // Without braces this fail-state check guards only the voice-line block directly
                // below it.
                if ((GE_Engine.instance.CurrentState != ENGINESTATE.failState))
                if (_baseStoryTimer > 4.5f && !playedMegaspawnVO)
                {
                    // Plays once at 4.5 seconds, unless the engine is in its fail state.
                    MGSoundManager.instance.PlayVoice("DS_messing_multispawn", -1, true);
                    playedMegaspawnVO = true;
                }

                // From 6.5 seconds on, every frame marks all players as bots and takes their
                // control away.
                if (_baseStoryTimer > 6.5f)
                {
                    GE_Engine.instance.endedLevelEvent = true;
                    foreach (GE_PlayerBase player in players)
                    {
                        player.isDupeBot = true;
                        player.disengageControl();
                    }

                    // Clones are not added to players, so each pass adds players.Count clones.
                    // With 4 players the passes give 4, 8, ... 28, and the spawning stops after
                    // the seventh frame.
                    if (_megaSpawnNum < 25)
                    {
                        //spawn me some bots!
                        GE_Engine.instance.roomCam.isActive = false;
                        // Room camera tracking is switched off while the clones appear.
                        foreach (GE_PlayerBase player in players)
                        {
                            // Each clone copies the player's rotation and parent and sits near it
                            // with a small random offset.
                            Transform newRobot = GameObject.Instantiate(player.transform);
                            // The offset uses MathLib.rsplit on x and y, plus 0 to 0.5 on z from
                            // Random.value.
                            newRobot.position = player.transform.position + new Vector3(MathLib.rsplit, MathLib.rsplit, Random.value * 0.5f);
                            newRobot.rotation = player.transform.rotation;
                            newRobot.transform.parent = player.transform.parent;
                            GE_PlayerBase newRobotPlayer = newRobot.GetComponent<GE_PlayerBase>();
                            newRobotPlayer.isDupeBot = true;
                            // Counts clones, not passes.
                            _megaSpawnNum++;
                        }
                    }
                }

                // The reset timer starts once the count reaches 25, which happens after the final
                // spawn pass.
                if (_megaSpawnNum >= 25)
                {
                    // Starts the 12 second wait that ends in resetRoom.
                    megaSpawnWaitTime += MGTime.deltaTime;

                    // Once 12 seconds pass, resetRoom is called on this frame and on any later
                    // frame this room still updates.
                    if (megaSpawnWaitTime >= 12f)
                    {
                        GE_Engine.instance.resetRoom();
                    }
                }
                break;
            // A timed sequence that erases the bots, opens and shakes the door, plays voice lines,
            // and wins the game once the "endOfGame" tag is triggered.
            case "finalDoor":
                //allow a delay before trigger
                float eraseBotsDelay = 4.5f;

                //schedule trigger
                float doorTriggerTime = 33f;

                //how long to play the door shake
                float doorShakeDuration = 3f;

                //add a delay after "win" before things look super dire for players
                float airVentPromptTime = 33.5f;

                // After 4.5 seconds the "eraseBots" objects are permanently triggered on every
                // frame.
                if (_baseStoryTimer > eraseBotsDelay)
                {
                    triggerByTag("eraseBots", true);
                }

                // From 33 seconds on the door is triggered permanently each frame, and the camera
                // shakes until 36 seconds.
                if (_baseStoryTimer > doorTriggerTime)
                {
                    triggerByTag("door", true);
                    // The shake runs only during the 3 seconds after the door trigger.
                    if(_baseStoryTimer < (doorTriggerTime + doorShakeDuration))
                    {
                        GE_Engine.instance.roomCam.shakeCamera(0.08f);
                    }
                }

                // The first final voice line plays once, at 33.5 seconds.
                if (_baseStoryTimer > airVentPromptTime && !_didPlayAirVentPrompt)
                {
                    _didPlayAirVentPrompt = true;
                    MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.finalStoryVO, 1, true);
                }

                // Once "endOfGame" has been tag-triggered, every following frame keeps the
                // players' control off and sets the win state.
                if (tagIsTriggered("endOfGame"))
                {
                    // The goodbye voice line plays only once.
                    if (!_didPlayFinalGoodbye)
                    {
                        _didPlayFinalGoodbye = true;
                        MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.finalStoryVO, 2, true);
                    }
                    // end the game
                    foreach(GE_PlayerBase gepb in players)
                    {
                        // Control stays off for every player from this point on.
                        gepb.disengageControl();
                    }
                    // Passes -17 as the engine's final fadeout delay before switching to the win
                    // state.
                    GE_Engine.instance.finalFadeoutDelay = -17f;
                    // Sets the engine's win state each frame once the end tag is set.
                    GE_Engine.instance.SetState(ENGINESTATE.winState);
                }
                break;
            default:
                Debug.LogError("### stroy event not recognised: " + currentlyActiveStoryEvent);
                break;
        }
    }

    #endregion
    /// <summary>
    /// Plays the level's voiceover at most once while the engine's playedTriggerVO flag stays set.
    /// The flag is set before playing, so a repeat call returns early.
    /// </summary>
    public void TryPlayTriggerVO()
    {
        Debug.Log("played triggerVo? " + GE_Engine.instance.playedTriggerVO);
        // An already set flag means this voiceover has played, so nothing is played.
        if (GE_Engine.instance.playedTriggerVO)
        {
            return;
        }
        // The flag lives on the engine, so it is shared by every room.
        GE_Engine.instance.playedTriggerVO = true;

        Debug.Log(level.displayName + " " + level.voiceoverSoundId);
        MGSoundManager.instance.PlayVoice(level.voiceoverSoundId, -1, true);
        Debug.Log("played triggerVo? " + GE_Engine.instance.playedTriggerVO);
    }

    /// <summary>
    /// Shows or hides every mesh renderer under the outer scenery, including inactive ones. It does
    /// nothing for rooms that created no scenery.
    /// </summary>
    public void ToggleOuterScenery(bool enabled)
    {
        if (outerSceneryContainer != null)
        {
            // Passing true to GetComponentsInChildren includes inactive children, so hidden pieces
            // are switched too.
            foreach (MeshRenderer mr in outerSceneryContainer.GetComponentsInChildren<MeshRenderer>(true))
            {
                mr.enabled = enabled;
            }
        }
    }

    /// <summary>
    /// Runs once per frame in a fixed order: the intro or normal state, then the active story
    /// event, then the win check, then the light settings.
    /// </summary>
    public override void Update()
    {
        // The base class update runs even in UI rooms; everything after it is skipped there.
        base.Update();

        // UI rooms stop here, after the base class update.
        if (isUIRoom) return;

        /// room specific update code
        switch (_roomState)
        {
            // Moves every level object along its intro animation. With introDuration 3 and no
            // additional time, the room switches to normal just after 3 seconds and plays the
            // start sound.
            case ROOM_STATE.intro:
                _roomStateTimer += MGTime.deltaTime;
                // Each level object is placed for the current intro time.
                for (int i = 0; i < _levelObjArray.Length; i++)
                {
                    _levelObjArray[i].evalIntroPosition(_roomStateTimer);
                }

                // The end test uses the same total as setIntroTiming, so the animation and the
                // state change finish together.
                if (_roomStateTimer > introDuration + roomIntroTimeAdditional)
                {
                    _roomState = ROOM_STATE.normal;
                    MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.start, -1, 1f);
                }
                break;
            // Normal play: count down the colour trigger buffers, activate the players once,
            // advance any scheduled story event and check for the dance achievement.
            case ROOM_STATE.normal:
                // Buffers keep falling below zero after they expire, and IsColorTriggered only
                // checks for values above zero.
                if (_roomTriggerBuffers.ContainsKey(INTERACTION_COLOR.red)) _roomTriggerBuffers[INTERACTION_COLOR.red] -= MGTime.deltaTime;
                if (_roomTriggerBuffers.ContainsKey(INTERACTION_COLOR.blue)) _roomTriggerBuffers[INTERACTION_COLOR.blue] -= MGTime.deltaTime;
                if (_roomTriggerBuffers.ContainsKey(INTERACTION_COLOR.yellow)) _roomTriggerBuffers[INTERACTION_COLOR.yellow] -= MGTime.deltaTime;
                if (_roomTriggerBuffers.ContainsKey(INTERACTION_COLOR.green)) _roomTriggerBuffers[INTERACTION_COLOR.green] -= MGTime.deltaTime;

                // we need to spawn players here to give them at least a little bit of invincibility on entering room and not be seen sneaking into level
                if (!_finalPlayerSpawn)
                {
                    // Runs only once per room entry, on the first normal frame, turning on the
                    // players that spawnPlayers left inactive.
                    _finalPlayerSpawn = true;
                    foreach (GE_PlayerBase gepb in players)
                    {
                        gepb.gameObject.SetActive(true);
                    }
                }

                // room specific story events, used outside tut
                TryEnterStoryEvent();

                // In four-player games the achievement unlocks on the first frame in which exactly
                // four players are dancing, and only once per room.
                if (GE_Engine.instance.currentGameType == GAMETYPE.fourP && !hasDanced)
                {
                    // Counts dancing players fresh each frame.
                    int playersDancing = 0;
                    foreach(GE_PlayerBase gepb in players)
                    {
                        if (gepb.isDancing) playersDancing++;
                    }

                    // Needs exactly four dancers; any other count does not unlock it.
                    if(playersDancing == 4)
                    {
                        CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.danceparty);
                        hasDanced = true;
                    }
                }

                break;
        }


        /// only run story events if they are currently schedule (not waiting for delay times)
        if (currentlyActiveStoryEvent.Length > 0)
        {
            // Story events run in every room state once they are active, not only during normal
            // play.
            storyEventUpdate(currentlyActiveStoryEvent);
        }

        // check win condition
        if (!_roomSolved)
        {
            // A player counts if it is on a circle and alive. The room is solved on the 11th
            // consecutive frame in which this count reaches _numCirclesNeeded.
            circlesInContact = 0;
            foreach (GE_PlayerBase gepb in players)
            {
                if (gepb.isStandingOnCircle && !gepb.isDead) circlesInContact++;
            }

            // Meeting or exceeding the required count advances the buffer; any shorter frame
            // resets it.
            if (circlesInContact >= _numCirclesNeeded)
            {
                // Counts frames in a row that meet the requirement.
                _winBuffer++;
                // Solved on the eleventh qualifying frame, which filters out momentary contact.
                if (_winBuffer > 10)
                {
                    // Set once, so the win handling below runs only once per room.
                    _roomSolved = true;
                    // Cancels any active or pending story event so it stops running after the win.
                    clearStoryEventData();
                    // Each player is made invincible and loses control; the win beam is skipped on
                    // the final level.
                    foreach (GE_PlayerBase gepb in players)
                    {
                        // Final-level rooms get no win beam.
                        if (level.voType != DLevel.eVoType.FINALLEVEL)
                            gepb.addWinBeam();

                        gepb.setInvincible();
                        gepb.disengageControl();
                    }

                    // flags for decal select and end
                    if (level.playlist == "twoP")
                    {
                        // interrupt system
                        if (MGSoundManager.instance.voicePlaying)
                        {
                            Debug.Log("INTERRUPT SUCCESS");
                            MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_interrupt_success, -1, true);
                        }

                        // Two-player playlist win voice lines: the end line, then the decal
                        // discovery line chosen by the first player's decal, then otherwise a
                        // reaction based on the level's death count.
                        if (level != null && level.voType == DLevel.eVoType.END)
                        {
                            //do end of game vo here!
                            MGSoundManager.instance.PlayVoice(level.voiceoverSoundId, -1, true);
                        }
                        else if (level.voType == DLevel.eVoType.DECAL_SELECT)
                        {
                            // Decal name "decal_30" selects variant 2 of the discovery line; any
                            // other decal selects variant 1.
                            if (players[0].currentDecalName == "decal_30")
                            {
                                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_discover_decals, 2, true);
                            }
                            else
                            {
                                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_discover_decals, 1, true);
                            }
                        }
                        else // play win reaction based on deaths in level
                        {
                            // Reactions only play for playlist indexes 5 to 63.
                            int playlistIndex = level.GetPlaylistIndex();
                            // Outside 5 to 63 no reaction plays.
                            if (playlistIndex > 4 && playlistIndex < 64)
                            {
                                Debug.Log("TOTAL DEATHS IN LEVEL: " + GE_Engine.instance.totalDeathsInLevel);
                                // Fewer than 3 deaths plays the good reaction, more than
                                // parTotalDeaths plays the bad one, and counts in between play
                                // nothing. With a par of 6, for example, 4 deaths plays nothing.
                                if (GE_Engine.instance.totalDeathsInLevel < 3)
                                {
                                    Debug.Log("PLAYING GOOD REACTION");
                                    MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_reactions_good, -1, true);
                                }
                                else if (GE_Engine.instance.totalDeathsInLevel > level.parTotalDeaths)
                                {
                                    // Only counts above the level's par give this reaction.
                                    Debug.Log("PLAYING BAD REACTION");
                                    MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_reactions_bad, -1, true);
                                }
                            }
                        }
                    }
                    

                    // The win state is set here, after all the voice lines are chosen.
                    GE_Engine.instance.SetState(ENGINESTATE.winState);
                }
            }
            else
            {
                // Any frame that falls short restarts the 11-frame count.
                _winBuffer = 0;
            }
        }

        // Rooms whose light came with its own pulsing component keep their light unchanged here.
        if (topLight != null && !alwaysPulse)
        {
            // Read each frame, so a change in settings takes effect on the next frame.
            bool allChallenges = GE_Settings.getChallengeEnabled(ChallengeMode.All);
            bool slipperyChallenge = GE_Settings.getChallengeEnabled(ChallengeMode.Slippery);
            bool bombChallenge = GE_Settings.getChallengeEnabled(ChallengeMode.RainingBombs);
            bool colorBlindOn = GE_Settings.colorblindMode;

            // The slippery tint and bomb pulse each need their own challenge switched on, the
            // "All" challenge off and colourblind mode off.
            bool slipperyTint = !allChallenges && slipperyChallenge && !colorBlindOn;
            bool bombPulse = !allChallenges && bombChallenge && !colorBlindOn;

            // The added pulsing component runs only for the bombs challenge.
            pulsingLight.enabled = bombPulse;

            // While pulsing, the colour is left as the pulse sets it.
            if(!bombPulse)
                topLight.color = slipperyTint ? new Color(0.5f, 1f, 1f) : Color.white;

            // From the base intensity captured at setup, e.g. 2: a tint or pulse gives 6 and
            // colourblind mode gives 1.5.
            if (!colorBlindOn)
            {
                // Tripled only while a challenge effect is showing.
                topLight.intensity = (slipperyTint || bombPulse) ? topLightIntensity * 3 : topLightIntensity;
            }
            else
            {
                // Colourblind mode always gets three quarters of the base intensity.
                topLight.intensity = topLightIntensity * 0.75f;
            }
        }
    }

}
