/*
 * A hovering, physics-driven player bot. Update reads a Rewired player's sticks, keyboard axes and
 * buttons and turns them into a movement vector, an eye state and emote effects. FixedUpdate then
 * raycasts down for ground, keeps the body hovering upright and applies that vector as forces.
 * Trigger callbacks registered in init react to goal circles, pressure plates, telepads, spikes,
 * pickups and decal selectors, and pass colors and tags on to the parent room. Timers shared by
 * Update and FixedUpdate (spawn, teleport, circle buffer, fall-off) decide what each step may do,
 * and die() ends a life and switches the engine state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chooses which axis pair Update reads for movement ("Move" or "Alt"). It also chooses which
/// shoulder button cycles hats in decal mode or pivots the camera in play.
/// </summary>
public enum CONTROLSTICK { left, right }
/// <summary>
/// Chooses the keyboard axis pair Update falls back to when the chosen stick gives no movement.
/// </summary>
public enum KEYSET { wasd, arrows }

public class GE_PlayerBase : GE_BaseLevelObject
{
    public static Dictionary<int, int> playerUserPairs;

    // Rewired
    protected Rewired.Player _rewiredPlayer;

    /// <summary>
    /// Hidden from the inspector; Update switches on this to pick the stick axes and the shoulder
    /// button.
    /// </summary>
    [HideInInspector]
    public CONTROLSTICK controlStick;
    [HideInInspector]
    public KEYSET keyset;

    // Internal
    private bool _isDead;
    /// <summary>
    /// Counts down in Update. While above 0.1, die() ignores deaths. While still non-negative,
    /// movement blends in at only 0.1% per step. Fall-off is flagged only once it is negative.
    /// </summary>
    private float _spawnTimer = 0.5f;
    /// <summary>
    /// Seconds since speed last went above 0.1; past 10 the eyes turn bored.
    /// </summary>
    private float _idleTimer;
    /// <summary>
    /// Eyes stay closed until this passes 0.6. init adds a random 0–0.3 s head start, so bots
    /// spawned together open their eyes at different moments.
    /// </summary>
    private float _lifeTimer;
    /// <summary>
    /// Rises by one per voice press and is multiplied by 0.98 every Update; when it goes above 6,
    /// the bot dies.
    /// </summary>
    private float _botNoiseBuffer;
    /// <summary>
    /// Time spent moving at a speed between 1 and 15; after 0.5 s the eyes go partial.
    /// </summary>
    private float _sneakBuffer;
    /// <summary>
    /// Set at random when a roll above 0.999 comes up in Update, and lasts up to 4 s of nervous
    /// eyes.
    /// </summary>
    private bool _randomlyNervous;
    private float _randomlyNervousTimer;

    public List<GE_PlayerEye> eyes;

    List<string> _voiceSFX = new List<string> { "botvoice_a", "botvoice_b", "botvoice_c", "botvoice_d", "botvoice_e", "botvoice_f", "botvoice_g", "botvoice_h" };

    public float idleTimer { get { return _idleTimer; } }

    /// <summary>
    /// True when the last controller used was the keyboard. Update then snaps horizontal input to
    /// -1, 0 or 1, so key presses reach the ±0.95 threshold for cycling decals.
    /// </summary>
    public static bool usingKeyboard { get { return AppMain.instance.lastController == "Keyboard"; } }

    // Collision
    public bool isStandingOnCircle = false;
    /// <summary>
    /// Set to 1 on each valid goal-circle contact and reduced by 1 every FixedUpdate. The first
    /// FixedUpdate that finds it negative turns the light off and leaves the circle, which happens
    /// on the third step without a refresh (1 → 0 → -1).
    /// </summary>
    private float _onCircleBuffer;

    // Physics
    public Rigidbody rb;

    // Teleportation
    private float _teleportationDuration = 0.66f;
    /// <summary>
    /// Set to _teleportationDuration (0.66) when a telepad fires, then counts down. While above
    /// zero the model is hidden. While above half (0.33), acceleration is held at zero and die() is
    /// ignored.
    /// </summary>
    private float _teleportProgress;

    // Decals
    private float decalSelectBuffer;

    // Movement
    private float _topSpeedBoost;
    /// <summary>
    /// Ramp from 0 to 1 that multiplies movement. A teleport resets it to 0, and moveAndStabalize
    /// grows it back each step.
    /// </summary>
    private float _movementAccel = 1f;
    /// <summary>
    /// Rebuilt from input or UI wandering in every Update and used as the drive direction by
    /// moveAndStabalize in FixedUpdate.
    /// </summary>
    private Vector3 _movementVector = Vector3.zero;

    // Model
    public GameObject playerModel;
    public GameObject activationLight;

    // Hover
    private float _hoverHeightBase = 0.5f;
    /// <summary>
    /// Added to the base hover height. Holding ActionCircle pulls it toward -0.5, and
    /// moveAndStabalize eases it back toward 0.
    /// </summary>
    private float _hoverHeightMod;

    // Upforce 
    public float upforceMultiplier = 10f;
    /// <summary>
    /// Added to upforceMultiplier for the hover force. boostHoverStrength raises it to 1000, and
    /// each grounded FixedUpdate removes a quarter of it.
    /// </summary>
    public float upforceMultiplierBoost = 1f;

    // Stabalizer
    public float stabalizationMultiplier = 10f;

    // Emote Rights
    protected bool _requireLeftTrigger;
    /// <summary>
    /// Along with _requireLeftTrigger, this marks control as asleep in Update unless the matching
    /// trigger is held. Protected so derived classes can choose which trigger wakes a bot.
    /// </summary>
    protected bool _requireRightTrigger;

    // Emote Blockers
    protected bool _blockByLeftTrigger;
    /// <summary>
    /// Along with _blockByLeftTrigger, this marks control as asleep in Update while the matching
    /// trigger is held.
    /// </summary>
    protected bool _blockByRightTrigger;

    // Emote Rights
    protected bool _requireLeftShift;
    /// <summary>
    /// The keyboard counterparts of the trigger requirements, checked only when the stick produced
    /// no movement.
    /// </summary>
    protected bool _requireRightShift;

    // Emote Blockers
    protected bool _blockByLeftShift;
    /// <summary>
    /// Keyboard blockers. In Update the first failing shift rule in the else-if chain disables
    /// keyboard movement.
    /// </summary>
    protected bool _blockByRightShift;

    /// <summary>
    /// When set, die() returns at once, and nothing in this class clears it.
    /// </summary>
    private bool _invincible;

    /// <summary>
    /// Keeps the triangle spin from reversing on every frame. The direction flips once per press
    /// and stays fixed while the button is held.
    /// </summary>
    private bool _tFlip;
    private float _tDir = 1f;

    /// <summary>
    /// Cleared by disengageControl and set by engageControl; it gates stick and keyboard movement,
    /// except in decal mode.
    /// </summary>
    private bool _canMove = true;

    private GE_TeleporterFX _teleFXA;
    private GE_TeleporterFX _teleFXB;

    /// <summary>
    /// Result of the last ground raycast in FixedUpdate; exposed through isOnGround.
    /// </summary>
    private bool _onGround = true;

    /// <summary>
    /// Set once the bot has been off the ground for more than 0.5 s after spawning. Nothing in this
    /// class clears it, so the bot beeps and dies 1.75 s later.
    /// </summary>
    private bool _fellOff;
    private float _fellOffTimer = 0f;
    private float _fellOffDeathTimer;

    /// <summary>
    /// Timing and pitch of the fall-off beeps. Each beep shortens the interval by 10% and raises
    /// the pitch by 0.1.
    /// </summary>
    private float _fellOffBeepTimer;
    private float _fellOffBeepInterval = 0.25f;
    private float _fellOffBeepPitch = 1f;
    /// <summary>
    /// Keeps the activation light on for 0.07 s per beep.
    /// </summary>
    private float _fellOffBeepLightTimer;

    /// <summary>
    /// Surface point the hover height is measured from. checkGroundCollision rewrites it on every
    /// FixedUpdate.
    /// </summary>
    private Vector3 _downwardHitPoint = new Vector3(0f, 0.5f, 0f);
    /// <summary>
    /// Level object found under the bot by the last ground raycast, or null.
    /// </summary>
    private GE_BaseLevelObject _downwardHitObject;

    /// <summary>
    /// When true, Update moves the rigidbody by however far the object underneath moved, so the bot
    /// rides along with platforms.
    /// </summary>
    private bool _transferMotionFromCurrentObject;
    /// <summary>
    /// Position of the object underneath on the previous frame, used to get its per-frame movement.
    /// </summary>
    private Vector3 _lastDownwardHitObjectPosition;

    private bool _isInUI;
    private bool _uiWanderEnabled;
    private bool _uiDecalMode;
    /// <summary>
    /// Eye state shown in decal mode. SetDecalEyeMode rerolls it once _decalEyeTimer reaches
    /// _decalEyeTargetTime.
    /// </summary>
    private EYE_STATE _decalModeEyeState = EYE_STATE.open;
    private float _decalEyeTimer;
    private float _decalEyeTargetTime;

    /// <summary>
    /// Random idle turning in decal mode. The bot eases toward a target yaw and pitch at
    /// _decalRotateRate and sometimes rests before picking a new target.
    /// </summary>
    private float _decalRotateTargetY;
    private float _decalRotateRate = 0.01f;
    private bool _decalRotateResting;
    private float _decalRotateRestStart;
    private float _decalRotateRestTime;
    private float _decalRotateTargetX;

    /// <summary>
    /// Repeat delay for cycling decals with the stick. It is set to 0.5 s after each cycle and
    /// forced to -1 when horizontal movement is zero, so the next push acts at once.
    /// </summary>
    private float _uiDecalRapidBuffer;

    /// <summary>
    /// Wander target and the time until a new one is picked, used only while in UI with wandering
    /// on.
    /// </summary>
    private Vector3 _uiRoamPosition;
    private float _uiRoamTimer;

    /// <summary>
    /// Static, so it is shared by all bots. Indexed by Rewired player id, each entry holds the
    /// interaction color of the bot that last claimed emotes for that controller. Only that bot
    /// responds to emote buttons.
    /// </summary>
    private static List<int> _emoteControlByColor = new List<int> { 1, 2, 3, 4, 5 };

    /// <summary>
    /// False while the trigger or shift rules put this bot to sleep. Sleep closes its eyes, lowers
    /// its light and blocks emotes.
    /// </summary>
    private bool _controlAwake = true;
    /// <summary>
    /// Lets a bot claim emote control only once when it wakes from sleep, not on every frame.
    /// </summary>
    private bool _emoteTriggerSwap;

    /// <summary>
    /// Beam created by addWinBeam; Update grows its scale toward one.
    /// </summary>
    private MGBaseObject _winBeam;

    /// <summary>
    /// While set, Update negates the movement vector after reading input.
    /// </summary>
    private bool _controlsAreReversed;

    /// <summary>
    /// A duplicate bot's death does not switch the engine to the fail state.
    /// </summary>
    public bool isDupeBot;

    /// <summary>
    /// Light that sinks to lightDropAmount while control is asleep and returns to its starting
    /// height (_lightNormalY) when awake.
    /// </summary>
    public Transform lightTransform;
    public float lightDropAmount = 1f;
    private float _lightNormalY;

    public bool isActiveBot;
    /// <summary>
    /// Set in Update once d-pad dancing has lasted more than 0.5 s.
    /// </summary>
    public bool isDancing;

    /// <summary>
    /// Time of the last d-pad dance input, and how long dancing has gone on.
    /// </summary>
    private float lastDPadTime;
    private float dancingTime;

    /// <summary>
    /// True while a shoulder button steers the room camera pivot instead of moving the bot.
    /// </summary>
    private bool _pivotingCamera;

    /// <summary>
    /// A pushing force that fades out, applied in moveAndStabalize and set by ApplyDecayingForce.
    /// </summary>
    private Vector3 _decayingForceDirection;
    private float _decayingForceMagnitude;
    private float _decayingForceRate;

    /// <summary>
    /// Starts at -2, which matches neither a stored index nor -1 (no hat), so the first SetHatIndex
    /// or AssignHat call always gets through its unchanged-index check.
    /// </summary>
    [HideInInspector]
    public int hatIndex = -2;
    public Transform hatAttachPoint;
    [HideInInspector]
    public Transform currentHatObject;
    [HideInInspector]
    public GE_HatPickup currentHatPickup;
    /// <summary>
    /// Renderers that are shown only when no hat is worn.
    /// </summary>
    [SerializeField]
    public List<MeshRenderer> hatHiddenParts;

    #region Overrides

    /// <summary>
    /// Passed to the decal list and the death count, so decals and deaths belong to a user.
    /// </summary>
    public int userId;

    /// <summary>
    /// Goal circle the bot last entered. Cleared when _onCircleBuffer runs out or when a different
    /// circle is entered.
    /// </summary>
    public GE_GoalCircle currentGoalCircle;

    /// <summary>
    /// Name of the decal texture last applied; reset to empty when the choice is -1.
    /// </summary>
    public string currentDecalName = string.Empty;

    private bool onDecalSelector;

    /// <summary>
    /// Time spent standing on another bot; after 1.5 s a carry voice line is tried.
    /// </summary>
    private float carryTimer;

    /// <summary>
    /// Connects the bot to the engine. Each registerTriggerType pairs a level object type with the
    /// callback run on contact. The controller-count event reruns setupController.
    /// </summary>
    public override void init()
    {
        base.init();

        AppMain.OnControllerNumChanged += controllerNumChanged;

        // The "player" layer is the only layer in getStabalizationMaskInverse, so other bots'
        // downward RaycastAll calls can find this bot as something to stand on.
        gameObject.layer = LayerMask.NameToLayer("player");

        registerTriggerType(typeof(GE_Spike), spikeCollision);
        registerTriggerType(typeof(GE_GoalCircle), goalCircleCollision);
        registerTriggerType(typeof(GE_PressurePlate), pressurePlateCollision);
        registerTriggerType(typeof(GE_Telepad), telepadCollision);
        registerTriggerType(typeof(GE_SecretPickup), secretPickupCollision);
        registerTriggerType(typeof(GE_FinalLevelTrigger), finalLevelTriggerCollision);
        registerTriggerType(typeof(GE_DecalSelector), decalSelectorCollision);
        registerTriggerType(typeof(GE_HatPickup), HatPickupCollision);

        _lifeTimer += UnityEngine.Random.value * 0.3f;

        // Stores the light's resting height so it can return there after being lowered during
        // sleep.
        _lightNormalY = lightTransform.localPosition.y;
    }

    /// <summary>
    /// Claims emote buttons on this controller for this bot's color. It is called when the bot
    /// moves faster than 0.1 or wakes from sleep.
    /// </summary>
    private void takeEmoteControl()
    {
        if (_rewiredPlayer != null)
        {
            _emoteControlByColor[_rewiredPlayer.id] = (int)interactionColor;
        }
    }

    /// <summary>
    /// True only if the last emote claim on this controller came from this bot's color.
    /// </summary>
    private bool hasEmoteControl
    {
        get
        {
            if (_rewiredPlayer != null && _emoteControlByColor[_rewiredPlayer.id] == (int)interactionColor)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Applies the stored hat index for this color (default -1, no hat), then the stored decal.
    /// </summary>
    public override void secondaryInit()
    {
        base.secondaryInit();

        SetHatIndex(UserDataManager.PrimaryUser.GetInt("hatIndex" + interactionColor.ToString(), -1));

        dispenseFace();
    }

    /// <summary>
    /// Any assignment, true or false, turns wandering on and restarts the roam timer at 1–4.5 s
    /// from the current position. Wandering itself runs only while the flag is true.
    /// </summary>
    public bool isInUI
    {
        get { return _isInUI; }
        set
        {
            _isInUI = value;

            _uiWanderEnabled = true;

            _uiRoamPosition = transform.position;
            _uiRoamTimer = 1f + UnityEngine.Random.value * 3.5f;
        }
    }

    /// <summary>
    /// Switches into decal-preview mode. Wandering stops, rotation starts in a rest of 1 or 2 s
    /// (integer Random.Range excludes the maximum), eyes are randomized and movement is disengaged.
    /// </summary>
    public void setDecalMode()
    {
        _uiWanderEnabled = false;
        _uiDecalMode = true;
        _decalRotateResting = true;

        _decalRotateRestStart = Time.unscaledTime - _decalRotateRestTime;
        _decalRotateRestTime = UnityEngine.Random.Range(1, 3);

        SetDecalEyeMode();

        // Eyes are forced open after the random pick, so the preview starts open until the first
        // eye timer runs out.
        _decalModeEyeState = EYE_STATE.open;

        disengageControl();
    }

    /// <summary>
    /// Casts a random float in the 0–9 range to EYE_STATE. The next change comes after a whole
    /// number of seconds from 1 to 4.
    /// </summary>
    private void SetDecalEyeMode()
    {
        _decalModeEyeState = (EYE_STATE)(int)UnityEngine.Random.Range(0f, 9f);
        _decalEyeTargetTime = UnityEngine.Random.Range(1, 5);

        _decalEyeTimer = 0f;
    }

    public void setInvincible()
    {
        _invincible = true;
    }

    /// <summary>
    /// Creates the beam nearly flat on x (0.001). Update then closes 5% of the gap to full scale
    /// each frame, and the mesh color is multiplied by this bot's colorRef.
    /// </summary>
    public void addWinBeam()
    {
        _winBeam = createObj(DSAssets.instance.fxPrefabs.winBeam);
        _winBeam.LPZ();

        _winBeam.transform.localRotation = Quaternion.identity;
        _winBeam.transform.localScale = new Vector3(.001f, 1f, 1f);

        MeshFilter _mf = _winBeam.gameObject.GetComponentInChildren<MeshFilter>();

        if (_mf != null)
        {
            MGMeshUtil.multiplyMeshColor(_mf, colorRef);
        }
    }

    /// <summary>
    /// Blocks stick and keyboard movement, though decal mode still reads the stick.
    /// </summary>
    public void disengageControl()
    {
        _canMove = false;
    }

    public void engageControl()
    {
        _canMove = true;
    }

    /// <summary>
    /// Empty hook that derived classes override to bind controls. controllerNumChanged calls it
    /// only when a Rewired player exists.
    /// </summary>
    public virtual void setupController(int numControllersActive)
    {
    }

    public bool isOnGround
    {
        get { return _onGround; }
    }

    public bool isDead
    {
        get { return _isDead; }
    }

    /// <summary>
    /// The movement vector is negated after all input is read, so this affects sticks, keys and
    /// camera pivot direction.
    /// </summary>
    public void reverseControls()
    {
        _controlsAreReversed = true;
    }

    public void unReverseControls()
    {
        _controlsAreReversed = false;
    }

    #endregion

    #region Callbacks
    private void controllerNumChanged(int numControllers)
    {
        if (_rewiredPlayer != null)
        {
            setupController(numControllers);
        }
    }

    /// <summary>
    /// Works only on a circle of the same color within the circle's horizontal distanceCheck
    /// (height is ignored). PlayerEntered is called first, then any other circle held before is
    /// left. Sound, rumble and triggering follow only if the circle reports this bot as its
    /// currentPlayer.
    /// </summary>
    private void goalCircleCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
    {
        if (interactionColor == otherObj.interactionColor)
        {
            float _d = (new Vector3(otherObj.x, 0f, otherObj.z) - new Vector3(x, 0f, z)).magnitude;
            if (_d < otherObj.distanceCheck)
            {
                GE_GoalCircle _goalCircle = otherObj as GE_GoalCircle;

                _goalCircle.PlayerEntered(this);
                if (_goalCircle != currentGoalCircle && currentGoalCircle != null)
                {
                    currentGoalCircle.PlayerLeft(this);
                }

                currentGoalCircle = _goalCircle;

                if (_goalCircle != null && _goalCircle.currentPlayer == this)
                {
                    // Sound and rumble play only on the first frame of standing; later frames just
                    // refresh the buffers.
                    if (!isStandingOnCircle)
                    {
                        PlaySound(UnitySheetsData.Sound.lightOn, 0.97f + UnityEngine.Random.value * 0.06f);

                        RumbleController(0.15f, 0.2f);
                    }

                    // Called on every valid contact frame, together with the 1.0 circle buffer and
                    // 0.1 circle activation buffer that keep the state alive.
                    parentRoom.triggerByColor(interactionColor);
                    _onCircleBuffer = 1f;
                    _goalCircle.activationBuffer = 0.1f;
                    isStandingOnCircle = true;
                }
            }
        }
    }

    /// <summary>
    /// Locks the bot in place as if on a circle and turns off every child collider, so it no longer
    /// collides with anything.
    /// </summary>
    private void finalLevelTriggerCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
    {
        _onCircleBuffer = 1f;
        isStandingOnCircle = true;

        disengageControl();

        Collider[] _cs = GetComponentsInChildren<Collider>();

        foreach (Collider _c in _cs)
        {
            _c.enabled = false;
        }
    }

    /// <summary>
    /// Needs the same color and horizontal distance. The plate is marked pressed only while its
    /// color is not yet triggered, but the room color trigger fires on every contact, and a
    /// non-empty triggerTag fires even for the "none" color.
    /// </summary>
    private void pressurePlateCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
    {
        if (interactionColor == otherObj.interactionColor)
        {
            float _d = (new Vector3(otherObj.x, 0f, otherObj.z) - new Vector3(x, 0f, z)).magnitude;
            if (_d < otherObj.distanceCheck)
            {
                if (interactionColor != INTERACTION_COLOR.none)
                {
                    if (!parentRoom.IsColorTriggered(interactionColor))
                    {
                        (otherObj as GE_PressurePlate).SetPressed();
                    }

                    parentRoom.triggerByColor(interactionColor);
                }
                if (triggerTag != string.Empty)
                {
                    parentRoom.triggerByTag(triggerTag, false);
                }
            }
        }
    }

    /// <summary>
    /// Accepts telepads of the bot's color or of no color. The pad is skipped if it equals
    /// lastTeleporterInContact, and FixedUpdate clears that once the bot is about 0.87 units away,
    /// so an arrival pad does not fire again right away.
    /// </summary>
    private void telepadCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
    {
        if (interactionColor == otherObj.interactionColor || otherObj.interactionColor == INTERACTION_COLOR.none)
        {
            float _d = (new Vector3(otherObj.x, 0f, otherObj.z) - new Vector3(x, 0f, z)).magnitude;
            if (_d < otherObj.distanceCheck)
            {
                GE_Telepad _tele = otherObj as GE_Telepad;
                if (_tele != null && lastTeleporterInContact != _tele)
                {
                    // Hides the model for 0.66 s; both effects last 0.1 s longer so they cover the
                    // whole hidden time.
                    _teleportProgress = _teleportationDuration;

                    if (_teleFXA != null)
                    {
                        _teleFXA.destruct();
                    }
                    _teleFXA = parentRoom.createObj<GE_TeleporterFX>(DSAssets.instance.fxPrefabs.teleFX);
                    _teleFXA.name = "teleFX_A";
                    _teleFXA.setup(colorRef);
                    _teleFXA.transform.position = playerModel.transform.position;
                    _teleFXA.fxDuration = _teleportProgress + 0.1f;
                    _teleFXA.linkedPlayer = this;
                    _movementAccel = 0f;

                    // Effect A is placed before teleport() at the departure point, and effect B
                    // after it at the arrival point with its beam reversed. Swapping the order
                    // would place both at the same spot.
                    _tele.teleport(this);

                    if (_teleFXB != null)
                    {
                        _teleFXB.destruct();
                    }
                    _teleFXB = parentRoom.createObj<GE_TeleporterFX>(DSAssets.instance.fxPrefabs.teleFX);
                    _teleFXB.name = "teleFX_B";
                    _teleFXB.setup(colorRef);
                    _teleFXB.transform.position = playerModel.transform.position;
                    _teleFXB.beamDirection = -1f;
                    _teleFXB.fxDuration = _teleportProgress + 0.1f;
                    _teleFXB.linkedPlayer = this;
                }
            }
        }
    }

    /// <summary>
    /// Gives the texture that would come next without storing it. The index wraps to -1 (no decal)
    /// at the end: with 3 decals, choice 2 gives 3, which is at least 3, so -1 is used.
    /// </summary>
    public Texture GetNextDecal()
    {
        int _i = GE_Settings.getDecalChoice(interactionColor);
        _i++;


        if (_i >= DSAssets.instance.botDecalsLink.Count(userId, interactionColor))
        {
            _i = -1;
        }

        return DSAssets.instance.botDecalsLink.GetDecal(_i, interactionColor);
    }

    /// <summary>
    /// Works for any color within distanceCheck. While the bot stays on the selector,
    /// decalSelectBuffer (reset to 1, counted down in Update) lets the decal move forward about
    /// once per second.
    /// </summary>
    private void decalSelectorCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
    {
        float _d = (new Vector3(otherObj.x, 0f, otherObj.z) - new Vector3(x, 0f, z)).magnitude;
        if (_d < otherObj.distanceCheck)
        {
            GE_DecalSelector _decalSelector = otherObj as GE_DecalSelector;
            if (_decalSelector != null)
            {
                if (!onDecalSelector)
                {
                    onDecalSelector = true;
                }

                if (decalSelectBuffer < 0f)
                {
                    cycleDecal(1);
                    MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.pickup);
                    dispenseFace();

                    decalSelectBuffer = 1f;
                }

                _decalSelector.activationBuffer = 0.1f;
                _decalSelector.SetPlayer(interactionColor);
            }
        }
    }

    /// <summary>
    /// Gives a light rumble on contact while the bot is moving; ignored while in UI.
    /// </summary>
    private void playerCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj, ContactPoint point)
    {
        if (_isInUI)
        {
            return;
        }

        if (_movementVector.magnitude > 0f)
        {
            RumbleController(0.05f, 0.2f);
        }
    }

    /// <summary>
    /// Applies the stored decal choice. -1 clears the texture and name. A choice below -1 or at or
    /// beyond the count leaves the current texture unchanged.
    /// </summary>
    public void dispenseFace()
    {
        if (GE_Settings.getDecalChoice(interactionColor) == -1)
        {
            currentDecalName = string.Empty;

            setDecalTex(null);
            return;
        }

        if (DSAssets.instance.botDecalsLink.Count(userId, interactionColor) <= GE_Settings.getDecalChoice(interactionColor) || GE_Settings.getDecalChoice(interactionColor) < -1)
        {
            return;
        }

        Texture _decal = DSAssets.instance.botDecalsLink.GetDecal(GE_Settings.getDecalChoice(interactionColor), interactionColor);

        if (_decal)
        {
            currentDecalName = _decal.name;
        }

        setDecalTex(_decal);
    }

    /// <summary>
    /// Sets _DecalTex only on child renderers whose shared material uses the bot shader. Reading
    /// .material gives each renderer its own material instance, so other bots sharing the material
    /// are not changed.
    /// </summary>
    private void setDecalTex(Texture t)
    {
        if (gameObject == null)
        {
            return;
        }

        MeshRenderer[] _mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
        if (_mrs == null || (_mrs != null && _mrs.Length == 0))
        {
            return;
        }

        foreach (MeshRenderer _mr in _mrs)
        {
            if (_mr == null)
            {
                continue;
            }

            if (_mr.sharedMaterial.shader == DSAssets.instance.botShader)
            {
                _mr.material.SetTexture("_DecalTex", t);
            }
        }
    }

    /// <summary>
    /// Passes this bot to the pickup, which handles collection itself.
    /// </summary>
    private void secretPickupCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
    {
        GE_SecretPickup _sp = otherObj as GE_SecretPickup;
        if (_sp != null)
        {
            _sp.OnCollection(this);
        }
    }

    /// <summary>
    /// Remembers the last hat pickup, so staying on the same pickup does not collect it on every
    /// contact frame.
    /// </summary>
    private void HatPickupCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
    {
        GE_HatPickup _hp = otherObj as GE_HatPickup;
        if (_hp == currentHatPickup)
        {
            return;
        }

        if (_hp != null)
        {
            currentHatPickup = _hp;

            _hp.OnCollection(this);
        }
    }

    /// <summary>
    /// Only active spikes of another color kill. The spike voice line is tried only when the
    /// level's VO type is TRIGGER_SPIKES.
    /// </summary>
    private void spikeCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
    {
        GE_Spike _spike = otherObj as GE_Spike;
        if (_spike != null && _spike.spikesActive && interactionColor != otherObj.interactionColor)
        {
            die();

            if (GE_Engine.instance.currentRoom.level.voType == DLevel.eVoType.TRIGGER_SPIKES)
            {
                GE_Engine.instance.currentRoom.TryPlayTriggerVO();
            }
        }
    }

    /// <summary>
    /// Contains only the "player" layer and is used for the RaycastAll that looks for other bots
    /// underneath.
    /// </summary>
    protected virtual LayerMask getStabalizationMaskInverse()
    {
        string[] _layerNames = { "player" };

        return LayerMask.GetMask(_layerNames);
    }

    /// <summary>
    /// Layers the ground ray may hit: solid geometry, player layers and color-only layers.
    /// </summary>
    protected virtual LayerMask getStabalizationMask()
    {
        string[] _layerNames = { "solid", "player", "playerRed", "playerBlue", "playerYellow", "playerGreen", "redOnly", "blueOnly", "greenOnly", "yellowOnly" };

        return LayerMask.GetMask(_layerNames);
    }
    #endregion

    #region Sensors and Ground Tracking

    /// <summary>
    /// Finds the surface under inPos and updates _downwardHitPoint and _downwardHitObject. With
    /// nothing found, the point sits 50 below the bot, so moveAndStabalize adds no upward force. It
    /// returns true only when the masked level raycast hits.
    /// </summary>
    private bool checkGroundCollision(Vector3 inPos)
    {
        // Kept so a change of object underneath can reset the motion reference below.
        GE_BaseLevelObject _lastObject = _downwardHitObject;

        _downwardHitObject = null;
        _downwardHitPoint = transform.position + new Vector3(0f, -50f, 0f);
        Ray _r = new Ray(inPos + new Vector3(0f, 0.5f, 0f), Vector3.down);

        RaycastHit _hit;
        LayerMask _m = getStabalizationMask();
        LayerMask _inverseMask = getStabalizationMaskInverse();

        // Check Other Bots
        RaycastHit[] _allHits = Physics.RaycastAll(inPos + new Vector3(0f, 0.5f, 0f), Vector3.down, 25f, _inverseMask);
        if (GE_Engine.instance != null)
        {
            foreach (RaycastHit _indHit in _allHits)
            {
                GE_PlayerBase _pb = MGTools.findComponentInParentHeirarchy<GE_PlayerBase>(_indHit.collider.gameObject, GE_Engine.instance.currentRoom.gameObject);

                if (_pb != null && _pb != this)
                {
                    // Only bots of the same color count as a surface; the point is lifted 0.1
                    // above where the ray hit them.
                    if (_pb.interactionColor == interactionColor)
                    {
                        _downwardHitPoint = _indHit.point + (Vector3.up * 0.1f);
                    }
                }
            }
        }

        // Check Level Objects
        if (Physics.Raycast(_r, out _hit, 25f, _m))
        {
            // The level hit replaces the bot hit only if it is higher, so the higher of the two
            // surfaces is used.
            if (_hit.point.y > _downwardHitPoint.y)
            {
                _downwardHitPoint = _hit.point;
            }

            // The level object may sit on the collider itself or on its parent.
            GE_BaseLevelObject _obj = _hit.collider.gameObject.GetComponent<GE_BaseLevelObject>();
            if (_obj == null)
            {
                _obj = _hit.collider.gameObject.transform.parent.GetComponent<GE_BaseLevelObject>();
            }

            if (_obj != null)
            {
                _obj.walkOn();

                // Spikes under a hovering bot are checked here through the ray, since the body may
                // never touch them.
                if (_obj is GE_Spike)
                {
                    spikeCollision(this, _obj);
                }

                _downwardHitObject = _obj;
                // Riding along is the default. It is turned off when the object has a pinned axis,
                // axis mapping or waypoint map of this bot's own color.
                _transferMotionFromCurrentObject = true;

                // Check Pinned Axis
                GE_PinnedAxis _pa = _downwardHitObject.gameObject.GetComponent<GE_PinnedAxis>()
                                    ?? _downwardHitObject.transform.parent.gameObject.GetComponent<GE_PinnedAxis>();

                if (_pa != null)
                {
                    if (_pa.interactionColor == interactionColor)
                    {
                        _transferMotionFromCurrentObject = false;
                    }
                }

                // Check Axis Mapped
                GE_AxisMapped _am = _obj.GetComponent<GE_AxisMapped>();

                if (_am != null)
                {
                    if (_am.interactionColor == interactionColor)
                    {
                        _transferMotionFromCurrentObject = false;
                    }
                }

                // Check Way Point Mapped
                GE_WayPointMap _wpm = _obj.GetComponent<GE_WayPointMap>();

                if (_wpm != null)
                {
                    if (_wpm.interactionColor == interactionColor)
                    {
                        _transferMotionFromCurrentObject = false;
                    }
                }

                // When a new object is underneath, its current position becomes the reference, so
                // the first frame on it does not shift the bot by that object's whole offset.
                if (_lastObject != _downwardHitObject)
                {
                    _lastDownwardHitObjectPosition = _downwardHitObject.transform.position;
                }
            }

            // True even if the hit collider has no level object, such as plain geometry.
            return true;
        }

        return false;
    }


    #endregion

    #region Deaths

    /// <summary>
    /// Any contact with an object of another color kills the bot.
    /// </summary>
    private void rayCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj, ContactPoint contact)
    {
        GE_BaseLevelObject _obj = otherObj;

        if (_obj != null)
        {
            if (_obj.interactionColor != interactionColor)
            {
                die();
            }
        }
    }

    /// <summary>
    /// Marks the bot dead with no effects, death count or state change; Update returns at once from
    /// then on.
    /// </summary>
    public void setDeadQuietly()
    {
        _isDead = true;
    }

    /// <summary>
    /// Ends this bot's life. It counts the death, plays sound and voice, picks the engine's next
    /// state, drops the hat, spawns debris and deactivates the object.
    /// </summary>
    public void die()
    {
        if (_invincible)
        {
            return;
        }

        // Ignored if already dead, within the first 0.4 s after spawn (the timer starts at 0.5),
        // in UI, or during the first half of a teleport.
        if (_isDead || _spawnTimer > 0.1f || _isInUI || _teleportProgress > _teleportationDuration * 0.5f)
        {
            return;
        }

        _isDead = true;

        // Deaths during the "megaSpawn" story event are not counted.
        if (GE_Engine.instance.currentRoom.currentlyActiveStoryEvent != "megaSpawn")
        {
            GE_Engine.instance.addToDeathCount(interactionColor, userId);
        }

        GE_Engine.instance.TryPlayDeathVO();

        PlaySound(UnitySheetsData.Sound.explosion, 0.9f + UnityEngine.Random.value * 0.2f);
        // In the last room of the "twoP" list, the first death takes every other living bot with
        // it. The engine then goes to the win state with finalGoodEnding false instead of failing.
        if (GE_Engine.instance.roomNum == GE_Engine.instance.roomsTotal - 1 && GE_Engine.CurrentLevelList == "twoP")
        {
            foreach (GE_PlayerBase _pb in GE_Engine.instance.currentRoom.players)
            {
                if (!_pb.isDead)
                {
                    _pb.DetachHat();
                    GE_FXManager.instance.spawnDeathJunk(_pb, _pb.colorRef, _pb.interactionColor);

                    _pb.gameObject.SetActive(false);
                    _pb.setDeadQuietly();
                }
            }

            MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.finalStoryVO, 3, true);

            GE_Engine.instance.finalFadeoutDelay = -23f;
            GE_Engine.instance.finalGoodEnding = false;
            GE_Engine.instance.SetState(ENGINESTATE.winState);
            GE_Engine.instance.currentRoom.clearStoryEventData();
        }
        else if (!isDupeBot)
        {
            GE_Engine.instance.SetState(ENGINESTATE.failState);
        }

        RumbleController(0.75f, 0.25f);
        GE_FXManager.instance.spawnDeathJunk(this, colorRef, interactionColor);

        // The hat is detached while the object is still active, so DetachHat throws it. After
        // SetActive(false), DetachHat would destroy it instead.
        DetachHat();

        gameObject.SetActive(false);
    }

    #endregion

    #region Controls

    /// <summary>
    /// Steps the stored decal choice through -1 to count-1 and wraps both ways. With 4 decals, 3+1
    /// gives 4, which becomes -1, and -1-1 gives -2, which becomes 3. Each call also unlocks the
    /// skin achievement.
    /// </summary>
    private void cycleDecal(int direction)
    {
        int _i = GE_Settings.getDecalChoice(interactionColor);

        CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.skinbot);

        _i += direction;
        if (_i >= DSAssets.instance.botDecalsLink.Count(userId, interactionColor))
        {
            _i = -1;
        }

        if (_i < -1)
        {
            _i = DSAssets.instance.botDecalsLink.Count(userId, interactionColor) - 1;
        }

        GE_Settings.setDecalChoice(interactionColor, _i);

        dispenseFace();
    }

    /// <summary>
    /// Stores the index without a range check. dispenseFace then leaves the texture unchanged if
    /// the index is out of range.
    /// </summary>
    public void SetDecal(int decalIndex)
    {
        GE_Settings.setDecalChoice(interactionColor, decalIndex);

        dispenseFace();
    }

    #endregion
    #region Updates

    /// <summary>
    /// Runs once per frame. In order it handles timers, teleport visibility, falling, riding
    /// platforms, input, UI wandering, eyes and the decal-mode rotation. A dead bot skips all of
    /// it.
    /// </summary>
    public override void Update()
    {
        if (_isDead)
        {
            return;
        }

        _botNoiseBuffer *= 0.98f;

        if (_winBeam != null)
        {
            _winBeam.transform.localScale += (Vector3.one - _winBeam.transform.localScale) * 0.05f;
        }

        if (decalSelectBuffer >= 0f)
        {
            decalSelectBuffer -= MGTime.deltaTime;
        }

        // Teleportation
        if (_teleportProgress > 0f)
        {
            _teleportProgress -= MGTime.deltaTime;

            playerModel.SetActive(false);
        }
        else
        {
            playerModel.SetActive(true);
        }

        if (_teleportProgress > _teleportationDuration * 0.5f)
        {
            _movementAccel = 0f;
        }

        // Movement
        if (y < -9f)
        {
            die();
        }

        // Fall-off sequence. While within one unit below the room's bottom bounds or above, the
        // bot spins, gets small random pushes and beeps faster. Intervals go 0.25, 0.225, 0.2025
        // s. It dies after 1.75 s.
        if (_fellOff)
        {
            // Below the bounds the beep timer is held at zero, so no beeps play there.
            if (transform.position.y < parentRoom.BottomBounds - 1f)
            {
                _fellOffBeepTimer = 0f;
            }
            if (_fellOffDeathTimer > 0.25f)
            {
                if (transform.position.y >= parentRoom.BottomBounds - 1f)
                {
                    if (rb != null)
                    {
                        rb.AddTorque(new Vector3(MathLib.rsplit * 100f, MathLib.rsplit * 10f, MathLib.rsplit * 100f));
                        rb.AddForceAtPosition(new Vector3(MathLib.rsplit * 0.01f, 0.05f, MathLib.rsplit * 0.01f), transform.position - (Vector3.up * 0.5f) + new Vector3(MathLib.rsplit * 0.25f, 0f, MathLib.rsplit * 0.25f));
                    }

                    _fellOffBeepTimer += MGTime.deltaTime;
                    if (_fellOffBeepTimer > _fellOffBeepInterval)
                    {
                        _fellOffBeepTimer = 0f;
                        _fellOffBeepLightTimer = 0.07f;
                        _fellOffBeepInterval *= 0.9f;

                        PlaySound(UnitySheetsData.Sound.selfDestructBeep, _fellOffBeepPitch + 1f);
                        _fellOffBeepPitch += 0.1f;
                    }
                }
            }

            _fellOffDeathTimer += MGTime.deltaTime;
            if (_fellOffDeathTimer > 1.75f)
            {
                AudioTriggerManager.Instance.explode.TryPlay();
                die();
            }
        }

        // FixedUpdate sets the light back from isStandingOnCircle, so a beep shows only as a short
        // flash.
        if (_fellOffBeepLightTimer > 0f)
        {
            activationLight.SetActive(true);

            if (activationLight.GetComponent<GE_LookPlane>() != null)
            {
                activationLight.GetComponent<GE_LookPlane>().updatePlane();
            }
        }

        _fellOffBeepLightTimer -= MGTime.deltaTime;

        // Moves the bot by the platform's movement since the last frame. Changes of 0.001 or less
        // are ignored.
        if (_downwardHitObject != null && _transferMotionFromCurrentObject)
        {
            Vector3 _diff = _downwardHitObject.transform.position - _lastDownwardHitObjectPosition;
            _lastDownwardHitObjectPosition = _downwardHitObject.transform.position;

            if (_diff.magnitude > 0.001f)
            {
                rb.MovePosition(rb.position + _diff);
            }
        }

        // Cleared every frame; with no input and no wandering, the bot gets no drive.
        _movementVector = Vector3.zero;
        _uiDecalRapidBuffer -= MGTime.deltaTime;

        // Input
        if (_rewiredPlayer != null)
        {
            bool _triangleUsed = false;
            bool _rightTriggerHeld = _rewiredPlayer.GetButton("RightTrigger");
            bool _leftTriggerHeld = _rewiredPlayer.GetButton("LeftTrigger");
            bool _allowMove = _canMove;

            // Trigger rules are checked in order and any failure makes the bot sleep. Sleep blocks
            // movement and emotes here and closes the eyes later.
            _controlAwake = true;

            if (_requireLeftTrigger && !_leftTriggerHeld)
            {
                _controlAwake = false;
            }
            if (_blockByLeftTrigger && _leftTriggerHeld)
            {
                _controlAwake = false;
            }
            if (_requireRightTrigger && !_rightTriggerHeld)
            {
                _controlAwake = false;
            }
            if (_blockByRightTrigger && _rightTriggerHeld)
            {
                _controlAwake = false;
            }

            if (!_controlAwake)
            {
                _allowMove = false;
            }

            // Outside gameplay only decal mode may move; a missing engine does not block movement.
            if (!_uiDecalMode && GE_Engine.instance != null && GE_Engine.instance.CurrentState != ENGINESTATE.gameplay)
            {
                _allowMove = false;
            }

            float _horizontal = 0f;
            bool _acted = false;

            // _horizontal is read even when movement is blocked, and later feeds decal cycling and
            // keyboard snapping.
            switch (controlStick)
            {
                case CONTROLSTICK.left:
                    if (_allowMove || _uiDecalMode)
                    {
                        _movementVector.x = _rewiredPlayer.GetAxis("Move Horizontal");
                        _movementVector.z = _rewiredPlayer.GetAxis("Move Vertical");
                    }
                    _horizontal = _rewiredPlayer.GetAxis("Move Horizontal");
                    if (_movementVector != Vector3.zero)
                    {
                        _acted = true;
                    }
                    break;
                case CONTROLSTICK.right:
                    if (_allowMove || _uiDecalMode)
                    {
                        _movementVector.x = _rewiredPlayer.GetAxis("Alt Horizontal");
                        _movementVector.z = _rewiredPlayer.GetAxis("Alt Vertical");
                    }
                    _horizontal = _rewiredPlayer.GetAxis("Alt Horizontal");
                    if (_movementVector != Vector3.zero)
                    {
                        _acted = true;
                    }
                    break;
            }

            // Keyboard
            if (_movementVector == Vector3.zero)
            {
                bool _shiftAllows = true;
                bool _leftShift = _rewiredPlayer.GetButton("leftShift");
                bool _rightShift = _rewiredPlayer.GetButton("rightShift");

                if (_requireLeftShift && !_leftShift)
                {
                    _shiftAllows = false;
                }
                else if (_requireRightShift && !_rightShift)
                {
                    _shiftAllows = false;
                }
                else if (_blockByLeftShift && _leftShift)
                {
                    _shiftAllows = false;
                }
                else if (_blockByRightShift && _rightShift)
                {
                    _shiftAllows = false;
                }

                _controlAwake = _shiftAllows;
                if (_rewiredPlayer.id > 0)
                {
                    _controlAwake = true;
                }

                // Reads as (_canMove and shift allows) or decal mode, so decal mode ignores both.
                if (_canMove && _shiftAllows || _uiDecalMode)
                {
                    if (keyset == KEYSET.wasd)
                    {
                        _movementVector.x = _rewiredPlayer.GetAxis("AD");
                        _movementVector.z = _rewiredPlayer.GetAxis("WS");
                        _horizontal = _rewiredPlayer.GetAxis("AD");
                        if (_movementVector != Vector3.zero)
                        {
                            _acted = true;
                        }
                    }
                    else if (keyset == KEYSET.arrows)
                    {
                        _movementVector.x = _rewiredPlayer.GetAxis("ArrowsHorizontal");
                        _movementVector.z = _rewiredPlayer.GetAxis("ArrowsVertical");
                        _horizontal = _rewiredPlayer.GetAxis("ArrowsHorizontal");
                        if (_movementVector != Vector3.zero)
                        {
                            _acted = true;
                        }
                    }
                }
            }

            if (usingKeyboard)
            {
                if (_horizontal < 0f)
                {
                    _horizontal = -1f;
                }
                else if (_horizontal > 0f)
                {
                    _horizontal = 1f;
                }
            }

            // Any input marks this bot as the player's active one in the engine.
            if (_acted && GE_Engine.instance != null)
            {
                GE_Engine.instance.SetActiveBotForPlayer(this);
            }

            // Negated after all input is gathered, so sticks and keys are both reversed.
            if (_controlsAreReversed)
            {
                _movementVector *= -1f;
            }

            if (Mathf.Abs(_movementVector.x) == 0f)
            {
                _uiDecalRapidBuffer = -1f;
            }

            // Decal and hat selection
            if (_uiDecalMode && _controlAwake)
            {
                if (controlStick == CONTROLSTICK.left)
                {
                    if (_rewiredPlayer.GetButtonDown("LeftShoulder"))
                    {
                        CycleHats();
                    }
                }
                else if (controlStick == CONTROLSTICK.right && _rewiredPlayer.GetButtonDown("RightShoulder"))
                {
                    CycleHats();
                }

                if (_uiDecalRapidBuffer < 0f)
                {
                    if (_rewiredPlayer.GetButtonUp("dpadRight") || _horizontal > 0.95f)
                    {
                        _uiDecalRapidBuffer = 0.5f;
                        cycleDecal(1);
                    }
                    if (_rewiredPlayer.GetButtonUp("dpadLeft") || _horizontal < -0.95f)
                    {
                        _uiDecalRapidBuffer = 0.5f;
                        cycleDecal(-1);
                    }
                }
            }

            // Camera pivot
            if (!_uiDecalMode)
            {
                bool _pivotHeld = (controlStick == CONTROLSTICK.right && _rewiredPlayer.GetButton("RightShoulder")) || (controlStick == CONTROLSTICK.left && _rewiredPlayer.GetButton("LeftShoulder"));

                if (!_pivotingCamera && _movementVector.magnitude <= 0.05f && _pivotHeld)
                {
                    _pivotingCamera = true;
                }

                if (_pivotingCamera)
                {
                    GE_RoomCamera _roomCam = GE_Engine.instance.roomCam;
                    if (!_pivotHeld)
                    {
                        _pivotingCamera = false;
                        _roomCam.targetPivot = Vector2.zero;
                    }
                    else
                    {
                        _roomCam.targetPivot = new Vector2(_movementVector.x, _movementVector.z);
                        _movementVector = Vector3.zero;
                    }
                }
            }

            // Emotes
            if (hasEmoteControl)
            {
                if (_rewiredPlayer.GetButton("ActionX") && _controlAwake)
                {
                    foreach (GE_PlayerEye _eye in eyes)
                    {
                        _eye.blink();
                    }
                    _acted = true;
                }

                if (_rewiredPlayer.GetButton("ActionCircle") && _controlAwake)
                {
                    _hoverHeightMod += (-0.5f - _hoverHeightMod) * MGTime.delta50;
                    _acted = true;
                }

                // Pitch is 1 to 4. Seven quick presses push the decaying counter above 6 and the
                // bot dies.
                if (_rewiredPlayer.GetButtonDown("ActionSquare") && _controlAwake)
                {
                    PlaySound(UnitySheetsData.Sound.botVoice, 1f + UnityEngine.Random.value * 3f);
                    _botNoiseBuffer++;
                    if (_botNoiseBuffer > 6f)
                    {
                        AudioTriggerManager.Instance.killSelf.TryPlay();
                        die();
                    }
                }

                if (_rewiredPlayer.GetButton("ActionSquare") && _controlAwake)
                {
                    activationLight.SetActive(true);

                    if (activationLight.GetComponent<GE_LookPlane>() != null)
                    {
                        activationLight.GetComponent<GE_LookPlane>().updatePlane();
                    }
                    _acted = true;
                }
            }

            // Triangle spins around y in a direction that flips each press. The d-pad tilts the
            // body with torque and counts as dancing.
            if (rb != null && hasEmoteControl)
            {
                if (_rewiredPlayer.GetButton("ActionTriangle") && _controlAwake)
                {
                    if (!_tFlip)
                    {
                        _tDir = -_tDir;
                    }
                    _tFlip = true;
                    rb.AddTorque(new Vector3(0f, 10f * _tDir, 0f));
                    _triangleUsed = true;
                    _acted = true;
                }

                // Dancing
                if (_rewiredPlayer.GetButton("dpadLeft") && _controlAwake)
                {
                    rb.AddTorque(new Vector3(0f, 0f, 50f));
                    lastDPadTime = Time.time;
                }
                if (_rewiredPlayer.GetButton("dpadRight") && _controlAwake)
                {
                    rb.AddTorque(new Vector3(0f, 0f, -50f));
                    lastDPadTime = Time.time;
                }
                if (_rewiredPlayer.GetButton("dpadUp") && _controlAwake)
                {
                    rb.AddTorque(new Vector3(50f, 0f, 0f));
                    lastDPadTime = Time.time;
                }
                if (_rewiredPlayer.GetButton("dpadDown") && _controlAwake)
                {
                    rb.AddTorque(new Vector3(-50f, 0f, 0f));
                    lastDPadTime = Time.time;
                }
            }

            if (_acted && !_isInUI)
            {
                GE_Engine.instance.SetActiveBotForPlayer(this);
            }

            // Releasing triangle allows the next press to flip direction.
            if (!_triangleUsed)
            {
                _tFlip = false;
            }

            // Dancing builds up while the last d-pad input was under 1 s ago. isDancing turns on
            // after 0.5 s, and the dancing voice is tried every frame past 2 s.
            if (Time.time - lastDPadTime < 1f)
            {
                dancingTime += MGTime.deltaTime;
            }
            else
            {
                dancingTime = 0f;
            }

            isDancing = dancingTime > 0.5f;
            if (dancingTime > 2f)
            {
                AudioTriggerManager.Instance.dancing.TryPlay();
            }
        }

        // UI Wandering
        if (_isInUI && _uiWanderEnabled)
        {
            _uiRoamTimer -= MGTime.deltaTime;
            if (_uiRoamTimer < 0f)
            {
                _uiRoamTimer = 1f + UnityEngine.Random.value * 3.5f;
                _uiRoamPosition = transform.position + new Vector3(MathLib.rsplit * 3f, 0f, MathLib.rsplit * 3f);

                if (_uiRoamPosition.x > 10f)
                {
                    _uiRoamPosition.x = 10f - UnityEngine.Random.value * 4f;
                }
                if (_uiRoamPosition.x < -2f)
                {
                    _uiRoamPosition.x = -2f + UnityEngine.Random.value * 4f;
                }
                if (_uiRoamPosition.z > 5f)
                {
                    _uiRoamPosition.z = 5f - UnityEngine.Random.value * 4f;
                }
                if (_uiRoamPosition.z < 0f)
                {
                    _uiRoamPosition.z = UnityEngine.Random.value * 4f;
                }

                _uiRoamPosition.x *= 0.85f;
                _uiRoamPosition.z *= 0.7f;
                _uiRoamPosition.x += 0.1f;
                _uiRoamPosition.z -= 0.25f;
            }

            // Moves at full unit speed toward the target until within 0.25 of it.
            if ((_uiRoamPosition - transform.position).magnitude > 0.25f)
            {
                _movementVector = (_uiRoamPosition - transform.position).normalized;
            }
        }

        // Stops once below zero, which lets movement and fall-off run fully.
        if (_spawnTimer >= 0f)
        {
            _spawnTimer -= MGTime.deltaTime;
        }

        // Eyes
        float _speed = velocity.magnitude;
        EYE_STATE _eyeState = EYE_STATE.open;

        if (_uiDecalMode)
        {
            // Uses unscaled time, so the preview eyes keep changing when the game's time scale is
            // paused.
            _decalEyeTimer += MGTime.deltaTimeUnscaled;
            if (_decalEyeTimer >= _decalEyeTargetTime)
            {
                SetDecalEyeMode();
            }
            _eyeState = _decalModeEyeState;
        }
        else
        {
            _lifeTimer += MGTime.deltaTime;
            if (_lifeTimer < 0.6f)
            {
                _eyeState = EYE_STATE.closed;
            }

            _idleTimer += MGTime.deltaTime;
            if (_speed > 0.1f)
            {
                _idleTimer = 0f;
                // Moving claims emote control for this bot on its controller.
                takeEmoteControl();
            }

            if (_idleTimer > 10f)
            {
                _eyeState = EYE_STATE.bored;
            }
            else
            {
                if (UnityEngine.Random.value > 0.999f)
                {
                    _randomlyNervous = true;
                    _randomlyNervousTimer = UnityEngine.Random.value * 4f;
                }

                if (_randomlyNervous)
                {
                    _randomlyNervousTimer -= MGTime.deltaTime;
                    if (_randomlyNervousTimer < 0f)
                    {
                        _randomlyNervous = false;
                    }
                    _eyeState = EYE_STATE.nervious;
                }
            }
        }

        if (_speed > 1f && _speed < 15f)
        {
            _sneakBuffer += MGTime.deltaTime;
            if (_sneakBuffer > 0.5f)
            {
                _eyeState = EYE_STATE.@partial;
            }
        }
        else
        {
            _sneakBuffer = 0f;
        }

        // Asleep, the light sinks toward lightDropAmount at one unit per second. Waking claims
        // emotes once and raises the light back to its stored height.
        if (!_controlAwake)
        {
            _eyeState = EYE_STATE.closed;
            lightTransform.localPosition = Vector3.MoveTowards(lightTransform.localPosition, new Vector3(lightTransform.localPosition.x, lightDropAmount, lightTransform.localPosition.z), MGTime.deltaTime);
            _emoteTriggerSwap = false;
        }
        else
        {
            if (!_emoteTriggerSwap)
            {
                _emoteTriggerSwap = true;
                takeEmoteControl();
            }
            lightTransform.localPosition = Vector3.MoveTowards(lightTransform.localPosition, new Vector3(lightTransform.localPosition.x, _lightNormalY, lightTransform.localPosition.z), MGTime.deltaTime);
        }

        if (_rewiredPlayer != null && hasEmoteControl)
        {
            if (_rewiredPlayer.GetButton("ActionCircle") && _controlAwake)
            {
                _eyeState = EYE_STATE.strain;
            }
            if (_rewiredPlayer.GetButton("ActionTriangle") && _controlAwake)
            {
                _eyeState = EYE_STATE.squint;
            }
            if (_rewiredPlayer.GetButton("ActionSquare") && _controlAwake)
            {
                _eyeState = EYE_STATE.freight;
            }
        }

        setEyeState(_eyeState);

        // Decal mode rotation
        if (_uiDecalMode)
        {
            if (_decalRotateResting && Time.unscaledTime - _decalRotateRestStart >= _decalRotateRestTime)
            {
                _decalRotateResting = false;
            }

            Vector3 _euler = transform.localEulerAngles;
            Quaternion _rotation = transform.localRotation;

            if (!_decalRotateResting && _euler.y - _decalRotateTargetY <= 0.1f && _euler.x - _decalRotateTargetX <= 0.1f)
            {
                if (UnityEngine.Random.value > 0.5f)
                {
                    _decalRotateResting = true;
                    _decalRotateRestStart = Time.unscaledTime;
                    _decalRotateRestTime = UnityEngine.Random.Range(3, 6);
                }

                _decalRotateTargetY = UnityEngine.Random.Range(0, 20);
                if (UnityEngine.Random.value > 0.5f)
                {
                    _decalRotateTargetY = 360f - _decalRotateTargetY;
                }

                _decalRotateTargetX = UnityEngine.Random.Range(0, 5);
                if (UnityEngine.Random.value > 0.5f)
                {
                    _decalRotateTargetX = 360f - _decalRotateTargetX;
                }

                _decalRotateRate = UnityEngine.Random.Range(1, 10);
            }

            // Lerps toward the target using unscaled time multiplied by the speed, so it keeps
            // turning when the time scale is paused.
            _rotation = Quaternion.Lerp(_rotation, Quaternion.Euler(_decalRotateTargetX, _decalRotateTargetY, 0f), MGTime.deltaTimeUnscaled * _decalRotateRate);
            transform.localRotation = _rotation;
        }
    }

    private void setEyeState(EYE_STATE eyeState)
    {
        foreach (GE_PlayerEye _eye in eyes)
        {
            _eye.setState(eyeState);
        }
    }

    /// <summary>
    /// Raises the upward boost sharply for a moment. The force is still capped at 100: a 0.3 gap ×
    /// (10 + 1000) = 303, which is cut to 100.
    /// </summary>
    public void boostHoverStrength()
    {
        upforceMultiplierBoost = 1000f;
    }

    /// <summary>
    /// Called from FixedUpdate only while grounded and not fallen off. It applies hover lift,
    /// vertical damping, upright torque, spin damping, drive toward the movement vector, horizontal
    /// drag and any decaying push.
    /// </summary>
    private void moveAndStabalize()
    {
        // Standing on another bot raises the hover to 0.6; after 1.5 s of carrying, the carry
        // voice is tried.
        if (_downwardHitObject is GE_PlayerBase)
        {
            _hoverHeightBase = 0.6f;

            carryTimer += MGTime.deltaTime;
            if (carryTimer > 1.5f)
            {
                AudioTriggerManager.Instance.carryMe.TryPlay();
            }
        }
        else
        {
            _hoverHeightBase = 0.5f;
            carryTimer = 0f;
        }

        // Hovering
        float _hoverHeight = _hoverHeightBase + _hoverHeightMod;
        _hoverHeightMod += (0f - _hoverHeightMod) * MGTime.delta50;

        float _targetY = _downwardHitPoint.y + _hoverHeight;
        if (y < _targetY)
        {
            // Lift grows with the gap below target, capped at 0.5. A 0.2 gap × (10 + 1) gives 2.2,
            // which is halved to 1.1 while rising.
            float _hoverForce = Mathf.Clamp(_targetY - y, 0f, 0.5f) * (upforceMultiplier + upforceMultiplierBoost);
            if (_hoverForce > 100f)
            {
                _hoverForce = 100f;
            }

            if (rb.velocity.y > 0f)
            {
                _hoverForce *= 0.5f;
            }

            rb.AddForce(Vector3.up * _hoverForce);

            // In the top third of the hover band, upward speed is damped 7× to keep the bot from
            // overshooting.
            if (y > _targetY - _hoverHeight * 0.33f)
            {
                if (rb.velocity.y > 0f)
                {
                    rb.AddForce(new Vector3(0f, -rb.velocity.y * 7f, 0f));
                }
            }
        }

        // The boost loses a quarter each step: 1000, 750, 562.5 and so on.
        upforceMultiplierBoost += (0f - upforceMultiplierBoost) * .25f;

        // Vertical Stabilzation
        rb.AddForce(new Vector3(0f, -rb.velocity.y * .5f, 0f));

        // Pointing Up
        float _stabilityMax = 0.05f;

        float _rotationMultiplier = 120f;

        // Turns the current up vector forward by a small part of the angular velocity to predict
        // the tilt. Crossing it with world up, leaned by 0.0025 per unit of velocity, gives torque
        // that rights the bot and tips it slightly into its motion.
        Vector3 _predictedUp = Quaternion.AngleAxis((rb.angularVelocity.magnitude * Mathf.Rad2Deg * _stabilityMax / _rotationMultiplier), rb.angularVelocity) * transform.up;
        Vector3 _stabTorque = Vector3.Cross(_predictedUp, Vector3.up + new Vector3(velocity.x * 0.0025f, 0f, velocity.z * 0.0025f));

        rb.AddTorque(_stabTorque * _rotationMultiplier);

        // Spin Stabilization
        rb.AddTorque(-rb.angularVelocity * 2.5f);
        rb.AddTorque(new Vector3(0f, transform.rotation.y * -50f, 0f));
        rb.AddTorque(new Vector3(0f, rb.angularVelocity.y * -3f, 0f));

        // Move
        Vector3 _moveVec = _movementVector;

        float _movementMultiplier = 35f;
        // Applies a 0.33 dead zone and a 1.15 scale: full input gives 0.67 × 1.15 ≈ 0.77, and 0.3
        // gives 0.
        float _moveScale = Mathf.Clamp(Mathf.Clamp(_movementVector.magnitude, 0f, 1f) - .33f, 0f, 1f) * 1.15f;

        // The speed boost follows the input slowly and drops 10% per step when input is near zero.
        _topSpeedBoost += (_moveScale - _topSpeedBoost) * MGTime.delta10 * 0.1f;
        if (_moveScale < 0.1f)
        {
            _topSpeedBoost *= .9f;
        }

        // How quickly acceleration recovers after a teleport: 0.025 per deltaP normally, 0.004 in
        // the Slippery challenge.
        float _moveRate = 0.025f;
        if (GE_Settings.getChallengeEnabled(ChallengeMode.Slippery))
        {
            _moveRate = 0.004f;
        }

        _movementAccel = Mathf.Clamp(_movementAccel + MGTime.deltaP * _moveRate, 0f, 1f);
        _moveVec *= (1f + _topSpeedBoost) * _movementAccel;
        _moveVec.y = 0f;

        // After spawning, velocity closes 75% of the gap to the target each step; during the spawn
        // timer only 0.1%, so a new bot barely moves.
        if (_spawnTimer < 0f)
        {
            velocity += (_moveVec * _movementMultiplier - velocity) * 0.75f;
        }
        else
        {
            velocity += (_moveVec * _movementMultiplier - velocity) * 0.001f;
        }

        // Horizontal Stabilization
        float _horizontalDrag = 20f;

        if (GE_Settings.getChallengeEnabled(ChallengeMode.Slippery))
        {
            float _mag = rb.velocity.magnitude;
            if (_mag < 2.5f)
            {
                _horizontalDrag = 1.5f;
            }
            else if (_mag < 3f)
            {
                _horizontalDrag = 3f;
            }
            else
            {
                _horizontalDrag = MathLib.Normalize(_mag, 3f, 4f, 3f, 30f, true);
            }
        }

        rb.AddForce(new Vector3(-rb.velocity.x * _horizontalDrag * MGTime.deltaP, 0f, -rb.velocity.z * _horizontalDrag * MGTime.deltaP));

        // The velocity field is applied as force, scaled by deltaP, after the drag.
        rb.AddForce(new Vector3(velocity.x * MGTime.deltaP, 0f, velocity.z * MGTime.deltaP));

        // Applies the push and lerps it toward zero at the given rate, snapping to zero below 0.1.
        if (_decayingForceMagnitude > 0f)
        {
            rb.AddForce(_decayingForceDirection * _decayingForceMagnitude);

            _decayingForceMagnitude = Mathf.Lerp(_decayingForceMagnitude, 0f, MGTime.deltaP * _decayingForceRate);
            if (_decayingForceMagnitude < 0.1f)
            {
                _decayingForceMagnitude = 0f;
            }
        }
    }

    /// <summary>
    /// Runs each physics step. In order it ages the goal-circle state, syncs the light, clears the
    /// teleporter once the bot is far enough away, checks ground, then either moves or counts time
    /// in the air.
    /// </summary>
    private void FixedUpdate()
    {
        if (_onCircleBuffer < 0f)
        {
            if (isStandingOnCircle)
            {
                PlaySound(UnitySheetsData.Sound.lightOff, 0.95f + UnityEngine.Random.value * 0.1f);

                if (currentGoalCircle != null)
                {
                    currentGoalCircle.PlayerLeft(this);
                }
                currentGoalCircle = null;
            }

            isStandingOnCircle = false;
        }

        _onCircleBuffer--;

        if (activationLight != null)
        {
            if (isStandingOnCircle)
            {
                activationLight.SetActive(true);
            }
            else
            {
                activationLight.SetActive(false);
            }
        }

        // Clear seeded tele
        if (lastTeleporterInContact != null)
        {
            // A squared distance of 0.75 is about 0.87 units.
            float _d = (new Vector3(x, 0f, z) - new Vector3(lastTeleporterInContact.x, 0f, lastTeleporterInContact.z)).sqrMagnitude;
            if (_d > 0.75f)
            {
                lastTeleporterInContact = null;
            }
        }

        _onGround = checkGroundCollision(transform.position);

        if (_onGround && !_fellOff)
        {
            _fellOffTimer = 0f;
            moveAndStabalize();
        }
        else
        {
            // Only time in the air past 0.5 s, after spawning, counts as falling off; short hops
            // reset it when ground returns.
            if (_fellOffTimer > 0.5f && _spawnTimer < 0f)
            {
                _fellOff = true;
            }

            _fellOffTimer += MGTime.deltaTime;
        }
    }

    /// <summary>
    /// Replaces any push still running instead of adding to it.
    /// </summary>
    public void ApplyDecayingForce(Vector3 direction, float magnitude, float decayRate)
    {
        _decayingForceDirection = direction;
        _decayingForceMagnitude = magnitude;
        _decayingForceRate = decayRate;
    }

    #endregion

    #region Utility

    /// <summary>
    /// Plays through the sound manager with voice -1 and the given pitch.
    /// </summary>
    protected void PlaySound(DSound sound, float inPitch = 1f)
    {
        int _voice = -1;

        MGSoundManager.instance.playSoundByName(sound, _voice, inPitch);
    }

    /// <summary>
    /// Does nothing when vibration is off in settings or no Rewired player exists. Otherwise it
    /// sets motors 0 and 1 to the same level on every joystick that supports vibration.
    /// </summary>
    protected void RumbleController(float motorLevel, float duration)
    {
        if (!GE_Settings.controllerVibration)
        {
            return;
        }

        if (_rewiredPlayer == null)
        {
            return;
        }

        foreach (Rewired.Joystick _j in _rewiredPlayer.controllers.Joysticks)
        {
            if (!_j.supportsVibration)
            {
                continue;
            }

            if (_j.vibrationMotorCount > 0)
            {
                _j.SetVibration(0, motorLevel, duration);
            }
            if (_j.vibrationMotorCount > 1)
            {
                _j.SetVibration(1, motorLevel, duration);
            }
        }
    }

    /// <summary>
    /// Uses the local user id by default; derived classes may assign another.
    /// </summary>
    protected virtual void SetUserId()
    {
        userId = UserDataManager.LocalUserId;
    }

    #endregion

    #region Hats

    /// <summary>
    /// Steps from -1 (no hat) to hatCount-1 and wraps back to -1.
    /// </summary>
    public void CycleHats()
    {
        int _newIndex = hatIndex + 1;

        if (_newIndex >= DSAssets.HatLink.hatCount)
        {
            _newIndex = -1;
        }

        SetHatIndex(_newIndex);
    }

    /// <summary>
    /// Stores the index under a key per color. AssignHat reads it back from storage, so the stored
    /// value is what decides the hat.
    /// </summary>
    public void SetHatIndex(int index)
    {
        if (hatIndex == index)
        {
            return;
        }

        UserDataManager.PrimaryUser.SetInt("hatIndex" + interactionColor.ToString(), index);

        AssignHat();
    }

    /// <summary>
    /// Does nothing when the bot is dead or the stored index equals the worn one. Otherwise it
    /// drops the old hat and shows the hidden parts for -1, or creates the new hat under the attach
    /// point, tinted for this color.
    /// </summary>
    public void AssignHat()
    {
        if (_isDead)
        {
            return;
        }

        int _newIndex = UserDataManager.PrimaryUser.GetInt("hatIndex" + interactionColor.ToString(), -1);

        if (_newIndex == hatIndex)
        {
            return;
        }

        hatIndex = _newIndex;

        if (currentHatObject != null)
        {
            DetachHat();
        }

        if (hatIndex == -1)
        {
            SetHiddenParts(true);
            return;
        }

        SetHiddenParts(false);

        currentHatObject = Instantiate(DSAssets.HatLink.GetHat(hatIndex), hatAttachPoint);
        currentHatObject.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", DSAssets.HatLink.GetHatTexture(hatIndex, interactionColor));

        if (_uiDecalMode)
        {
            currentHatObject.gameObject.layer = 8;
        }

        currentHatObject.localPosition = Vector3.zero;
        currentHatObject.localRotation = Quaternion.identity;
        currentHatObject.localScale = Vector3.one;
    }

    private void SetHiddenParts(bool active)
    {
        foreach (MeshRenderer _p in hatHiddenParts)
        {
            _p.enabled = active;
        }
    }

    /// <summary>
    /// On an inactive bot the hat is destroyed at once. Otherwise it moves to the room on the
    /// debris layer, is lifted one unit and shrunk to 0.75, gets a collider, a rigidbody, an
    /// explosion and random torque, and is destroyed after 3 s.
    /// </summary>
    public void DetachHat()
    {
        if (currentHatObject == null)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            Destroy(currentHatObject.gameObject);

            currentHatObject = null;

            return;
        }

        currentHatObject.parent = GE_Engine.instance.currentRoom.transform;
        currentHatObject.gameObject.layer = GE_PlayerGibsExploder.DEBRIS_LAYER;

        currentHatObject.transform.position += new Vector3(0f, 1f, 0f);

        currentHatObject.localScale = Vector3.one * 0.75f;

        BoxCollider _bc = currentHatObject.gameObject.AddComponent<BoxCollider>();

        Rigidbody _rb = currentHatObject.gameObject.AddComponent<Rigidbody>();

        _rb.AddExplosionForce(1000f, currentHatObject.position, 5f);
        _rb.AddTorque(MathLib.rsplit * 2500f, MathLib.rsplit * 2500f, MathLib.rsplit * 2500f);

        Destroy(currentHatObject.gameObject, 3f);

        currentHatObject = null;
    }

    #endregion
}
