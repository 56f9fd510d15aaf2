/*
 * Splash screen that shows a single logo and hides the button prompts, the title bar and the UI
 * players. When more than five seconds have passed and DSAssets reports it is initialised, it
 * opens the landing screen, guarded so this happens once.
 */
using UnityEngine;

public class UI_Screen_Startup : UI_Screen_DeathSquared_Base
{
    private float timer = 0;
    public override void init()
    {
        base.init();
        playForwardSound = false;
    }

    bool openedScreen = false;
    protected override void createScreenArrangement()
    {
        base.createScreenArrangement();
        openedScreen = false;
        UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
        _screenTitleBar.gameObject.SetActive(false);
        UI_MenuSystem.instance.ToggleUIPlayersVisible(false);
        MGUIObject _logo = createSprite("gCALVAVEX_Logo");
    }

    public override bool handleUp(int tID, Vector3 tPosition)
    {
        base.handleUp(tID, tPosition);
        return false;
    }

    protected override void handleX(int userId = -1)
    {
        // Whatever user is passed in, the base receives -1.
        base.handleX(-1);
    }

    public override void Update()
    {
        base.Update();
        timer += MGTime.deltaTime;
        // The timer keeps counting after five seconds, so the landing screen opens on the first
        // frame the assets are ready.
        if (!openedScreen && timer > 5 && DSAssets.isInitialised)
        {
            openedScreen = true;
            UI_MenuSystem.instance.openUIScreen<UI_Screen_Landing>();
        }
    }

}
