/*
 * Checks that a single Boot brings up the app, the UI assets, the game engine and its room camera,
 * and the primary user, and that the startup screen gives way to the landing screen after 5.5
 * simulated seconds.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void BootStartsEveryPartAndOpensTheLogoScreen()
    {
        Harness.Boot();

        Assert.NotNull(AppMain.instance);
        Assert.Equal(MAINSTATE.menu, AppMain.instance.currentState);
        Assert.True(UIAssets.isInitialised);
        Assert.NotNull(GE_Engine.instance);
        Assert.NotNull(GE_Engine.instance.roomCam);
        Assert.Equal(ENGINESTATE.wait, GE_Engine.instance.CurrentState);
        Assert.NotNull(UserDataManager.PrimaryUser);
        // Exactly one roster entry may be joined for the primary user; a second entry or a missing
        // one both fail.
        Assert.Single(UIO_PlayerRoster.Instance.items, i => i.state == RosterItemState.Joined && i.userId == UserDataManager.primaryUserId);
        Assert.IsType<UI_Screen_Startup>(Harness.Screen);

        Harness.Seconds(5.5f);
        Assert.IsType<UI_Screen_Landing>(Harness.Screen);
    }
}
