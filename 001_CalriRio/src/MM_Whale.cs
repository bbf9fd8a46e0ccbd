/*
 * Map model for the whale world, whose current and highest reached map numbers live in the game
 * save and are reloaded when a server save arrives. ChangeMap closes the portals, resets the
 * house, shows the single shared whale object and rebuilds the towers saved in player prefs. When
 * a game ends, towers are saved if any star was earned and otherwise restored from the last save.
 * UpdateProgress advances the map once enough stars are earned and otherwise replays it, and
 * DoForfeit sends the player back to map 1 with no saved towers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MM_Whale : MapModel
{
	const string GS_WHALE_CURRENT_MAP_ID = "whaleWorldCurrentMapId";
	const string GS_WHALE_HIGHEST_MAP_ID = "whaleWorldHighestMapId";
	
	/// <summary>
	/// Player prefs key under which Tower saves and loads the whale world's built towers.
	/// </summary>
	const string PREF_BUILD_TOWERS = "WHALE_LEVEL";
	
	[SerializeField]
	GameObject whalePrefab;
	/// <summary>
	/// Static so one whale object is shared across model instances; created on first use and only
	/// toggled afterwards.
	/// </summary>
	public static GameObject whaleGo;
	
	public WorldController worldInfo;
	
	/// <summary>
	/// Highest map reached; DoForfeit does not reset it, and it drives GetMapStarCount.
	/// </summary>
	int _highestMapId = 1;
	
	public static event UnityEngine.Events.UnityAction<int, int> whaleCampaignUpdateEvent;
	
	public override void Init()
	{
		base.Init();
		
		Load();
		
		// Removing before adding keeps a single subscription if Init runs more than once.
		GameSaveManager.serverGameSaveDownloadedEvent -= Load;
		GameSaveManager.serverGameSaveDownloadedEvent += Load;
	}
	
	void OnDestroy()
	{
		GameSaveManager.serverGameSaveDownloadedEvent -= Load;
	}
	
	void Load()
	{
		mapNum = GameSaveManager.GetInt(GS_WHALE_CURRENT_MAP_ID, 1, true);
		_highestMapId = GameSaveManager.GetInt(GS_WHALE_HIGHEST_MAP_ID, 1, true);
	}
	
	void OnEnable()
	{
		MapModel.instance = this;
		
		GameManager.gameEndedEvent += DoEndGame;
	}

	public override void SetEnvironment()
	{
		EnvironmentManager.SetEnvironment(worldInfo);
	}

	public override void ChangeMap(int i)
	{
		EnemyPortalController.instance.TogglePortal(false);
		SecondarySpawnPoint.instance.TogglePortal(false);
		
		House.Reset();
		
		mapNum = i;
		
		ObjectsGenerator.DespawnAllLots();
		
		RandomUtils.InitState(mapNum);
		
		GenerateWhaleMap();
		
		// Listeners receive the new map number and the world's maximum level.
		if (whaleCampaignUpdateEvent != null)
			whaleCampaignUpdateEvent(mapNum, worldItem.data.maxLevel);
		
		base.ChangeMap(i);
	}
	
	void GenerateWhaleMap()
	{
		if (whaleGo == null)
			whaleGo = Instantiate(whalePrefab) as GameObject;
		else ToggleWhale();
		
		RefreshTowers();
	}
	
	void OnDisable()
	{
		GameManager.gameEndedEvent -= DoEndGame;
		
		ToggleWhale(false);
	}
	
	void ToggleWhale(bool isShown = true)
	{
		if (whaleGo == null) return;
		
		whaleGo.SetActive(isShown);
	}
	
	void DoEndGame()
	{
		// A game that earned stars keeps the towers built in it; one that earned none discards
		// them by reloading the last saved set.
		if (inGameStarCount > 0)
		{
			// Save all towers
			Tower.SaveAllTowers(PREF_BUILD_TOWERS);
		}
		else
		{
			RefreshTowers();
		}
	}
	
	void RefreshTowers()
	{
		// Unity cannot start a coroutine on an inactive object, so an inactive model skips the
		// rebuild.
		if (!gameObject.activeInHierarchy) return;
		
		StartCoroutine(RefreshTowerCoroutine());
	}
	
	IEnumerator RefreshTowerCoroutine()
	{
		// Waits a frame between destroying and loading so the two steps do not run in the same
		// frame.
		yield return new WaitForEndOfFrame();
		
		// Unbuild all aquired towers
		Tower.DestroyAllTowers();
		
		yield return null;
		
		// Rebuild all towers
		Tower.LoadAllTowers(PREF_BUILD_TOWERS, null);
	}
	
	public override bool IsMapUnlocked(int mapId)
	{
		// Compares against the saved current map, not the highest reached, so after a forfeit only
		// map 1 counts as unlocked.
		return mapId <= GameSaveManager.GetInt(GS_WHALE_CURRENT_MAP_ID, 1, true);
	}

	protected override void UpdateProgress()
	{
		// Example with requiredStars 3: earning 3 on map 4 saves 5 as current and raises the
		// highest to 5 if it was 4; earning 2 replays map 4.
		if (inGameStarCount >= worldItem.data.requiredStars)
		{
			GameSaveManager.SetInt(GS_WHALE_CURRENT_MAP_ID, ++mapNum, true, SyncBehaviour.AutoSync);
			
			if (mapNum > _highestMapId)
			{
				_highestMapId = mapNum;
				GameSaveManager.SetInt(GS_WHALE_HIGHEST_MAP_ID, _highestMapId, true, SyncBehaviour.AutoSync);
			}
		}

		ChangeMap(mapNum);
	}
	
	public static void DoForfeit()
	{
		// Only acts while the whale model is the active one.
		if (MapModel.instance == null || MapModel.instance.worldType != WorldType.Whale)
			return;
		
		// Unbuild all aquired towers
		Tower.DestroyAllTowers();
		
		GameSaveManager.SetInt(GS_WHALE_CURRENT_MAP_ID, 1, true, SyncBehaviour.AutoSync);
		PlayerPrefs.DeleteKey(PREF_BUILD_TOWERS);
		
		MapModel.instance.ChangeMap(1);
	}
	
	public override int GetMapStarCount(int mapId)
	{
		// Maps up to the highest reached report the full required stars; later maps report 0.
		return _highestMapId >= mapId ? worldItem.data.requiredStars : 0;
	}
}
