using UnityEngine;

/// <summary>
/// A/B test values from the remote settings service, with the game's own value as default.
/// </summary>
public static class ABTestingWrapper {
    #region Methods
    public static int GetInt(string key, int defaultValue) {
        return RemoteSettings.GetInt(key, defaultValue);
    }
    #endregion //Methods
} //ABTestingWrapper
