using UnityEngine;

/// <summary>
/// Player settings: music on or off (kept in PlayerPrefs) and the screen-to-render resolution ratio.
/// </summary>
public static class SettingManager
{
    private const string PREF_MUSIC_ON = "SettingMusicOn";

    public static bool isMusicMuted { get; private set; }

    /// <summary>
    /// Render pixels per screen pixel: screen points are scaled by it before a camera ray is cast.
    /// </summary>
    public static float getResolutionRatio {
        get { return (float)Camera.main.pixelWidth / Screen.width; }
    }

    /// <summary>
    /// Silences music for now (while another sound plays), whatever the setting.
    /// </summary>
    public static void MuteMusic ()
    {
        isMusicMuted = true;
    }

    /// <summary>
    /// Puts music back as the player's setting says.
    /// </summary>
    public static void SetMusic ()
    {
        isMusicMuted = PlayerPrefs.GetInt (PREF_MUSIC_ON, 1) == 0;
    }
}
