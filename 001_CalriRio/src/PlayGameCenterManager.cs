using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Signs the player in to Game Center / Play Games and tells listeners when that succeeded.
/// </summary>
public static class PlayGameCenterManager {
    #region Events
    public static event UnityAction authenticationSucceededEvent;
    #endregion //Events

    #region Methods
    public static void Authenticate() {
        Social.localUser.Authenticate(OnAuthenticated);
    }

    private static void OnAuthenticated(bool isSuccess) {
        Debug.LogFormat("PlayGameCenterManager:OnAuthenticated - {0}", isSuccess);
        if (isSuccess && authenticationSucceededEvent != null) authenticationSucceededEvent();
    }

    /// <summary>
    /// Empty while nobody is signed in.
    /// </summary>
    public static string GetPlayerId() {
        return Social.localUser.id ?? string.Empty;
    }
    #endregion //Methods
} //PlayGameCenterManager
