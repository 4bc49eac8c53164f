using UnityEngine;

/// <summary>
/// The debug window: its buttons choose the GameMode PlayerPrefs key (0, the plain mode, or one of
/// the values below) and turn the HideUI key on and off. GameManager sets both back to 0 at start.
/// </summary>
public class DebugManager : MonoBehaviour
{
    public const int GAME_MODE_GUIDE = 1;
    public const int GAME_MODE_CONTROLE = 2;

    public void SetGameMode(int mode)
    {
        PlayerPrefs.SetInt("GameMode", mode);
    }

    public void SetHideUI(bool hide)
    {
        PlayerPrefs.SetInt("HideUI", hide ? 1 : 0);
    }
}
