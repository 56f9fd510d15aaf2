/*
 * Plays rooms of the game through simulated keyboard and Rewired joystick input, then checks robot
 * positions, deaths, ratings, screen changes and stored progress. Most tests boot and start a room
 * directly with Play. They move robots by holding keys or pushing axes for set times, or by
 * placing their rigidbodies with Put. Level-object tests edit the generated room through Prefab,
 * Tile and Add before calling Play, and the played room then carries those edits.
 */
using Rewired;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a room: starting a level, moving, dying, winning, pausing, losing a joystick, and the
/// level objects in rooms the tests build from the generated ones.
/// </summary>
public class RoomTests
{
    /// <summary>
    /// Both read the singleton on every use, so they follow room changes such as the move to the
    /// next room.
    /// </summary>
    static GE_Engine Engine { get { return GE_Engine.instance; } }
    static GE_DeathRoom Room { get { return GE_Engine.instance.currentRoom; } }

    static void Hold(float seconds, params KeyCode[] keys)
    {
        // All keys are held together for the given time. One extra frame after release lets it
        // register before assertions.
        foreach (KeyCode k in keys) Input.SetKey(k, true);
        Harness.Seconds(seconds);
        foreach (KeyCode k in keys) Input.SetKey(k, false);
        Harness.Frames(1);
    }

    /// <summary>Joystick players push their left stick for a while, all at once.</summary>
    static void Push(string axis, float value, float seconds, params int[] players)
    {
        // Player numbers are joystick indexes, so enough joysticks must be set with
        // SetJoystickCount before pushing.
        foreach (int p in players) ReInput.SetAxis(p, axis, value);
        Harness.Seconds(seconds);
        foreach (int p in players) ReInput.SetAxis(p, axis, 0f);
        Harness.Frames(1);
    }

    /// <summary>Starts a room as Level Select does, past its intro.</summary>
    static void Play(GAMETYPE type, int room)
    {
        // The main state is switched to game before startGame. The 4.5 seconds carry past the room
        // intro so input moves robots from then on.
        AppMain.instance.setState(MAINSTATE.game);
        Engine.startGame(type, room, "");
        Harness.Seconds(4.5f);
    }

    /// <summary>The generated room of a level, to be given level objects before it is played.</summary>
    static GE_DeathRoom Prefab(string level) { return UnitySheetsData.Level[level].GetDeathRoom(); }

    static GE_FloorSquare Tile(GE_DeathRoom room, int x, int z, ENUM_FLOORTYPE type, INTERACTION_COLOR color)
    {
        // Tiles are found by the child name Tile_x_z; Find returns null for a missing tile, so
        // GetComponent then throws.
        GE_FloorSquare t = room.transform.Find("Tile_" + x + "_" + z).GetComponent<GE_FloorSquare>();
        t.floorType = type;
        t.interactionColor = color;
        return t;
    }

    static T Add<T>(GE_DeathRoom room, Vector3 at, INTERACTION_COLOR color) where T : GE_BaseLevelObject
    {
        // Builds a bare object on the solid layer with a default unit box collider, placed in
        // room-local coordinates, then adds the level object and colours it; callers set any other
        // fields.
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(room.transform, false);
        go.transform.localPosition = at;
        go.layer = LayerMask.NameToLayer("solid");
        go.AddComponent<BoxCollider>();
        T t = go.AddComponent<T>();
        t.interactionColor = color;
        return t;
    }

    static void Put(GE_PlayerBase p, float x, float z)
    {
        // Height is forced to 0 and velocity cleared, so the robot does not keep sliding from
        // earlier input.
        p.rb.position = new Vector3(x, 0f, z);
        p.rb.velocity = Vector3.zero;
    }

    [Fact]
    public void StoryLevelFromLevelSelectIsPlayedWithTheKeyboardToTheNextRoom()
    {
        Harness.Boot();
        Harness.Seconds(6f);
        Harness.Press(KeyCode.Return);          // Landing: START
        Harness.Seconds(1f);
        Harness.Press(KeyCode.Return);          // Mode: STORY
        Harness.Seconds(1f);
        Harness.Press(KeyCode.Return);          // level 01
        Harness.Seconds(2f);
        Assert.IsType<UI_Screen_Email>(Harness.Screen);
        Harness.Press(KeyCode.Return);          // skips the email
        Harness.Seconds(4f);

        Assert.IsType<UI_Screen_Gameplay>(Harness.Screen);
        // Room 0 of the story list is twoP_01. Red starts at (-1, 0, -1) and blue at (1, 0, -1),
        // within 0.05 by Vec.
        Assert.Equal("twoP_01", Room.name);
        Assert.Equal(2, Room.players.Count);
        Assert.Equal(new Vector3(-1f, 0f, -1f), Room.players[0].transform.position, new Vec(0.05f));
        Assert.Equal(new Vector3(1f, 0f, -1f), Room.players[1].transform.position, new Vec(0.05f));
        // The camera position is taken before moving so the next checks can show it follows the
        // robots.
        Vector3 cam = Engine.roomCam.transform.position;

        Hold(1.1f, KeyCode.W, KeyCode.UpArrow);  // red on WASD, blue on the arrows, to their goals
        Assert.True(Room.players[0].z > 0.2f && Room.players[1].z > 0.2f);
        Assert.NotEqual(cam, Engine.roomCam.transform.position);
        Harness.Seconds(2.5f);

        Assert.IsType<UI_Screen_LabReport>(Harness.Screen);
        // Finishing stores a positive level time, and with no deaths the perfect streak rises to
        // 1.
        Assert.True(GE_Settings.getLevelTime("twoP_01", UserDataManager.primaryUserId) > 0);
        Assert.Equal(1, UserDataManager.PrimaryUser.GetInt("perfectLevelStreak", 0));
        Harness.Seconds(1f);
        Harness.Press(KeyCode.Return);
        Harness.Seconds(1f);
        Assert.IsType<UI_Screen_Gameplay>(Harness.Screen);
        Assert.Equal("twoP_02", Room.name);
    }

    [Fact]
    public void ARobotOffTheFloorDiesTheRoomResetsAndTheDeathIsCountedAndRated()
    {
        Harness.Boot();
        Play(GAMETYPE.twoP, 1);
        // A streak of 2 is set so the death can be seen to reset it to 0.
        UserDataManager.PrimaryUser.SetInt("perfectLevelStreak", 2);

        Hold(1.5f, KeyCode.A);                   // red drives off the left edge
        // 3.5 seconds covers the death and the room reset, after which red is alive again at its
        // start x of -1.
        Harness.Seconds(3.5f);
        Assert.Equal(1, Engine.redDeathsInLevel);
        Assert.Equal(0, Engine.blueDeathsInLevel);
        Assert.Equal(1, GE_Settings.deathsInSession);
        Assert.Equal(1, UserDataManager.PrimaryUser.GetInt("totalDeaths", 0));
        Assert.Equal(0, UserDataManager.PrimaryUser.GetInt("perfectLevelStreak", 0));
        Assert.Equal(ENGINESTATE.gameplay, Engine.CurrentState);
        Assert.False(Room.players[0].isDead);
        Assert.Equal(-1f, Room.players[0].x, 1);

        Harness.Seconds(1f);
        Hold(1.1f, KeyCode.W, KeyCode.UpArrow);
        Harness.Seconds(2.5f);
        Assert.IsType<UI_Screen_LabReport>(Harness.Screen);
        // twoP_02 rates 0 deaths flawless and 1 or 2 good
        Assert.Equal(new[] { (int)DLevel.eRatings.Good, (int)DLevel.eRatings.Flawless }, Engine.GetPlayerRatings());
        // The death is also stored per level and colour for the primary user.
        Assert.Equal(1, GE_Settings.getNumDeaths("twoP_02", INTERACTION_COLOR.red, UserDataManager.primaryUserId));
    }

    [Fact]
    public void PartyRobotsMoveByJoystickAndTheLastRoomEndsInGameOverThenLanding()
    {
        Harness.Boot();
        // Four joysticks let every robot move by axis. The last index of the fourP list is played,
        // so winning ends the run.
        ReInput.SetJoystickCount(4);
        int last = DLevel.GetLevelPlaylist("fourP").Count - 1;
        Play(GAMETYPE.fourP, last);
        Assert.Equal(4, Room.players.Count);

        // Pushing up for 0.8 s takes all four robots to their goals. After the last room, Game
        // Over appears instead of a report.
        Push("Move Vertical", 1f, 0.8f, 0, 1, 2, 3);
        Harness.Seconds(3f);
        Assert.IsType<UI_Screen_GameOver>(Harness.Screen);
        Assert.True(GE_Settings.getLevelTime(DLevel.GetLevelPlaylist("fourP")[last].prefabName, UserDataManager.primaryUserId) > 0);
        Harness.Seconds(5f);
        Harness.Press(KeyCode.Return);
        Harness.Seconds(1f);
        Assert.IsType<UI_Screen_Landing>(Harness.Screen);

        // Booting again with kept data checks that the last room's time reached storage.
        Harness.Boot(keepData: true);
        Assert.True(GE_Settings.getLevelTime(DLevel.GetLevelPlaylist("fourP")[last].prefabName, UserDataManager.primaryUserId) > 0);
    }

    [Fact]
    public void WinNeedsEveryRobotOnItsGoalForElevenFrames()
    {
        Harness.Boot();
        Play(GAMETYPE.twoP, 1);
        // Red stands on its goal from the start and blue only from frame 60, so the win count must
        // not begin until both do. The loop stops on the first frame both stand on goals, capped
        // at 120 frames.
        Put(Room.players[0], -1f, 1f);
        int frames = 0;
        while (!(Room.players[0].isStandingOnCircle && Room.players[1].isStandingOnCircle) && frames++ < 120)
        {
            if (frames == 60) Put(Room.players[1], 1f, 1f);
            Harness.Frames(1);
            Assert.Equal(ENGINESTATE.gameplay, Engine.CurrentState);
        }
        Harness.Frames(9);                      // the first frame on both goals counts too
        Assert.Equal(ENGINESTATE.gameplay, Engine.CurrentState);
        // That first frame plus nine makes ten frames still in play, and the eleventh switches to
        // winState.
        Harness.Frames(1);
        Assert.Equal(ENGINESTATE.winState, Engine.CurrentState);
    }

    [Fact]
    public void PauseFreezesTheRoomChangesDecalsResumesAndExitsToLevelSelect()
    {
        Harness.Boot();
        Play(GAMETYPE.fourP, 0);
        // Red moves for 0.3 s first so it has speed when paused, yet its position must stay fixed
        // for a whole second.
        Hold(0.3f, KeyCode.D);
        Harness.Press(KeyCode.Escape);
        Assert.IsType<UI_Screen_Pause>(Harness.Screen);
        Vector3 red = Room.players[0].transform.position;
        Harness.Seconds(1f);
        Assert.Equal(red, Room.players[0].transform.position);

        int decal = GE_Settings.getDecalChoice(INTERACTION_COLOR.red);
        // On the pause screen, D steps red's decal choice up by one instead of moving the robot.
        Harness.Press(KeyCode.D);
        Assert.Equal(decal + 1, GE_Settings.getDecalChoice(INTERACTION_COLOR.red));

        Harness.Press(KeyCode.Return);          // RESUME
        Assert.IsType<UI_Screen_Gameplay>(Harness.Screen);
        Harness.Seconds(0.5f);
        Assert.NotEqual(red, Room.players[0].transform.position);

        // EXIT is one row below RESUME, and leaving returns the app to the menu state on Level
        // Select.
        Harness.Press(KeyCode.Escape);
        Harness.Press(KeyCode.DownArrow);
        Harness.Press(KeyCode.Return);          // EXIT
        Harness.Seconds(1f);
        Assert.IsType<UI_Screen_LevelSelect>(Harness.Screen);
        Assert.Equal(MAINSTATE.menu, AppMain.instance.currentState);
    }

    [Fact]
    public void UnpluggingAJoystickInPlayPausesOnTheInterruptScreenUntilResumed()
    {
        Harness.Boot();
        // Two joysticks are connected at the start. Dropping to one brings up the interrupt screen
        // within two frames and holds game time at zero deltaTime.
        ReInput.SetJoystickCount(2);
        Play(GAMETYPE.twoP, 1);
        ReInput.SetJoystickCount(1);
        Harness.Frames(2);
        Assert.IsType<UI_Screen_GameInterrupt>(Harness.Screen);
        Assert.Equal(0f, MGTime.deltaTime);

        Harness.Press(KeyCode.Return);          // RESUME
        Assert.IsType<UI_Screen_Gameplay>(Harness.Screen);
        Vector3 red = Room.players[0].transform.position;
        // After resuming, the keyboard still drives red more than 0.2 units in half a second.
        Hold(0.5f, KeyCode.D);
        Assert.True(Room.players[0].transform.position.x > red.x + 0.2f);
    }

    [Fact]
    public void ARoomOffTheOriginFindsItsFloorTilesByWorldPosition()
    {
        Harness.Boot();
        // The generated room is shifted 10 units in x before play, so world point (10, 0, 0) must
        // map back to tile 0_0.
        Prefab("twoP_02").transform.localPosition = new Vector3(10f, 0f, 0f);
        Play(GAMETYPE.twoP, 1);
        GE_FloorSquare tile = Room.transform.Find("Tile_0_0").GetComponent<GE_FloorSquare>();
        Assert.Same(tile, Room.getWorldBlockAt(10f, 0f, 0f));
    }

    [Fact]
    public void ABoredRobotsLidsStayHalfClosedThroughItsBlinks()
    {
        Harness.Boot();
        Play(GAMETYPE.twoP, 1);
        Harness.Seconds(11f);                   // idle for ten seconds: bored, the top lids 0.7 closed
        Transform lid = Room.players[0].eyes[0].topLid.transform;
        float lowest = 1f;
        for (int i = 0; i < 360; i++)           // a blink every 2 to 5 seconds
        {
            Harness.Frames(1);
            lowest = Mathf.Min(lowest, lid.localScale.y);
        }
        // The smallest lid scale seen over the loop must stay above 0.65 and is reported in the
        // failure message.
        Assert.True(lowest > 0.65f, "lowest " + lowest);
    }

    [Fact]
    public void SpikesAndRaysKillOnlyOtherColoursAndHoloCubesBlockOnlyOtherColours()
    {
        Harness.Boot();
        GE_DeathRoom prefab = Prefab("fourP_01");
        // Two red spike tiles at x -3 and -1 share the tag "spikes". Two yellow holo cubes sit at
        // x 1 and 3. A green ray at z 3 targets yellow and needs a child exit object.
        Tile(prefab, -3, 0, ENUM_FLOORTYPE.spikes, INTERACTION_COLOR.red).triggerTag = "spikes";
        Tile(prefab, -1, 0, ENUM_FLOORTYPE.spikes, INTERACTION_COLOR.red).triggerTag = "spikes";
        Add<GE_HoloCube>(prefab, new Vector3(1f, 0f, 0f), INTERACTION_COLOR.yellow);
        Add<GE_HoloCube>(prefab, new Vector3(3f, 0f, 0f), INTERACTION_COLOR.yellow);
        GE_DeathRay ray = Add<GE_DeathRay>(prefab, new Vector3(0f, 0f, 3f), INTERACTION_COLOR.green);
        ray.triggerTag = "ray";
        ray.targetColor = INTERACTION_COLOR.yellow;
        ray.rayExit = new GameObject("RayExit");
        ray.rayExit.transform.SetParent(ray.transform, false);
        ReInput.SetJoystickCount(4);
        Play(GAMETYPE.fourP, 0);

        Push("Move Vertical", 1f, 0.6f, 2, 3);  // yellow passes its own cube, green is stopped
        // Yellow moves past z -0.3 while green stays below -0.8.
        Assert.True(Room.players[2].z > -0.3f);
        Assert.True(Room.players[3].z < -0.8f);

        Put(Room.players[0], -3f, 0f);          // red over red spikes, blue over red spikes
        Put(Room.players[1], -1f, 0f);
        Harness.Frames(10);
        // The spikes fire only on their tag trigger, sent ten frames after placing so physics sees
        // both robots on them.
        Room.triggerByTag("spikes", true);
        Harness.Frames(30);
        Assert.False(Room.players[0].isDead);
        Assert.True(Room.players[1].isDead);
        Assert.Equal(1, Engine.totalDeathsInLevel);
        Harness.Seconds(2f);

        Put(Room.players[3], 1f, 1.2f);         // green stands between its ray and yellow: shielded
        Put(Room.players[2], 1f, -1f);
        Harness.Frames(10);
        Room.triggerByTag("ray", true);
        Harness.Frames(30);
        Assert.False(Room.players[2].isDead);
        // Once green steps away, the ray reaches yellow, which then dies.
        Put(Room.players[3], -3f, -1f);
        Harness.Frames(10);
        Assert.True(Room.players[2].isDead);
        Assert.Equal(1, Engine.yellowDeathsInLevel);
    }

    [Fact]
    public void PlatesTriggerMoversAndTrapDoorsAndTeleportersAndPlatformsCarryRobots()
    {
        Harness.Boot();
        GE_DeathRoom prefab = Prefab("fourP_01");
        // A red plate at (-4, -1) raises a red mover from y 0 to y 2.
        Tile(prefab, -4, -1, ENUM_FLOORTYPE.pressurePlate, INTERACTION_COLOR.red);
        GE_TriggeredMover mover = Add<GE_TriggeredMover>(prefab, new Vector3(0f, 0f, 3f), INTERACTION_COLOR.red);
        mover.activatedPosition = new Vector3(0f, 2f, 3f);
        prefab.transform.Find("Tile_-4_1").gameObject.SetActive(false);
        // Tile -4_1 is disabled and a lowered trap door takes its place, its collider shifted down
        // to sit like a floor.
        Add<GE_TrapDoor>(prefab, new Vector3(-4f, -0.5f, 1f), INTERACTION_COLOR.red).GetComponent<BoxCollider>().center = new Vector3(0f, -0.5f, 0f);
        // The two blue teleporters at z -1 and z 1 are paired by the shared link tag "A".
        Tile(prefab, 4, -1, ENUM_FLOORTYPE.teleporter, INTERACTION_COLOR.blue).linkTag = "A";
        Tile(prefab, 4, 1, ENUM_FLOORTYPE.teleporter, INTERACTION_COLOR.blue).linkTag = "A";
        // A platform on a waypoint map runs from x -6 to x -8; the mask limits which input axis
        // drives it, and green's vertical push moves it.
        GE_WayPointMap map = Add<GE_WayPointMap>(prefab, new Vector3(-6f, -0.5f, -1f), INTERACTION_COLOR.green);
        map.GetComponent<BoxCollider>().center = new Vector3(0f, -0.5f, 0f);
        map.gameObject.AddComponent<GE_MovingPlatform>();
        map.inputDriverMask = new Vector3(0f, 0f, 0.1f);
        map.wayPointContainer = new GameObject("WayPoints").transform;
        map.wayPointContainer.SetParent(prefab.transform, false);
        for (int i = 0; i < 2; i++)
        {
            GameObject wp = new GameObject("wp" + i);
            wp.transform.SetParent(map.wayPointContainer, false);
            wp.transform.localPosition = new Vector3(-6f - i * 2f, -0.5f, -1f);
        }
        ReInput.SetJoystickCount(4);
        Play(GAMETYPE.fourP, 0);

        // Landing on one teleporter moves blue to its partner at z 1.
        Put(Room.players[1], 4f, -1f);          // blue onto its teleporter
        Harness.Frames(10);
        Assert.Equal(1f, Room.players[1].z, 1);

        // Blue must move with the platform, matching its x, past -6.2 and alive.
        Put(Room.players[1], -6f, -1f);         // blue rides the platform that green's moves drive
        Harness.Seconds(0.5f);
        Push("Move Vertical", 1f, 0.6f, 3);
        Assert.True(Room.players[1].x < -6.2f);
        Assert.Equal(Room.GetComponentInChildren<GE_WayPointMap>().x, Room.players[1].x, 1);
        Assert.False(Room.players[1].isDead);

        // Red on the plate raises the mover to y 2 and opens the trap door, so yellow falls below
        // -0.5.
        Put(Room.players[2], -4f, 1f);          // yellow on the trap door, red onto the plate
        Put(Room.players[0], -4f, -1f);
        Harness.Seconds(1.5f);
        Assert.Equal(2f, Room.GetComponentInChildren<GE_TriggeredMover>().transform.position.y, 2);
        Assert.True(Room.players[2].y < -0.5f);
    }

    [Fact]
    public void MoversSoundOnceEachWayAndAnInstantMoverJumpsToItsTarget()
    {
        Harness.Boot();
        GE_DeathRoom prefab = Prefab("fourP_01");
        // Three red movers with tags m0 to m2 rise to y 2. The third has zero duration, so it
        // should jump there at once.
        GE_TriggeredMover[] movers = new GE_TriggeredMover[3];
        for (int i = 0; i < 3; i++)
        {
            movers[i] = Add<GE_TriggeredMover>(prefab, new Vector3(i * 2f, 0f, 3f), INTERACTION_COLOR.red);
            movers[i].triggerTag = "m" + i;
            movers[i].activatedPosition = new Vector3(i * 2f, 2f, 3f);
        }
        movers[2].movementDuration = 0f;
        Play(GAMETYPE.fourP, 0);
        Room.triggerByTag("m1");                // one red mover is let go, then another moves
        Harness.Seconds(1f);

        // Hydraulic log lines are counted while m0 and m2 are re-triggered every frame for 60
        // frames. Repeated triggering must not replay the sound each frame.
        int sounds = 0;
        System.Action<string> count = line => { if (line.Contains("hydraulic")) sounds++; };
        Debug.logged += count;
        for (int i = 0; i < 60; i++)
        {
            Room.triggerByTag("m0");
            Room.triggerByTag("m2");
            Harness.Frames(1);
        }
        Debug.logged -= count;
        Assert.InRange(sounds, 1, 2);           // the start sound, after the stop sound is stopped
        // The zero-duration mover is already at y 2.
        Assert.Equal(2f, Room.GetComponentsInChildren<GE_TriggeredMover>()[2].transform.position.y, 2);
    }

    [Fact]
    public void DecalSelectorsAndHatPickupsChangeARobotsLooks()
    {
        Harness.Boot();
        GE_DeathRoom prefab = Prefab("twoP_02");
        // A red decal selector sits at (-2, 0) and a hat pickup tagged "2" at (0, 0).
        Tile(prefab, -2, 0, ENUM_FLOORTYPE.decalSelector, INTERACTION_COLOR.red);
        Tile(prefab, 0, 0, ENUM_FLOORTYPE.hatPickup, INTERACTION_COLOR.none).triggerTag = "2";
        Play(GAMETYPE.twoP, 1);

        Put(Room.players[0], -2f, 0f);
        Put(Room.players[1], 0f, 0f);
        Harness.Seconds(0.5f);
        Assert.Equal(0, GE_Settings.getDecalChoice(INTERACTION_COLOR.red));
        Assert.Equal("decal_1", Room.players[0].currentDecalName);
        // Blue's hat index equals the pickup's tag.
        Assert.Equal(2, Room.players[1].hatIndex);
        Assert.NotNull(Room.players[1].currentHatObject);
    }

    /// <summary>
    /// Lets Assert.Equal compare vectors within a distance, given at construction.
    /// </summary>
    class Vec : System.Collections.Generic.IEqualityComparer<Vector3>
    {
        float _d;
        public Vec(float d) { _d = d; }
        public bool Equals(Vector3 a, Vector3 b) { return (a - b).magnitude < _d; }
        /// <summary>
        /// A constant hash keeps hashing from separating vectors that Equals treats as equal.
        /// </summary>
        public int GetHashCode(Vector3 v) { return 0; }
    }
}
