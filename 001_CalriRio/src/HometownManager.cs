/// <summary>
/// Keeps the main campaign's progress as static state: the current map id in PlayerPrefs, a
/// WorldItem, and an optional timed batch of maps under construction. The WorldItem's star
/// dictionary is saved through the game save and marks which maps are unlocked. The static
/// constructor restores all of this in play mode and subscribes to save, login and notification
/// events. Navigation goes through GoToMap, which finishes an expired batch, has WorldManager build
/// the map fully or to the batch's progress, and raises mapChangedEvent. Game-end calls record
/// stars and then either advance or start a new batch, and Write pushes stars to the save after
/// changes.
/// </summary>
public static class HometownManager {
#region Variables
    private const string GS_MAP_STARS                   = "mapStarsDict";
    private const string PREF_CURRENT_MAP_ID            = "HomeTownCurrentMapId";
    private const string PREF_UNLOCK_MAP_END_DATE_TIME  = "MapUnlockEndDateTime";
    private const string PREF_UNLOCK_MAP_IDS            = "MapUnlockIds";
    public const string PREF_UNLOCK_MAP_ASKED_NOTIFICATION
                                                        = "MapUnlockAskedNotification";

    public static int currentMapId { get; private set; }

    public static event UnityEngine.Events.UnityAction worldItemUpdatedEvent;
    public static WorldItem worldItem { get; private set; }

    public static event UnityEngine.Events.UnityAction<MapItem> unlockingMapItemInitializedEvent;
    private static MapItem _unlockingMapItem { get; set; }

    public static event UnityEngine.Events.UnityAction<bool, bool> mapUnlockToggledEvent;

    public static event UnityEngine.Events.UnityAction<int, int, bool, bool> mapChangedEvent;

    public static int unlockedMapCount
    {
        get
        {
            // Without a loaded world item the count falls back to 1.
            return worldItem != null ? worldItem.unlockedMapCount : 1;
        }
    }

    public static bool currentMapUnlocked
    {
        get
        {
            bool isUnlocked = IsMapUnlocked(currentMapId);
            // Reading this property can change state. A locked current map outside the pending
            // batch is force-unlocked up to its id and reported as unlocked. A locked map inside
            // the batch still reports false.
            if (!isUnlocked)
            {
                if (_unlockingMapItem == null || !_unlockingMapItem.mapIdUnlockingList.Contains(currentMapId))
                {
                    _unlockingMapItem = null;
                    UnlockMapTo(currentMapId);
                    return true;
                }
            }
            return isUnlocked;
        }
    }
#endregion //Variables

#region Constructors
    static HometownManager() {
        // Outside play mode nothing is loaded and no events are subscribed.
        if (!UnityEngine.Application.isPlaying) return;

        // A missing value or a stored value below 1 becomes 1, so a stored 0 gives map 1.
        currentMapId = UnityEngine.Mathf.Max(1, UnityEngine.PlayerPrefs.GetInt(PREF_CURRENT_MAP_ID, 1));

        LoadWorldItem();

        //Initialize any left Unlocking Map
        if (UnityEngine.PlayerPrefs.HasKey(PREF_UNLOCK_MAP_END_DATE_TIME)
                && UnityEngine.PlayerPrefs.HasKey(PREF_UNLOCK_MAP_IDS))
        {
            // Both keys must exist to resume a pending batch. The end time is read from its key,
            // with 1200 seconds passed to the helper.
            System.DateTime endDateTime = DateTimeUtils.GetFutureSecondsPlayerPrefs(
                    PREF_UNLOCK_MAP_END_DATE_TIME,
                    1200
            );
            System.Collections.Generic.List<int> mapIdsToUnlock
                    = new System.Collections.Generic.List<int>(
                    CalriRio.PlayerPrefsX.GetIntArray(PREF_UNLOCK_MAP_IDS)
            );

            InitializeUnlockingMapItem(endDateTime, mapIdsToUnlock);
        }
        else if (currentMapId > unlockedMapCount)
        {
            // When no batch is pending but the current id is past the unlocked count, a check runs
            // one real-time second later and may unlock up to the current id.
            CalriRio.TimeManager.InvokeRealtime(VerifyUnlockedMaps, 1f);
        }

        // A save sync rebuilds the item, a login re-checks the posted score, and notification
        // scheduling adds a construction-complete alert.
        CalriRio.GameSaveManager.gameSaveUpdatedEvent += ReloadWorldItem;
        CalriRio.GameFacebookManager.loginStatusUpdatedEvent += CheckPostFacebookScore;
        CalriRio.NotificationLocalManager.scheduleNotificationsStartedEvent += ScheduleNotification;
    }

    private static void LoadWorldItem() {
        System.Collections.Generic.Dictionary<int, int> mapStarsDict
                = CalriRio.GameSaveManager.GetIntDictionary(GS_MAP_STARS, 0);
        // An empty star dictionary triggers the server save's corruption check and a second read
        // before the item is built.
        if (mapStarsDict.Count <= 0) {
            CalriRio.ServerGameSave.instance.CheckCorrupted();
            mapStarsDict = CalriRio.GameSaveManager.GetIntDictionary(GS_MAP_STARS, 0);
        }

        worldItem = new WorldItem(WorldDatabase.GetData(WorldType.Hometown), mapStarsDict);
        if (worldItemUpdatedEvent != null) worldItemUpdatedEvent();
    }

    private static void ReloadWorldItem() {
        UnityEngine.Debug.Log(CalriRio.ServerGameSave.instance);
        LoadWorldItem();
        UnityEngine.Debug.LogFormat("HometownManager:ReloadWorldItem - worldItem={0}", worldItem);
        UnityEngine.Debug.Log(CalriRio.ServerGameSave.instance);
        if (worldItem != null) {
            // Walks from the current id past every map present in the dictionary. With maps 1–7
            // stored and current 5, the walk stops at 8; if map 7 has stars, map 8 is unlocked,
            // becomes current and is written.
            int mapIdNeedCheck = currentMapId;
            while (worldItem.mapStarsDict.ContainsKey(mapIdNeedCheck)) {
                ++mapIdNeedCheck;
            }

            if (worldItem.mapStarsDict.ContainsKey(mapIdNeedCheck - 1)
                    && worldItem.mapStarsDict[mapIdNeedCheck - 1] != 0) {
                worldItem.UnlockMap(mapIdNeedCheck);
                currentMapId = mapIdNeedCheck;
                Write();
            }
        }

        if (WorldManager.currentWorldType == WorldType.Hometown)
            GoToMap(currentMapId);
    }

    private static void ScheduleNotification() {
        // Schedules only when the current map is in the pending batch, timed to the batch's
        // remaining time.
        if (_unlockingMapItem != null && _unlockingMapItem.IsMapUnlocking(currentMapId)) {
            CalriRio.NotificationLocalManager.ScheduleDelayedNotification(
                    "Map contruction completed!",
                    _unlockingMapItem.unlockRemainingTimeSpan,
                    "notification.wav"
            );
        }
    }
#endregion //Constructors

#region Methods
    public static void ResetCurrentMapId() {
        currentMapId = 1;
    }

    public static void OnUnlockingMapItemInitialized() {
        if (unlockingMapItemInitializedEvent != null && _unlockingMapItem != null)
            unlockingMapItemInitializedEvent(_unlockingMapItem);
    }

    public static void GoToCurrentMap(bool isFade = false) {
        GoToMap(currentMapId, isFade);
    }

    /// <summary>
    /// Unlike the direct assignments elsewhere in this class, this setter also persists the id to
    /// PlayerPrefs.
    /// </summary>
    private static void SetCurrentMapId(int mapId) {
        currentMapId = mapId;
        UnityEngine.PlayerPrefs.SetInt(PREF_CURRENT_MAP_ID, currentMapId);
    }

    public static void SetCurrentMapIdToLatest() {
        SetCurrentMapId(unlockedMapCount);
    }

    public static void GoToMap(int mapId, bool isFade = false) {
        bool isMapUnlocking = false;
        bool isMapUnlocked = IsMapUnlocked(mapId);

        // A locked map inside the batch either completes the batch now, if its end time has
        // passed, or shows as under construction. Completing passes false so FinishUnlocking does
        // not call back into GoToMap.
        if (!isMapUnlocked && _unlockingMapItem != null &&
            _unlockingMapItem.IsMapUnlocking(mapId)) {
            if (DateTimeUtils.IsPast(_unlockingMapItem.unlockEndDateTime)) {
                FinishUnlocking(false);
            } else {
                isMapUnlocking = true;
            }
        }

        ToggleMapUnlocking(isMapUnlocking, isFade);
        SetCurrentMapId(mapId);

        // While under construction the map is built to the batch's progress fraction; otherwise it
        // is built fully.
        WorldManager.ChangeCurrentWorldMap(currentMapId, isMapUnlocking
                ? (float)_unlockingMapItem.unlockProgress
                : 1f);
        TwoTouchPan.ResetPanPosition();
        GE_OrbitCamera.AutoZoom();

        if (mapChangedEvent != null) {
            // Locked maps report 0 stars. Maps from id 2 onward are flagged clearable, and any map
            // with at least one star is flagged replayable.
            int mapStarCount = isMapUnlocked ? GetStarCount(mapId) : 0;
            bool isCLearable = mapId >= 2;
            bool isReplayable = GetStarCount(mapId) >= 1;
            mapChangedEvent(currentMapId, mapStarCount, isCLearable, isReplayable);
        }

        GadgetManager.ResetGadgets();
    }

    public static void CheckUnlockNextMap() {
        if (worldItem == null) return;

        int firstUnclearedMap = worldItem.GetEarliestUnclearedMap();
        bool isClearedAllMaps = firstUnclearedMap <= 0;
        int mapToGo = isClearedAllMaps
                ? worldItem.unlockedMapCount + 1
                : firstUnclearedMap;

        // A non-positive earliest uncleared id means all unlocked maps are cleared. Then maps up
        // to 10 unlock at once, and from 11 a timed batch starts if none is pending. For example,
        // 10 cleared maps give mapToGo 11, which starts a batch for 11–15 and shows 11 under
        // construction.
        if (isClearedAllMaps) {
            if (mapToGo < 11) {
                worldItem.UnlockNextMap();
                Write();
            } else if (_unlockingMapItem == null && isClearedAllMaps) {
                SetUnlockingNewMap();
            }
        }

        GoToMap(mapToGo);
    }

    public static void SetUnlockingNewMap() {
        // The batch covers the next 5 ids after the unlocked count, so 15 unlocked gives 16–20,
        // all finishing 1200 seconds from now. Both the end time and the ids are saved so the
        // static constructor can resume them.
        System.DateTime endDateTime = DateTimeUtils.Now().AddSeconds(1200d);
        System.Collections.Generic.List<int> mapIdsToUnlock = new System.Collections.Generic.List<int>();
        for (int i = 1; i <= 5; ++i) {
            if (worldItem != null)
                mapIdsToUnlock.Add(worldItem.unlockedMapCount + i);
        }

        InitializeUnlockingMapItem(endDateTime, mapIdsToUnlock);

        DateTimeUtils.SetPlayerPrefs(PREF_UNLOCK_MAP_END_DATE_TIME, endDateTime);
        CalriRio.PlayerPrefsX.SetIntArray(PREF_UNLOCK_MAP_IDS, mapIdsToUnlock.ToArray());
    }

    public static void InitializeUnlockingMapItem(System.DateTime unlockEndDateTime,
            System.Collections.Generic.List<int> mapIdsToUnlock)
    {
        _unlockingMapItem = new MapItem(unlockEndDateTime, mapIdsToUnlock);
        OnUnlockingMapItemInitialized();
    }

    public static System.TimeSpan GetMapUnlockTimeSpan() {
        if (_unlockingMapItem == null) return System.TimeSpan.Zero;

        // Polling after the batch is done completes it here and moves to the current map.
        if (!_unlockingMapItem.isUnlocked) {
            return _unlockingMapItem.unlockRemainingTimeSpan;
        }
        
        FinishUnlocking();
        return System.TimeSpan.Zero;
    }

    public static void UnlockMapWithCurrency() {
        if (_unlockingMapItem == null) return;

        CurrencyItem currencyItem = _unlockingMapItem.unlockCost;
        // Without enough currency, the quick shop opens with the cost and the batch stays pending.
        if (!CurrencyManager.CheckCurrency(currencyItem)) {
            new CalriRio.Message {
                format = CalriRio.MessageFormat.QuickShop,
                cost = currencyItem,
            }.Show();
            return;
        }

        CurrencyManager.SpendCurrency(currencyItem);
        GameAnalyticsManager.CurrencySpent(currencyItem.amount,
                currencyItem.itemType.ToString().ToLower(), "unlock_map");
        FinishUnlocking();
    }

    public static void UnlockMapWithVideoReward() {
        if (_unlockingMapItem == null) return;

        // FinishUnlocking is passed as the ad's callback, so the batch completes only when the ads
        // manager invokes it.
        AdsManager.ShowRewardedVideo(AdTag.MapUnlock, FinishUnlocking);
    }

    private static void FinishUnlocking() {
        FinishUnlocking(true);
    }

    private static void FinishUnlocking(bool goToCurrentMap) {
        // Every id in the batch is added to the star dictionary. After that, the batch, its saved
        // keys and the construction display are cleared.
        if (_unlockingMapItem != null && _unlockingMapItem.mapIdUnlockingList != null) {
            if (worldItem != null) {
                for (int i = 0, imax = _unlockingMapItem.mapIdUnlockingList.Count; i < imax; ++i) {
                    worldItem.UnlockMap(_unlockingMapItem.mapIdUnlockingList[i]);
                }
            }
        }
        UnlockUnlockingMap();

        ToggleMapUnlocking(false);

        if (worldItem != null)
            Write();

        // Moves to the current map only when asked to and only while the hometown world is active.
        if (goToCurrentMap && WorldManager.currentWorldType == WorldType.Hometown)
            GoToCurrentMap(true);
    }

    public static void UnlockUnlockingMap() {
        _unlockingMapItem = null;
        if (unlockingMapItemInitializedEvent != null) unlockingMapItemInitializedEvent(null);

        UnityEngine.PlayerPrefs.DeleteKey(PREF_UNLOCK_MAP_END_DATE_TIME);
        UnityEngine.PlayerPrefs.DeleteKey(PREF_UNLOCK_MAP_IDS);
    }

    public static void ToggleMapUnlocking(bool doShow, bool doFade = false) {
        if (mapUnlockToggledEvent != null) mapUnlockToggledEvent(doShow, doFade);
    }

    public static bool IsMapUnlocked(int mapId) {
        // Presence in the star dictionary, even with 0 stars, is what makes a map unlocked.
        if (worldItem != null && worldItem.mapStarsDict != null)
            return worldItem.mapStarsDict.ContainsKey(mapId);

        return false;
    }

    public static int GetStarCount(int mapId) {
        return worldItem != null ? worldItem.GetMapStarCount(mapId) : 0;
    }

    public static void CheckStarCount(int starCount) {
        // Runs only for an unlocked current map with at least one star. The save is written only
        // when the item reports a change, but the achievement, leaderboard and Facebook posts are
        // sent every time.
        if (IsMapUnlocked(currentMapId) && starCount >= 1) {
            if (worldItem.UpdateCheckMapStarCount(currentMapId, starCount, false)) {
                Write();
            }

            CalriRio.AchievementManager.Report(Achievement.Maps, worldItem.unlockedMapCount);
            CalriRio.LeaderboardManager.Report(Leaderboard.Maps, worldItem.unlockedMapCount);
            CheckPostFacebookScore();
            CalriRio.GameFacebookManager.PostCelebrateStory("map/" + currentMapId);
        }
    }

    private static void CheckPostFacebookScore() {
        // Posts only when the stored player score is below the unlocked count, so the posted score
        // only rises.
        if (GameFacebookState.myPlayer.score < unlockedMapCount) {
            CalriRio.GameFacebookManager.PostScore(unlockedMapCount, false);
        }
    }

    private static void Write() {
        // An empty dictionary is not written, so an empty item does not replace saved stars.
        if (worldItem != null && worldItem.mapStarsDict != null
                && worldItem.mapStarsDict.Count > 0) {
            CalriRio.GameSaveManager.SetIntDictionary(
                    GS_MAP_STARS,
                    worldItem.mapStarsDict,
                    CalriRio.SyncBehaviour.AutoSync
            );
        }
    }

    public static void VerifyUnlockedMaps() {
        // Unlocks up to the current id when nothing is unlocked or when the current id is more
        // than 5 past the unlocked count. For example, 20 unlocked with current 26 qualifies.
        if (unlockedMapCount == 0 || currentMapId > unlockedMapCount + 5) {
            UnlockMapTo(currentMapId);
        }
    }

    public static bool UnlockMapTo(int mapCount) {
        UnityEngine.Debug.LogFormat("HometownManager:UnlockMapTo({0})", mapCount);
        if (mapCount <= 0)
            return false;

        if (worldItem != null) {
            worldItem.UnlockMapUpTo(mapCount);

            // Ids from 1 up to the entry count minus one get 3 stars, so with 12 entries ids 1–11
            // are passed.
            for (int i = 1, imax = worldItem.mapStarsDict.Count; i < imax; ++i) {
                worldItem.UpdateCheckMapStarCount(i, 3, true);
            }
        }
        Write();

        // A pending batch is dropped once every one of its ids is unlocked.
        if (_unlockingMapItem != null) {
            int alreadyUnlockedCount = 0;
            foreach (int mapId in _unlockingMapItem.mapIdUnlockingList) {
                if (IsMapUnlocked(mapId))
                    ++alreadyUnlockedCount;
            }
            if (alreadyUnlockedCount >= _unlockingMapItem.mapIdUnlockingList.Count)
                _unlockingMapItem = null;
        }

        currentMapId = mapCount;
        GoToCurrentMap(true);

        if (worldItemUpdatedEvent != null) worldItemUpdatedEvent();

        UnityEngine.Debug.LogFormat("MapManager:UnlockMapTo - Succeed, worldItem.unlockedMapCount={0}",
                worldItem.unlockedMapCount);
        return true;
    }
#endregion //Methods
} //HomeTownManager
