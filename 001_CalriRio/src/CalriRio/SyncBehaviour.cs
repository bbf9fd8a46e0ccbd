namespace CalriRio {
    /// <summary>
    /// How a game save write reaches storage: AutoSync leaves the disk write to PlayerPrefs' own
    /// saving, ForceSync writes to disk at once.
    /// </summary>
    public enum SyncBehaviour {
        AutoSync,
        ForceSync,
    }
}
