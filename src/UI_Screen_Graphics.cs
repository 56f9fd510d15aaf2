using UnityEngine;

/// <summary>
/// Graphics page of the settings: its title and a way back to the settings screen.
/// </summary>
public class UI_Screen_Graphics : UI_Screen_DeathSquared_Base
{
    public override void init()
    {
        base.init();
    }

    protected override void createScreenArrangement()
    {
        screenName = UnitySheetsData.Copy.txt_ui_graphics.GetCopy();
        base.createScreenArrangement();
        UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[] { 1 }, new string[] { UnitySheetsData.Copy.txt_ui_back.GetCopy() });
        UI_MenuSystem.ButtonPrompts.RegisterAction(0, BackClicked);
        createNumControllersDisplay();

        // As on the settings screen, the white background is drawn only when no UI room is present.
        if (!UI_MenuSystem.instance.UIRoomExists)
        {
            MGUIObject _BG = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
            _BG.s = 10000;
            _BG.z = 100;
            _BG.setColor(Color.white);
        }
    }

    /// <summary>
    /// Back reopens the settings screen, which keeps its own record of the screen it returns to.
    /// </summary>
    protected override void handleCircle()
    {
        base.handleCircle();
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>();
    }
}
