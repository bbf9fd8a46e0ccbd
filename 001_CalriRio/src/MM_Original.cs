/*
 * Map model for the hometown world: navigation is delegated to MapManager, and ChangeMap either
 * spawns a hand-made static map prefab or procedurally generates the map from its number. Init
 * takes the hometown world item before calling the base, so the base only applies the environment.
 * OnEnable registers the object as the shared MapModel.instance, and Start records which map
 * numbers are static so IsCurrentMapTutorial can answer. Star counts and progress checks are
 * forwarded to MapManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class MM_Original : MapModel
{
	public WorldController[] worlds;
	public WaveManager myWaveManager;
	
	/// <summary>
	/// How many consecutive maps share one environment before SetEnvironment moves on to the next
	/// world.
	/// </summary>
	private const int CHANGE_WORLD_AT = 50;
	
	/// <summary>
	/// Static, so it is shared by every instance and rebuilt by each SetTutorialMaps call.
	/// </summary>
	static List<int> _tutorialMapList = new List<int>();
	
	[SerializeField]
	Vector2 _orbitCameraDefaultView = new Vector2(401.15241599f, 33.4810905457f);
	
	public override void Init()
	{
		worldItem = MapManager.homeTownWorldItem;
		
		// Optional: only replaces the shared wave manager when one is assigned.
		if (myWaveManager != null) 
			WaveManager.instance = myWaveManager;
		
		base.Init();
	}
	
	public static string GetNameFromIndex(int id)
	{
		string[] worldNames = new string[] { "Summer","Lonely Island","Snowy Mountain","Lava Land","Desert World" };
		
		// Worked example with five names: id 7 gives name index 2 and cycle 2, so " 2.0" is
		// appended to the localized name; ids 0 to 4 get no suffix.
		int cycle = id / worldNames.Length + 1;
		
		return LocalizeUtils.Localize(TermCategory.World, worldNames[id % worldNames.Length]) + (cycle > 1 ? string.Format(" {0:0.0}", cycle):string.Empty);
	}
	
	void OnEnable()
	{
		MapModel.instance = this;
	}
	
	void Start()
	{
		SetTutorialMaps();
		
		GE_OrbitCamera.SetOrbit(_orbitCameraDefaultView, 70);
	}

	
	public override void NextMap()
	{
		MapManager.GoToHomeTownMap(mapNum+1, false);
	}

	public override void PrevMap()
	{
		MapManager.GoToHomeTownMap(mapNum-1, false);
	}
	
	public override void GoToCurrentMap()
	{
		MapManager.GoToCurrentHomeTownMap(false);
	}
	
	public override bool IsCurrentMapTutorial()
	{
		return _tutorialMapList.Contains(mapNum);
	}
	
	void SetTutorialMaps()
	{
		// Cleared first so a previous Start does not leave duplicate map numbers.
		_tutorialMapList.Clear();
		
		foreach (var go in staticMapList)
		{
			var staticMap = go.GetComponent<StaticMap>();
			if (staticMap != null)
				_tutorialMapList.Add(staticMap.mapNum);
		}
	}
	
	public override void SetEnvironment()
	{
		if (worlds.Length > 1)
		{
			// Maps 1 to 50 use world 0, 51 to 100 world 1, and the index wraps with the world
			// count; with a single world the environment is left unchanged.
			int id = (mapNum-1) / CHANGE_WORLD_AT;
			id %= worlds.Length;
			EnvironmentManager.SetEnvironment(worlds[id]);
		}
	}
	
	public override void ChangeMap(int i, float percentage = 1.0f)
	{
		mapNum = i;
		
		SetEnvironment();
		
		ObjectsGenerator.DespawnAllLots();
		TowerGenerator.DespawnAllTowers();
		
		// Called before difficulty and generation, so both start from state derived from the map
		// number.
		RandomUtils.InitState(mapNum);
		
		// Maps below 21 are always easy; from 21 on, difficulty is chosen from the map number.
		if (mapNum < 21) DifficultyController.SetEasy();
		else DifficultyController.SetRandomDifficulty(mapNum);
		
		if (IsStaticMap())
		{
			// Remove all current lots
			Generator.CleanOldMap();
			
			// Create new one
			var go = ObjectsGenerator.SpawnLots(GetCurrentMapPrefab().transform, Vector3.zero).gameObject;
			MapGenerator.hasSecondPath = false;
	
			var staticMap = go.GetComponent<StaticMap>();
			if (staticMap != null)
			{
				// Configure paths
				Generator.instance.pathStartPosition = staticMap.startPos;
				
				Generator.SetWaterLayer(staticMap.width, staticMap.length);
				MapGenerator.step = staticMap.totalStep;
				
				go.transform.SetParent(Generator.instance.container.transform);
			}
		}
		else
		{
			Generator.instance.maxHeight = 4;
			// The coroutine builds the map over frames, so base.ChangeMap below runs before
			// generation finishes.
			StartCoroutine(Generator.instance.GenerateCoroutine(mapNum, percentage));
		}
		
		base.ChangeMap(i);
	}

	public override bool IsMapUnlocked(int mapId)
	{
		return MapManager.IsHomeTownMapUnlocked(mapId);
	}
	
	public override void UpdateInGameStarCount(int starCount)
	{
		base.UpdateInGameStarCount(starCount);
		
		MapManager.UpdateInGameStarCount(inGameStarCount);
	}
	
	protected override void UpdateProgress()
	{
		MapManager.UpdateCheckStarCount();
	}
	
	public override int GetMapStarCount(int mapId)
	{
		return MapManager.GetMapStarCount(mapId);
	}
}
