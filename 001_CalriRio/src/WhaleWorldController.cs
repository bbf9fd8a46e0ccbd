/// <summary>
/// Runs the whale campaign, where a whale spawned from a prefab replaces the generated map and
/// towers persist between levels. The current and highest map ids load from the game save on Awake
/// and on each save update. Finishing with enough stars advances the current map, capped at the
/// world's max level, before the map is rebuilt. Towers are then cleared on a zero-star run and
/// saved, and a forfeit returns to map 1 and drops the saved towers.
/// </summary>
public class WhaleWorldController : WorldController {
    #region Constants
    private const string GS_WHALE_CURRENT_MAP_ID    = "whaleWorldCurrentMapId";
    private const string GS_WHALE_HIGHEST_MAP_ID    = "whaleWorldHighestMapId";
    private const string PREF_BUILT_TOWERS          = "WhaleBuiltTowers";
    #endregion //Constants

    #region Static Variables
    public static event UnityEngine.Events.UnityAction<int, int> whaleCampaignUpdatedEvent;
    #endregion //Static Variables

    #region Variables
    [UnityEngine.SerializeField] private UnityEngine.GameObject _whalePrefab;
    private UnityEngine.GameObject _whaleGO;

    /// <summary>
    /// Highest map ever reached. A forfeit does not reset it, and it decides which maps report
    /// stars.
    /// </summary>
    private int _highestMapId = 1;
    #endregion //Variables

    #region Constructors
    private void Awake() {
        Load();
        CalriRio.GameSaveManager.gameSaveUpdatedEvent += Load;
    }

    private void OnDisable() {
        ToggleWhale(false);
    }

    private void OnDestroy() {
        CalriRio.GameSaveManager.gameSaveUpdatedEvent -= Load;
    }
    #endregion //Constructors

    #region Functions
    private void Load() {
        // Both values fall back to map 1 when nothing is saved.
        mapId = CalriRio.GameSaveManager.GetInt(GS_WHALE_CURRENT_MAP_ID, 1);
        _highestMapId = CalriRio.GameSaveManager.GetInt(GS_WHALE_HIGHEST_MAP_ID, 1);
    }

    /// <summary>
    /// Hides the spawn points for whale levels. worldItem must already be set, because the campaign
    /// event reads its max level.
    /// </summary>
    protected override void ChangeMap(int i) {
        EnemySpawnPoint.ToggleInstance(false);
        EnemySecondarySpawnPoint.ToggleInstance(false);

        mapId = i;
        ObjectsGenerator.DespawnAllLots();
        RandomUtils.InitState(mapId);
        GenerateWhale();

        if (whaleCampaignUpdatedEvent != null) {
            whaleCampaignUpdatedEvent(mapId, worldItem.worldData.maxLevel);
        }
        
        base.ChangeMap(i);
    }

    private void GenerateWhale() {
        if (_whaleGO == null) {
            _whaleGO = UnityEngine.Object.Instantiate(_whalePrefab);
        } else {
            ToggleWhale();
        }

        RefreshTowers();
        MapGenerator.CleanUp();
    }

    private void ToggleWhale(bool isShown = true) {
        if (_whaleGO != null) _whaleGO.SetActive(isShown);
    }

    private void RefreshTowers() {
        if (gameObject.activeInHierarchy) {
            StartCoroutine(RefreshTowerCoroutine());
        }
    }

    /// <summary>
    /// Waits two frames after the whale is placed before restoring the towers saved under the whale
    /// key. The Go-button display is passed as the callback.
    /// </summary>
    private System.Collections.IEnumerator RefreshTowerCoroutine() {
        yield return null;
        yield return null;

        Tower.LoadAllTowers(PREF_BUILT_TOWERS, UIWorld.instance.ShowGoButton);
    }

#region Map
    /// <summary>
    /// A map counts as unlocked up to the saved current id, which is read from the save on each
    /// call.
    /// </summary>
    public override bool IsMapUnlocked(int mapId) {
        return mapId <= CalriRio.GameSaveManager.GetInt(GS_WHALE_CURRENT_MAP_ID, 1);
    }
#endregion //Map

#region Game
    public override void OnPreEndGame() {
        if (starCount >= worldItem.worldData.requiredStars) {
            // With maxLevel 10, clearing map 10 keeps the id at 10 instead of 11, so the last
            // level repeats.
            mapId = UnityEngine.Mathf.Min(mapId + 1, worldItem.worldData.maxLevel);
            CalriRio.GameSaveManager.SetInt(GS_WHALE_CURRENT_MAP_ID, mapId,
                    CalriRio.SyncBehaviour.AutoSync);
            if (mapId > _highestMapId) {
                _highestMapId = mapId;
                CalriRio.GameSaveManager.SetInt(GS_WHALE_HIGHEST_MAP_ID, _highestMapId,
                        CalriRio.SyncBehaviour.AutoSync);
            }
        }
        ChangeMap(mapId);
    }

    public override void OnPostEndGame() {
        UnityEngine.Debug.LogFormat("WhaleWorldController:OnPostEndGame - starCount={0}", starCount);
        if (starCount <= 0) {
            Tower.DespawnAll(true);
        }
        Tower.SaveAllTowers(PREF_BUILT_TOWERS);
        House.ResetInstance();
    }
#endregion //Game

#region Forfeit
    public static void DoForfeit() {
        Tower.DespawnAll(true);
        CalriRio.GameSaveManager.SetInt(GS_WHALE_CURRENT_MAP_ID, 1, CalriRio.SyncBehaviour.AutoSync);
        UnityEngine.PlayerPrefs.DeleteKey(PREF_BUILT_TOWERS);
        WorldManager.ChangeCurrentWorldMap(1, 1f);
    }
#endregion //Forfeit

    public override int GetStarCount(int mapId) {
        // Reports the required stars for every map up to the highest reached, and 0 for maps
        // beyond it.
        return _highestMapId >= mapId ? worldItem.worldData.requiredStars : 0;
    }
    #endregion //Functions
} //WhaleWorldController
