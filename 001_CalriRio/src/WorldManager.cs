using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Switches between the game modes: one WorldController per mode sits in the scene, and only the
/// current one is active.
/// </summary>
public class WorldManager : MonoBehaviour {
    #region Variables
    [SerializeField]
    private WorldController[] _worldControllers;

    private static WorldManager _instance;
    #endregion //Variables

    #region Properties
    public static WorldController currentWorldController { get; private set; }

    /// <summary>
    /// Hometown until a world has been entered.
    /// </summary>
    public static WorldType currentWorldType {
        get { return currentWorldController != null ? currentWorldController.worldType : WorldType.Hometown; }
    }
    #endregion //Properties

    #region Events
    public static event UnityAction<WorldItem> worldChangedEvent;
    #endregion //Events

    #region Constructors
    private void Awake() {
        _instance = this;
        currentWorldController = null;
        // Every world starts switched off; entering one switches it on.
        for (int i = 0, imax = _worldControllers.Length; i < imax; ++i) {
            _worldControllers[i].gameObject.SetActive(false);
        }
    }
    #endregion //Constructors

    #region Methods
    public static void GoHome() {
        ChangeWorld(WorldType.Hometown);
    }

    public static void GoToDungeon() {
        ChangeWorld(WorldType.Dungeon);
    }

    public static void GoToGoldRush() {
        ChangeWorld(WorldType.GoldRush);
    }

    /// <summary>
    /// The demo is home map 0, the background map that needs no energy.
    /// </summary>
    public static void GoToDemo() {
        if (ChangeWorld(WorldType.Hometown, false)) HometownManager.GoToMap(0);
    }

    public static void GoToWorld(WorldType worldType) {
        ChangeWorld(worldType);
    }

    /// <summary>
    /// Switches the old world off and the new one on (Init, Enable), tells listeners, then builds
    /// the new world's current map.
    /// </summary>
    private static bool ChangeWorld(WorldType worldType, bool goToCurrentMap = true) {
        WorldController worldController = _instance != null ? _instance.GetWorldController(worldType) : null;
        if (worldController == null) {
            Debug.LogErrorFormat("WorldManager:ChangeWorld - No world controller for {0}", worldType);
            return false;
        }

        if (currentWorldController != null && currentWorldController != worldController)
            currentWorldController.gameObject.SetActive(false);

        currentWorldController = worldController;
        worldController.gameObject.SetActive(true);
        worldController.Init();
        worldController.Enable();
        Debug.LogFormat("WorldManager:ChangeWorld - {0}", worldType);

        if (worldChangedEvent != null) worldChangedEvent(worldController.worldItem);

        if (goToCurrentMap) worldController.GoToCurrentMap();
        return true;
    }

    private WorldController GetWorldController(WorldType worldType) {
        for (int i = 0, imax = _worldControllers.Length; i < imax; ++i) {
            if (_worldControllers[i].worldType == worldType) return _worldControllers[i];
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the current world on the given map; percentage below 1 builds part of it.
    /// </summary>
    public static void ChangeCurrentWorldMap(int mapId, float percentage) {
        if (currentWorldController != null) currentWorldController.ChangeMap(mapId, percentage);
    }
    #endregion //Methods
} //WorldManager
