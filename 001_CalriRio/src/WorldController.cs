/// <summary>
/// Base class for each world mode. It holds the world's data item, the current map id and the star
/// count for a play session. It defines the hooks subclasses override for map changes, unlock
/// queries, and the start and end of a game. Map changes end in the protected ChangeMap(int), which
/// refreshes the start button. Static maps are found by matching a StaticMap component's id to the
/// current map id, and star changes are broadcast through a static event.
/// </summary>
public abstract class WorldController : UnityEngine.MonoBehaviour {
    #region Variables
    public WorldType worldType;

    [UnityEngine.SerializeField]
    protected UnityEngine.GameObject[] _staticMapGOs;

    [UnityEngine.SerializeField]
    protected WorldMapController[] _mapControllers;

    [UnityEngine.SerializeField]
    protected WaveManager _waveManager;

    protected int _debugRandomSeed = -1;
    #endregion //Variables

    #region Properties
    /// <summary>
    /// The active controller is whichever one WorldManager reports, so the static helpers act on
    /// that instance.
    /// </summary>
    private static WorldController _instance { get { return WorldManager.currentWorldController; } }

    public WorldItem worldItem { get; protected set; }
    /// <summary>
    /// Uses the anti-cheat ObscuredInt, so the count is kept obscured in memory and converts
    /// implicitly to and from int.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt starCount { get; private set; }
    public int mapId { get; protected set; }
    public virtual int savedStarCount { get { return 0; } }
    #endregion //Properties

    #region Events
    public static event UnityEngine.Events.UnityAction<int> starCountUpdatedEvent;
    #endregion //Events

    #region Methods
    public bool isStaticMap {
        get {
            // Every array entry must be assigned; entries without a StaticMap component are
            // skipped.
            for (int i = 0, imax = _staticMapGOs.Length; i < imax; ++i) {
                StaticMap staticMap = _staticMapGOs[i].GetComponent<StaticMap>();
                if (staticMap != null && staticMap.mapId == mapId) {
                    return true;
                }
            }

            return false;
        }
    }

    public StaticMap GetStaticMap(int mapId) {
        for (int i = 0, imax = _staticMapGOs.Length; i < imax; ++i) {
            StaticMap staticMap = _staticMapGOs[i].GetComponent<StaticMap>();
            if (staticMap != null && staticMap.mapId == mapId) {
                return staticMap;
            }
        }
        return null;
    }

    public void SetWaveManager(WaveManager waveManager) {
        _waveManager = waveManager;
    }

    public virtual void Init() {
        // Creates the item only once, with no star dictionary. An unknown world type leaves it
        // null, and the hometown controller replaces it with the manager's item.
        if (worldItem == null) {
            WorldData data = WorldDatabase.GetData(worldType);
            if (data == null) return;

            worldItem = new WorldItem(data, null);
        }
    }

    public void Enable() {
        if (_waveManager != null)
            WaveManager.SetInstance(_waveManager);

        SetEnvironment();
    }

    protected virtual void SetEnvironment() {
        if (_mapControllers.Length > 0) {
            EnvironmentManager.SetEnvironment(_mapControllers[0]);
        }
    }

    public virtual void NextMap() { }
    public virtual void PrevMap() { }

    public virtual void GoToCurrentMap() {
        ChangeMap(mapId);
    }
    /// <summary>
    /// The int is unused here. Map changes end with this step because it refreshes the start
    /// button.
    /// </summary>
    protected virtual void ChangeMap(int dummy) {
        UIStartButtons.UpdateStartButton();
    }
    /// <summary>
    /// The base version drops the percentage; subclasses that build maps override this overload to
    /// pass it to the generator.
    /// </summary>
    public virtual void ChangeMap(int mapId, float percentage) {
        ChangeMap(mapId);
    }
    public virtual void ShowLastMap() { }

#region Static Methods
    public static UnityEngine.GameObject GetWorldCurrentMapPrefab() {
        if (_instance != null) return _instance.GetCurrentStaticMapPrefab();
        return null;
    }

    public UnityEngine.GameObject GetCurrentStaticMapPrefab() {
        // Returns the prefab itself, not a spawned copy, for the first entry whose StaticMap id
        // equals the current map id.
        if (_instance == null || !isStaticMap) return null;

        for (int i = 0, imax = _staticMapGOs.Length; i < imax; ++i) {
            StaticMap staticMap = _staticMapGOs[i].GetComponent<StaticMap>();
            if (staticMap != null && staticMap.mapId == mapId) {
                return _staticMapGOs[i];
            }
        }
        return null;
    }

    public static StaticMap GetCurrentStaticMap() {
        if (_instance == null) return null;

        if (!_instance.isStaticMap) return null;

        UnityEngine.GameObject goStaticMap = _instance.GetCurrentStaticMapPrefab();
        if (goStaticMap != null) {
            StaticMap staticMap = goStaticMap.GetComponent<StaticMap>();
            return staticMap;
        }
        return null;
    }
#endregion //Static Methods

#region Map
    public virtual bool IsMapUnlocked(int mapId) {
        return false;
    }

    public virtual int GetStarCount(int mapId) {
        return 0;
    }
#endregion //Map

#region Game
    public virtual void SetStarCount(int count) {
        starCount = count;

        OnStarCountUpdated();
    }

    public virtual void AddStarCount(int inc) {
        starCount += inc;

        OnStarCountUpdated();
    }

    private void OnStarCountUpdated() {
        if (starCountUpdatedEvent != null) starCountUpdatedEvent(starCount);
    }

    public virtual void OnStartGame() {
        // Zeroes the stars at game start and notifies listeners so the shown count resets.
        starCount = 0;

        OnStarCountUpdated();
    }

    public virtual void OnPreEndGame() {}
    public virtual void OnPostEndGame() {}
#endregion //Game
#endregion //Methods
} //WorldController
