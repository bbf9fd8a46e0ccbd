/*
 * Keeps the enemy almanac: a static dictionary of almanac-visible enemies keyed by id, plus the
 * list of seen enemy ids persisted in PlayerPrefs. The static constructor loads both on first use,
 * so entries for ids already seen start unlocked. Init hands the entries to listeners and selects
 * the default enemy. AddSeenEnemy unlocks an entry, raises enemySeenEvent and saves.
 * SetSelectedEnemy and ToggleUI only forward to UI listeners.
 */
using System.Collections.Generic;
using System.Linq;
using CalriRio;
using UnityEngine.Events;

public static class EnemyAlmanacManager
{
    private const int DEFAULT_SELECTED_ENEMY_ID = 1;
    private const string PREF_SEEN_ENEMY_IDS = "SeenMonsterIds";

    private static Dictionary<int, AlmanacEntry> _almanacDict;
    private static List<int> _enemySeenId;

    public static event UnityAction<List<Item>> initializedEvent;
    public static event UnityAction<EnemyData> enemySeenEvent;
    public static event UnityAction<EnemyData> enemySelectedEvent;
    public static event UnityAction<bool> uiToggledEvent;


    static EnemyAlmanacManager()
    {
        _almanacDict = new Dictionary<int, AlmanacEntry>();
        _enemySeenId = new List<int>();

        _enemySeenId = PlayerPrefsX.GetIntList(PREF_SEEN_ENEMY_IDS);
        var allEnemySetting = DatabaseManager.GetDatas<EnemyData>();
        foreach (EnemyData enemyData in allEnemySetting)
        {
            if (enemyData.visibleInAlmanc)
            {
                // Dictionary.Add throws on a repeated key, so each visible enemy needs a distinct
                // id.
                _almanacDict.Add(enemyData.id, new AlmanacEntry(enemyData, IsEnemySeen(enemyData.id)));
            }
        }
    }

    public static void Init()
    {
        if (initializedEvent != null)
        {
            // Listeners get a new list of the entries in dictionary enumeration order.
            initializedEvent(_almanacDict.Values.Cast<Item>().ToList());
        }
        // If id 1 is not an almanac entry, no selection event is raised.
        SetSelectedEnemy(DEFAULT_SELECTED_ENEMY_ID);
    }


    public static void AddSeenEnemy(int enemyId, bool writeNow = true)
    {
        // Repeats are ignored. Ids with no almanac entry are still recorded and saved.
        if (_enemySeenId.Contains(enemyId))
        {
            return;
        }

        _enemySeenId.Add(enemyId);
        if (_almanacDict.ContainsKey(enemyId))
        {
            _almanacDict[enemyId].ToggleUnlocked(IsEnemySeen(enemyId));
            if (enemySeenEvent != null)
            {
                enemySeenEvent(_almanacDict[enemyId].data);
            }
        }

        // With writeNow false, the id stays only in memory until a later call writes the whole
        // list.
        if (writeNow)
        {
            PlayerPrefsX.SetIntList(PREF_SEEN_ENEMY_IDS, _enemySeenId);
        }
    }

    public static bool IsEnemySeen(int enemyId)
    {
        return _enemySeenId.Contains(enemyId);
    }

    public static void SetSelectedEnemy(int enemyId)
    {
        if (enemySelectedEvent != null && _almanacDict.ContainsKey(enemyId))
        {
            enemySelectedEvent(_almanacDict[enemyId].data);
        }
    }

    public static void ToggleUI(bool isShown)
    {
        if (uiToggledEvent != null)
        {
            uiToggledEvent(isShown);
        }

        if (isShown)
        {
            StateManager.Set(State.EnemyAlmanac);
        }
    }
}
