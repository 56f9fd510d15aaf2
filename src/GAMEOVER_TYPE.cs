/// <summary>
/// How a run ended, for UI_Screen_GameOver.
/// </summary>
public enum GAMEOVER_TYPE
{
    win
}
