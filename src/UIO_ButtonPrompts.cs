/*
 * Builds and maintains a row of on-screen button prompts. Each prompt pairs a button glyph sprite
 * with a text label and a clickable area that runs a registered callback. CreateButtonPrompts
 * stores the parallel directions and labels arrays and allocates one action slot per direction.
 * RegisterAction fills those slots, and RefreshButtonPrompts rebuilds every prompt object inside a
 * fresh container. Each frame, Update asks Rewired for the last active controller; when its name
 * changes and the prompts are not hidden, it rebuilds them so the glyphs match the device. That
 * name is kept in a static field shared by every instance and by GetPlatformFaceButton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Rewired;

public class UIO_ButtonPrompts: MGObjectContainer
{
    private List<MGBaseObject> objects;

    private MGUIObject container;
    public bool hidden = false;
    private int[] directions;
    private string[] labels;
    /// <summary>
    /// One slot per entry in directions, created empty by CreateButtonPrompts and filled by
    /// RegisterAction; a null slot makes that prompt's click do nothing.
    /// </summary>
    public Action[] actions;
    /// <summary>
    /// Replaced by a new list on every refresh, so references taken from an earlier list point at
    /// objects whose container has been destroyed.
    /// </summary>
    public List<MGUIObject> buttonControllers;

    private bool useWhiteFont = false;

    public UIO_ButtonPrompts()
    {
    }

    public void CreateButtonPrompts(int[] directions, string[] labels, bool whiteFont = false)
    {
        this.directions = directions;
        this.labels = labels;
        useWhiteFont = whiteFont;
        // Actions are sized here, before any refresh, so RegisterAction must come after this call
        // with an index below directions.Length; calling this again drops every registered action.
        actions = new Action[directions.Length];
        RefreshButtonPrompts();
    }

    public void RefreshButtonPrompts()
    {
        // Before CreateButtonPrompts has run there is nothing to lay out, so a refresh triggered
        // from Update is skipped.
        if (directions == null || labels == null)
            return;

        // HideButtonPrompts destroys the previous container with all its prompts and creates an
        // empty one, but it also sets hidden, which is why hidden is reset to false straight
        // after.
        HideButtonPrompts();
        hidden = false;

        float xOffset = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding / 4;

        Color textColor = useWhiteFont? DSColors.UILightGrey : DSColors.UIDarkerGrey;

        buttonControllers = new List<MGUIObject>();
        // labels is read with the same index, so it needs at least as many entries as directions.
        for (int i = 0; i < directions.Length; i++)
        {
            string buttonHint = GetPlatformFaceButton(directions[i], true);

            MGUIObject buttonSpr = this.createSprite<MGUIObject>(buttonHint);
            buttonSpr.name = "buttonPrompt_" + i;

            buttonSpr.x = xOffset + buttonSpr.w2;
            buttonSpr.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(100) - buttonSpr.h2;
            buttonSpr.z = -280;


            MGTextField buttonLabel = createText(labels[i], DSAssets.FS_H5, MGTextField.hAlign.left, MGTextField.vAlign.center, textColor, DTranslation.GetMediumFont());
            buttonLabel.x = buttonSpr.x + buttonSpr.w2 + MGUIScreenBase.GetScaled(10);
            buttonLabel.y = buttonSpr.y;
            buttonLabel.z = -280;


            MGUIObject buttonController = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
            buttonController.name = "BUTTON AREA: " + labels[i];
            buttonController.h = buttonSpr.h;
            // The area's w is the sprite's w plus the label's rendererWidth, so the area stretches
            // over both the glyph and its text.
            buttonController.w = buttonSpr.w + buttonLabel.rendererWidth;
            buttonController.y = buttonSpr.y;
            buttonController.x = buttonSpr.x - buttonSpr.w2 + buttonController.w2;
            buttonControllers.Add(buttonController);
            // The trailing i is the prompt index; OnButtonClicked picks actions[uii.intVal], so
            // this value is what ties a click on this area to its action.
            UI_MenuSystem.instance.currentScreen.setObjectInteraction(buttonController, OnButtonClicked, MGUIInteraction.interactionPhase.up, 1.0f, "", i);

            // All three objects go under the container, which lets HideButtonPrompts remove every
            // prompt with one destruct.
            buttonController.transform.SetParent(this.container.transform);
            buttonSpr.transform.SetParent(this.container.transform);
            buttonLabel.transform.SetParent(this.container.transform);

            // The next prompt starts past this label plus a scaled gap of 50, so the prompts form
            // one row.
            xOffset =  buttonLabel.x + buttonLabel.w + MGUIScreenBase.GetScaled(50);
        }
    }

    public void RegisterAction(int index, Action action)
    {
        actions[index] = action;
    }

    /// <summary>
    /// Shared by all instances and starts empty, so the keyboard glyphs are used until Update first
    /// sees a controller name.
    /// </summary>
    static string lastControllerName = String.Empty;

    /// <summary>
    /// Chooses a glyph family from substrings of the last controller name. One marker selects the
    /// first gamepad set and another the second. Anything else, including the empty start value,
    /// falls back to keyboard keys, which ignore smallSize.
    /// </summary>
    public static string GetPlatformFaceButton(int direction, bool smallSize = false)
    {
        if (lastControllerName.Contains("XInput"))
            return GetXboxButton(direction, smallSize);
        else if (lastControllerName.Contains("Sony"))
            return GetPS4Button(direction, smallSize);
        else
            return GetKeyboardKey(direction);
    }

    static string GetXboxButton(int direction, bool smallSize = false)
    {
        // Any direction other than 1 to 4, including 0 and negative values, falls through to the
        // default glyph after the switch.
        switch (direction)
        {
            case 1: return smallSize ? "gControllerButtonXboxBSmall" : "gControllerButtonXboxB";
            case 2: return smallSize ? "gControllerButtonXboxXSmall" : "gControllerButtonXboxX";
            case 3: return smallSize ? "gControllerButtonXboxYSmall" : "gControllerButtonXboxY";
            case 4: return smallSize ? "gControllerButtonXboxViewSmall" : "gControllerButtonXboxView";
        }

        return smallSize? "gControllerButtonXboxASmall" : "gControllerButtonXboxA";
    }

    static string GetPS4Button(int direction, bool smallSize = false)
    {
        switch (direction)
        {
            case 1: return smallSize ? "gControllerButtonPS4CircleSmall" : "gControllerButtonPSCircle";
            case 2: return smallSize ? "gControllerButtonPS4SquareSmall" : "gControllerButtonPSSquare";
            case 3: return smallSize ? "gControllerButtonPS4TriangleSmall" : "gControllerButtonPSTriangle";
            case 4: return smallSize ? "gControllerButtonPS4OptionsSmall" : "gControllerButtonPSOptions1";
        }

        return smallSize? "gControllerButtonPS4CrossSmall" : "gControllerButtonPSCross";
    }

    static string GetSwitchFullKeyButton(int direction, bool smallSize = false)
    {
        switch (direction)
        {
            case 1: return smallSize ? "gControllerButton_SwitchBSmall" : "gControllerButton_SwitchBLarge";
            case 2: return smallSize ? "gControllerButton_SwitchYSmall" : "gControllerButton_SwitchYLarge";
            case 3: return smallSize ? "gControllerButton_SwitchXSmall" : "gControllerButton_SwitchXLarge";
            case 4: return smallSize ? "gControllerButton_SwitchPlusMinusSmall" : "gControllerButton_SwitchPlusMinusLarge";
        }
        
        return smallSize? "gControllerButton_SwitchASmall" : "gControllerButton_SwitchALarge";
    }

    static string GetSwitchSingleJoyconButton(int direction, bool smallSize = false)
    {
        switch (direction)
        {
            case 1: return smallSize ? "gControllerButton_SwitchDownSmall" : "gControllerButton_SwitchDownLarge";
            case 2: return smallSize ? "gControllerButton_SwitchLeftSmall" : "gControllerButton_SwitchLeftLarge";
            case 3: return smallSize ? "gControllerButton_SwitchUpSmall" : "gControllerButton_SwitchUpLarge";
            case 4: return smallSize ? "gControllerButton_SwitchPlusMinusSmall" : "gControllerButton_SwitchPlusMinusLarge";
        }
        
        return smallSize? "gControllerButton_SwitchRightSmall" : "gControllerButton_SwitchRightLarge";
    }

    static string GetKeyboardKey(int direction)
    {
        // Direction 2 has no case here, so it gets the same default key as 0 and any other
        // unmatched value.
        switch (direction)
        {
            case 1: return "gKeyboardEsc";
            case 3: return "gKeyboardCtrl";
            case 4: return "gKeyboardTab";
        }
        
        return "gKeyboardReturn";
    }

    public override void Update()
    {
        base.Update();

        // Devices are compared by name only, so switching between two controllers with the same
        // name does not trigger a rebuild.
        string new_lastControllerName = ReInput.controllers.GetLastActiveController().name;
        if (lastControllerName != new_lastControllerName)
        {
            lastControllerName = new_lastControllerName;
            // While hidden, only the stored name is updated; the next RefreshButtonPrompts call
            // picks it up.
            if (!hidden)
                RefreshButtonPrompts();
        }
    }

    public void HideButtonPrompts()
    {
        if (container != null)
        {
            container.destruct();
        }
        // Always leaves a fresh empty container, which RefreshButtonPrompts relies on as the
        // parent for the new prompts.
        container = this.createObj<MGUIObject>("ButtonPrompts");
        container.transform.SetParent(this.transform);
        hidden = true;
    }

    public void OnButtonClicked(MGUIInteraction uii)
    {
        // An intVal outside actions throws an index error; a null slot is skipped silently.
        if (actions[uii.intVal] != null)
        {
            actions[uii.intVal].Invoke();
        }
    }
}
