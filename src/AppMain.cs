using System;
using UnityEngine;
using Rewired;

/// <summary>
/// The start: the behaviour on the scene's root object. Awake loads the users and builds the assets,
/// Start creates the engine and the menu system, the roster and the achievements wrapper, then opens
/// the logo screen. setState moves between the menus and a game session.
/// </summary>
public class AppMain : MonoBehaviour
{
    private static AppMain _instance;
    public static AppMain instance { get { return _instance; } }

    public static event Action<int> OnControllerNumChanged = delegate { };

    public bool autoStart = false;
    public GE_DeathRoom autoStartRoom;
    public string specialBuildFlag = "";
    public string displayInternalVersion = "0.1.0";

    // Neither menu nor game until the first setState, so the first screen opens cleanly.
    private MAINSTATE _currentState = MAINSTATE.none;
    public MAINSTATE currentState { get { return _currentState; } }

    public string lastController = "Keyboard";
    private int _joystickCount;

    private GE_Engine _engine;
    private UI_MenuSystem _menuSystem;

    void Awake()
    {
        _instance = this;
        UserDataManager.Instance.Load();
        gameObject.AddComponent<UIAssets>();
    }

    void Start()
    {
        _engine = new GameObject("GE_Engine").AddComponent<GE_Engine>();
        _engine.roomCam = _engine.createObj<GE_RoomCamera>(DSAssets.CorePrefabs.roomCam);
        _engine.init();

        _menuSystem = new GameObject("UI_MenuSystem").AddComponent<UI_MenuSystem>();
        _menuSystem.init();
        _menuSystem.InitialiseRoster();

        CALVAVEX_ScoresAndAchievements.Init();

        _joystickCount = ReInput.controllers.joystickCount;
        setState(MAINSTATE.menu, typeof(UI_Screen_Startup));
    }

    /// <summary>
    /// menu: tears the game room down and opens screen when given; game: opens the gameplay screen.
    /// </summary>
    public void setState(MAINSTATE state, Type screen = null, string input = "")
    {
        Debug.Log("AppMain state: " + state);
        if (state == MAINSTATE.menu)
        {
            if (_engine.currentRoom != null)
                _engine.currentRoom.destruct();
            _engine.roomCam.isActive = false;
            _engine.SetState(ENGINESTATE.wait);
            // The screen opens before the state changes, so its menu sound reads the old state.
            if (screen != null)
                _menuSystem.openUIScreen(screen, input);
            _currentState = state;
        }
        else
        {
            _currentState = state;
            _menuSystem.openUIScreen<UI_Screen_Gameplay>(input);
        }
    }

    void Update()
    {
        Controller controller = ReInput.controllers.GetLastActiveController();
        if (controller != null)
            lastController = controller.name;

        int count = ReInput.controllers.joystickCount;
        if (count != _joystickCount)
        {
            _joystickCount = count;
            OnControllerNumChanged(count);
        }
    }
}
