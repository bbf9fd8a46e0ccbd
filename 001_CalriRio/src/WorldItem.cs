using System.Collections.Generic;

/// <summary>
/// A world's row and its progress: one entry per unlocked map id holding the best stars won there
/// (0 = unlocked, not cleared).
/// </summary>
public class WorldItem {
    #region Properties
    public WorldData worldData { get; private set; }
    public WorldType worldType { get { return worldData.worldType; } }
    public Dictionary<int, int> mapStarsDict { get; private set; }

    public int unlockedMapCount { get { return mapStarsDict.Count; } }
    #endregion //Properties

    #region Constructors
    /// <summary>
    /// With no saved stars the first map is unlocked, so a new player can play map 1.
    /// </summary>
    public WorldItem(WorldData worldData, Dictionary<int, int> mapStarsDict) {
        this.worldData = worldData;
        this.mapStarsDict = mapStarsDict ?? new Dictionary<int, int>();
        if (this.mapStarsDict.Count == 0) UnlockMap(1);
    }
    #endregion //Constructors

    #region Methods
    public void UnlockMap(int mapId) {
        if (!mapStarsDict.ContainsKey(mapId)) mapStarsDict[mapId] = 0;
    }

    public void UnlockNextMap() {
        int lastMapId = 0;
        foreach (int mapId in mapStarsDict.Keys) {
            if (mapId > lastMapId) lastMapId = mapId;
        }
        UnlockMap(lastMapId + 1);
    }

    public void UnlockMapUpTo(int mapId) {
        for (int i = 1; i <= mapId; ++i) {
            UnlockMap(i);
        }
    }

    /// <summary>
    /// The lowest unlocked id without stars, or 0 when every unlocked map is cleared.
    /// </summary>
    public int GetEarliestUnclearedMap() {
        int earliest = 0;
        foreach (KeyValuePair<int, int> pair in mapStarsDict) {
            if (pair.Value <= 0 && (earliest <= 0 || pair.Key < earliest)) earliest = pair.Key;
        }
        return earliest;
    }

    public int GetMapStarCount(int mapId) {
        int stars;
        return mapStarsDict.TryGetValue(mapId, out stars) ? stars : 0;
    }

    /// <summary>
    /// Keeps the best result; force sets the count even when it is not better. Returns whether the
    /// entry changed.
    /// </summary>
    public bool UpdateCheckMapStarCount(int mapId, int starCount, bool force) {
        int oldStarCount;
        bool hasEntry = mapStarsDict.TryGetValue(mapId, out oldStarCount);
        if (hasEntry && (force ? starCount == oldStarCount : starCount <= oldStarCount)) return false;

        mapStarsDict[mapId] = starCount;
        return true;
    }
    #endregion //Methods
} //WorldItem
