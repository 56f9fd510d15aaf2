/*
 * Runs the menu UI layer as a singleton. init registers the instance, places the UI camera and
 * builds a 3D room with its own camera. It also creates a full-screen vignette, button prompts and
 * a save indicator, and subscribes to engine state changes. Screens open through overrides that
 * play a forward or back sound in the main menu state and report the screen to analytics; the
 * type-based override also rescales the vignette. Update refits the vignette when the window width
 * changes. Once the UI camera exists, it also adds colourblind, old-movie and snow camera filters
 * and switches them on or off from the current settings.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class UI_MenuSystem : MGCoreSystem
{
    /// <summary>
    /// Set at the very start of init, before base.init, so code reached from base.init can already
    /// read instance.
    /// </summary>
    private static UI_MenuSystem _instance;

    public bool UIRoomExists { get { return _deathRoom != null; } } // @NOTE Added this as a hotfix for UIRoomExists!! Will it be set properly and in time for OnPause?
    /// <summary>
    /// These static accessors read through instance, so they only work after init has run.
    /// </summary>
    public static UIO_ButtonPrompts ButtonPrompts { get { return instance.buttonPrompts; } }
    public static UIO_SaveIndicator SaveIndicator { get { return instance.saveIndicator; } }


    public Camera uiCam_maskLayers;
    public GE_DeathRoom _deathRoom;
    private GE_RoomCamera _roomCamera;
    private MGBaseObject _vignette;
    private UIO_ButtonPrompts buttonPrompts;
    private UIO_SaveIndicator saveIndicator;
    private float vignetteW2;
    private float vignetteH2;
    private float currentScreenWidth;

    // HACK - for colorblind mode
    private bool isColorblind;
    private Colorblind colorblindFilter;

    // EXTREME HACK - for old timey mode
    private bool isOldTimey;
    private CameraFilterPack_TV_Old_Movie oldTimeyFilter;

    // for slippery mode
    private bool isSlippery;
    private CameraFilterPack_3D_Snow snowFilter;

    public static UI_MenuSystem instance { get { return _instance; } }
    public MGUIScreenBase currentScreen { get { return _currentScreen; } }

    public override void init()
    {
        _instance = this;
        
        base.init();


        // On a disabled component init stops after base.init, so the camera setup, room, vignette
        // and prompts are never created.
        if (!enabled)
        {
            return;
        }

        //setup UI Camera
        _uiCamera.transform.position = new Vector3(0f, 0f, -1000f);
        // An orthographic size of 768 gives a camera view 1536 units tall.
        _uiCamera.orthographicSize = 768f;
        currentScreenWidth = Screen.width;
        MGUIScreenBase.calculateViewPortScale();


        //vignette
        GE_Engine.EngineStateChanged += RespondToEngineState;

        createUIRoom();

        _vignette = createSprite("gVignette");
        // The sprite's half-size is stored so the vignette can be rescaled later as border /
        // half-size; e.g. a rightBorder of 1024 over a half-width of 512 gives sx 2.
        vignetteH2 = _vignette.h2;
        vignetteW2 = _vignette.w2;
        _vignette.sx = MGUIScreenBase.rightBorder / vignetteW2;
        _vignette.sy = MGUIScreenBase.topBorder / vignetteH2;
        _vignette.z = -500f;

        buttonPrompts = createObj<UIO_ButtonPrompts>("Button Prompts");

        // Save indicator
        saveIndicator = createObj<UIO_SaveIndicator>("Save Indicator");
        saveIndicator.Initialise();
    }

    public void InitialiseRoster()
    {
        // The roster is made once and kept for the whole run; UIO_PlayerRoster builds its rows in
        // Awake. Later calls show it again with fresh rows.
        if (UIO_PlayerRoster.Instance == null)
        {
            createObj<UIO_PlayerRoster>("Player Roster");
        }
        else
        {
            UIO_PlayerRoster.Instance.ToggleRosterVisible(true);
        }
    }

    public void showVignette()
    {
        _vignette.gameObject.SetActive(true);
    }


    public void hideVignette()
    {
        _vignette.gameObject.SetActive(false);
    }


    void createUIRoom()
    {

        _deathRoom = createObj<GE_DeathRoom>(DSAssets.UIPrefabs.UIDeathRoom);
        _deathRoom.gameObject.layer = LayerMask.NameToLayer("solid");
        _deathRoom.isUIRoom = true;
        _deathRoom.setupRoom(true); // setup whole bot world
        _deathRoom.setMenuMode();

        // The room camera takes the room's camera and look-at offsets and has moveMultiplier 0. It
        // is then tilted 7.5 degrees on X, moved 4 units down on z and 6 down on y.
        _roomCamera = createObj<GE_RoomCamera>(DSAssets.CorePrefabs.roomCam);
        _roomCamera.parentRoom = _deathRoom;
        _roomCamera.setOffsets(new Vector3(_deathRoom.camX, _deathRoom.camY, _deathRoom.camZ), new Vector3(_deathRoom.camLookX, _deathRoom.camLookY, _deathRoom.camLookZ));
        _roomCamera.moveMultiplier = 0f;

        _roomCamera.transform.Rotate(new Vector3(7.5f, 0f, 0f));

        _roomCamera.z -= 4f;
        _roomCamera.y -= 6f;
    }

    public void ToggleUIPlayersVisible(bool visible)
    {
        if(_deathRoom != null)
        {
            _deathRoom.TogglePlayers(visible);
        }
    }


    /// <summary>
    /// Both references are cleared even when they are already null, so UIRoomExists turns false and
    /// setupUIScreen(true) will build a new room.
    /// </summary>
    void destroyUIRoom()
    {
        if (_deathRoom != null)
        {
            _deathRoom.destruct();
        }

        _deathRoom = null;

        if (_roomCamera != null)
        {
            _roomCamera.destruct();
        }
        _roomCamera = null;
    }

    /// <summary>
    /// Passes every engine state on to the current screen when it is a UI_Screen_DeathSquared_Base;
    /// the switch below takes no action for any state.
    /// </summary>
    private void RespondToEngineState(ENGINESTATE newState)
    {
        if (_currentScreen != null)
        {
            UI_Screen_DeathSquared_Base screen = _currentScreen as UI_Screen_DeathSquared_Base;
            if (screen != null)
            {
                screen.engineStateChanged(newState);
            }
        }

        switch (newState)
        {
            case ENGINESTATE.gameplay:

                break;


            case ENGINESTATE.failState:

                break;

            case ENGINESTATE.winState:

                break;
        }
    }


    public void setupUIScreen(bool isUsed)
    {
        if (isUsed)
        {
            // createUIRoom runs only when no room exists, so repeated true calls don't build
            // duplicates.
            if (_deathRoom == null)
            {
                createUIRoom();
            }
        }
        else
        {
            destroyUIRoom();
        }
    }

    public virtual void ReloadCurrentUIScreen()
    {
        // The type is captured before closing so that the same screen class can be reopened. This
        // needs a current screen, and the reopened screen gets the default empty input value.
        System.Type screenType = _currentScreen.GetType();
        _currentScreen.closeScreen();
        openUIScreen(screenType);
    }

    public override void openUIScreen<T>(string customInputVal = "")
    {
        TryPlayMenuSound();
        base.openUIScreen<T>(customInputVal);
    }

    public override void openUIScreen(System.Type inScreenClass, string customInputVal = "")
    {
        TryPlayMenuSound();
        RecalculateScreenViewport();
        base.openUIScreen(inScreenClass, customInputVal);
                
        // Tracking is split into gameplay screens and all other screens
        if(inScreenClass.ToString().Contains("Gameplay"))
        {
            Dictionary<int, string> dimensionString = new Dictionary<int, string>();
            Dictionary<int, float> dimensionFloat = new Dictionary<int, float>();
            
            dimensionString.Add(1, GE_Engine.instance.currentGameType.ToString()); // @DIMENSION
            // Screen names are reported without the UI_Screen_ prefix, e.g. UI_Screen_GameplayMain
            // is tracked as GameplayMain. Because Gameplay is tested first, a name containing both
            // Gameplay and _Pause is still tracked.
            MGAnalytics.trackScreen(inScreenClass.ToString().Replace("UI_Screen_",string.Empty), dimensionString, dimensionFloat);
        }
        else if(inScreenClass.ToString().Contains("_Pause"))
        {
            // Do nothing
        }
        else
        {
            MGAnalytics.trackScreen(inScreenClass.ToString().Replace("UI_Screen_",string.Empty));
        }
    }

    void TryPlayMenuSound()
    {
        // A sound plays only in the menu state and only when a screen is already open. Going back
        // plays ui_back; going forward plays ui_forward only if the current screen sets
        // playForwardSound. The current screen is cast with as and then used, so it must be a
        // UI_Screen_DeathSquared_Base.
        if(AppMain.instance.currentState != MAINSTATE.menu)
        {
            return;
        }

        if(_currentScreen != null && !((_currentScreen as UI_Screen_DeathSquared_Base).currentNavIsForward))
        {
            MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.ui_back);
        }
        else if(_currentScreen != null && (_currentScreen as UI_Screen_DeathSquared_Base).playForwardSound)
        {
            MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.ui_forward);
        }
    }


    public void RecalculateScreenViewport()
    {
        MGUIScreenBase.calculateViewPortScale();
        _vignette.sx = MGUIScreenBase.rightBorder / vignetteW2;
        _vignette.sy = MGUIScreenBase.topBorder / vignetteH2;
    }

    public IEnumerator RefreshVignetteRoutine()
    {
        // Yielding WaitForSeconds(0) defers the rescale until the coroutine resumes on a later
        // frame.
        yield return new WaitForSeconds(0f);

        _vignette.sx = MGUIScreenBase.rightBorder / vignetteW2;
        _vignette.sy = MGUIScreenBase.topBorder / vignetteH2;
    }

    public override void Update()
    {
        if (!enabled)
        {
            return;
        }

        // update vignette if window size changes
        if (Screen.width != currentScreenWidth)
        {
            // Only the width is watched, so a change in height alone does not trigger a rescale.
            currentScreenWidth = Screen.width;
            RecalculateScreenViewport();
        }

        // HACK - for colorblind mode --------------------------------------

        if(_uiCamera != null)
        {
            // Each filter is added to the UI camera's object once, while its field is still null,
            // and then kept. The colourblind filter is set up to simulate protanopia and to apply
            // a GBR channel fix at intensity 1.2.
            if(colorblindFilter == null)
            {
                colorblindFilter = _uiCamera.gameObject.AddComponent<Colorblind>();
                
                colorblindFilter.fixType = Colorblind.ColorblindChannelModeFix.GBR;
                colorblindFilter.fixIntensity = 1.2f;
                colorblindFilter.fixSaturation = 0.06f;
                colorblindFilter.fixBrightness = 0.04f;
                colorblindFilter.simulationType = Colorblind.ColorblindType.Protanopia;
                colorblindFilter.simulationIntensity = 1f;
                colorblindFilter.applyFix = true;
            }
           

            // HACK - for old timey  mode ---------------------------------------
            if(oldTimeyFilter == null)
            {
                oldTimeyFilter = _uiCamera.gameObject.AddComponent<CameraFilterPack_TV_Old_Movie>();
            }

            // HACK - for slippery mode
            if(snowFilter == null)
            {
                snowFilter = _uiCamera.gameObject.AddComponent<CameraFilterPack_3D_Snow>();

                snowFilter.Fade = 0.5f;
                snowFilter.Intensity = 0.25f;
                snowFilter.Size = 2f;
                snowFilter.Speed = 0.3f;
                snowFilter.SnowWithoutObject = 0.3f;

            }
            
            
            // Hook up the enabled vars according to the current settings
            isColorblind = GE_Settings.colorblindMode;
            // The settings are read again on every frame, so a mode change takes effect on the
            // next Update. The snow filter can run alongside either of the other two filters.
            isOldTimey = GE_Settings.getChallengeEnabled(ChallengeMode.OldTimey);
            isSlippery = GE_Settings.getChallengeEnabled(ChallengeMode.Slippery);
            
            colorblindFilter.enabled = isColorblind && !isOldTimey; // @NOTE - Not allowed more than one filter at once
            oldTimeyFilter.enabled = isOldTimey;
            snowFilter.enabled = isSlippery;
        }
        
        // base.Update runs last, after the filter states are set, and is skipped entirely when the
        // component is disabled.
        base.Update();
    }
}
