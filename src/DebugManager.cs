/// <summary>
/// Values of the GameMode PlayerPrefs key besides 0, the plain mode.
/// </summary>
public static class DebugManager
{
    public const int GAME_MODE_GUIDE = 1;
    public const int GAME_MODE_CONTROLE = 2;
}
