using System;
using UnityEngine;

/// <summary>
/// A top-level system: it owns an orthographic UI camera, its sub-systems and the current UI
/// screen. Opening a screen makes a fresh one, which becomes current at once, and closes the old.
/// </summary>
public class MGCoreSystem : MGObjectContainer
{
    protected Camera _uiCamera;
    protected MGUIScreenBase _currentScreen;

    public Camera uiCam { get { return _uiCamera; } }

    /// <summary>
    /// Makes the UI camera on a child object; its owner places it and sets its size.
    /// </summary>
    public override void init()
    {
        base.init();

        GameObject camObj = new GameObject("UI Camera");
        camObj.transform.SetParent(transform, false);
        _uiCamera = camObj.AddComponent<Camera>();
        _uiCamera.orthographic = true;
        _uiCamera.orthographicSize = MGUIScreenBase.topBorder;
    }

    /// <summary>
    /// Creates a sub-system as a child, named after its type.
    /// </summary>
    public T addSubSystem<T>() where T : MGObjectContainer
    {
        return createObj<T>(typeof(T).Name);
    }

    public virtual void openUIScreen<T>(string customInputVal = "") where T : MGUIScreenBase
    {
        showScreen(typeof(T), customInputVal);
    }

    public virtual void openUIScreen(Type inScreenClass, string customInputVal = "")
    {
        showScreen(inScreenClass, customInputVal);
    }

    /// <summary>
    /// The new screen is current before its init runs, so objects it builds can reach it through
    /// the system. The old screen is closed last; with an outro it stays on screen until that ends.
    /// </summary>
    private void showScreen(Type screenClass, string customInputVal)
    {
        MGUIScreenBase oldScreen = _currentScreen;

        GameObject go = new GameObject(screenClass.Name);
        go.transform.SetParent(transform, false);
        MGUIScreenBase screen = (MGUIScreenBase)go.AddComponent(screenClass);
        screen._parentContainer = this;
        screen._uiScreen = screen;
        screen._coreSystem = this;
        _currentScreen = screen;

        screen.init();
        screen.arrange(customInputVal);
        screen.openScreen();

        if (oldScreen != null && oldScreen != screen)
        {
            oldScreen.closeScreen();
        }
    }
}
