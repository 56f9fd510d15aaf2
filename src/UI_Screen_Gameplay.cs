using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HUD while a room is played: the level number and name as the title, the pause button, and the
/// full-screen overlays such as the fade that ends the story in the credits.
/// </summary>
public class UI_Screen_Gameplay : UI_Screen_DeathSquared_Base
{
    /// <summary>
    /// Set in init, so it holds the most recently opened HUD.
    /// </summary>
    private static UI_Screen_Gameplay _instance;

    public static UI_Screen_Gameplay instance
    {
        get
        {
            return _instance;
        }
    }

    private List<MGUIObject> _overlays = new List<MGUIObject>();

    private GE_DeathRoom _titledRoom;

    private MGUIObject _fadeOverlay;
    private bool _isFadingOut;
    private float _fadeTimer;
    private bool _fadeFinished;

    /// <summary>
    /// Seconds the end fade takes to reach full black, then the seconds it holds before the credits.
    /// </summary>
    private const float _fadeDuration = 3f;
    private const float _fadeHoldDuration = 1f;

    public bool isFadingOut
    {
        get
        {
            return _isFadingOut;
        }
    }

    public override void init()
    {
        base.init();
        _instance = this;
        // The HUD swaps with the pause screen at once, without the outro animation.
        _useScreenOutro = false;
        playForwardSound = false;
    }

    protected override void createScreenArrangement()
    {
        // The menu backdrop room is torn down while a room is played.
        useLivingHold = false;
        // The room may not exist yet when the HUD opens, so the title is filled in by Update.
        screenName = "//HIDE";
        base.createScreenArrangement();

        Cursor.visible = false;
        UI_MenuSystem.ButtonPrompts.HideButtonPrompts();

        _titledRoom = null;
        _isFadingOut = false;
        _fadeFinished = false;
        _fadeTimer = 0;
    }

    /// <summary>
    /// Retitles the HUD with the current room's two-digit number and name, as the pause screen shows
    /// them.
    /// </summary>
    private void refreshLevelTitle()
    {
        GE_DeathRoom room = GE_Engine.instance.currentRoom;
        _titledRoom = room;

        if (room == null || room.level == null)
        {
            screenName = "//HIDE";
        }
        else
        {
            int realLevelId = GE_Engine.instance.roomNum + 1;
            string formatLevel = realLevelId > 9 ? realLevelId.ToString() : "0" + realLevelId;
            screenName = formatLevel + " // " + room.level.displayName.ToUpper();
        }

        createTitle();
    }

    /// <summary>
    /// Removes every overlay the HUD has put up over the room; a running fade stops with it.
    /// </summary>
    public void clearOverlays()
    {
        foreach (MGUIObject overlay in _overlays)
        {
            if (overlay != null)
            {
                overlay.destruct();
            }
        }
        _overlays.Clear();

        _fadeOverlay = null;
        _isFadingOut = false;
        _fadeTimer = 0;
    }

    /// <summary>
    /// Fades the screen to black, then ends the story in the credits with the good or bad ending
    /// that GE_Engine.finalGoodEnding records.
    /// </summary>
    public void StartFadeOut()
    {
        if (_isFadingOut)
        {
            return;
        }

        _isFadingOut = true;
        _fadeFinished = false;
        _fadeTimer = 0;

        _fadeOverlay = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _fadeOverlay.name = "Fade Overlay";
        // Covers the whole view in front of the vignette and every other UI object.
        _fadeOverlay.s = 10000;
        _fadeOverlay.z = -600;
        _fadeOverlay.setColor(new Color(0f, 0f, 0f, 0f));
        _overlays.Add(_fadeOverlay);
    }

    /// <summary>
    /// Pauses the robots and game time and opens the pause screen. Only a room in play can pause.
    /// </summary>
    private void pauseGame()
    {
        if (_screenState != SCREEN_STATE.open || _isFadingOut)
        {
            return;
        }

        if (GE_Engine.instance.currentRoom == null || GE_Engine.instance.CurrentState != ENGINESTATE.gameplay)
        {
            return;
        }

        GE_Engine.instance.PauseCharacters();
        MGTime.Pause();
        if (UIO_Subtitles.Instance != null) UIO_Subtitles.Instance.HideSubtitles();
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Pause>();
    }

    protected override void handleStartBtn()
    {
        pauseGame();
    }

    public override void Update()
    {
        base.Update();

        if (_screenState == SCREEN_STATE.open && Input.GetKeyDown(KeyCode.Escape))
        {
            pauseGame();
        }

        if (GE_Engine.instance.currentRoom != _titledRoom)
        {
            refreshLevelTitle();
        }

        if (_isFadingOut && _fadeOverlay != null && !_fadeFinished)
        {
            _fadeTimer += MGTime.deltaTime;
            _fadeOverlay.setColor(new Color(0f, 0f, 0f, Mathf.Clamp01(_fadeTimer / _fadeDuration)));

            if (_fadeTimer >= _fadeDuration + _fadeHoldDuration)
            {
                _fadeFinished = true;
                AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_EndCredits), GE_Engine.instance.finalGoodEnding ? "good" : "bad");
            }
        }
    }
}
