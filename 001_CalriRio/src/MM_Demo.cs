/*
 * Map model for home-town maps. Navigation goes to MapManager's home-town calls, the environment
 * is picked by map number, and ChangeMap either spawns a static prefab map or starts procedural
 * generation after seeding the random state with the map number. Tutorial maps are the mapNum
 * values of StaticMap components in staticMapList, gathered at Start into a static list that
 * IsCurrentMapTutorial reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MM_Demo : MapModel { 
	public WorldController[] worlds;
    public WaveManager myWaveManager;

	private const int CHANGE_WORLD_AT = 50;	// change world after 50 maps

	private static List<int> _tutorialMapList = new List<int>();

	public override void Init() {
        worldItem = MapManager.homeTownWorldItem;

        if (myWaveManager != null) {
            WaveManager.instance = myWaveManager;
        }

		base.Init();
	}

	public static string GetNameFromIndex(int id) {
        string[] list = {
			"Summer", "Lonely Island",
			"Snowy Mountain", 
			"Lava Land",
			"Desert World"
		};

		// Names cycle through five entries and gain a suffix per full cycle: id 7 gives index 2
		// and loop 1, so "Snowy Mountain v1".
		int loop = id / list.Length;
		return list [id % list.Length] + ( loop > 0 ? " v" + loop : string.Empty);
	}	

    #region OVERRIDE

	private void OnEnable() {
		instance = this;
	}

	private void Start() {
		SetTutorialMaps();
	}

	public override void NextMap() {
		MapManager.GoToHomeTownMap(mapNum + 1, false);
	}

    public override void PrevMap() {
		MapManager.GoToHomeTownMap(mapNum - 1, false);
	}

    public override void GoToCurrentMap() {
        MapManager.GoToCurrentHomeTownMap(false);
    }

	public override bool IsCurrentMapTutorial() {
		return _tutorialMapList.Contains(mapNum);
	}

	private void SetTutorialMaps() {
		_tutorialMapList.Clear();
		foreach ( GameObject go in staticMapList ) {
			StaticMap sm = go.GetComponent<StaticMap>();
			if ( sm != null ) {
				_tutorialMapList.Add(sm.mapNum);
			}
		}
	}

	public override void SetEnvironment() {
		// With one world or none, the environment is left unchanged.
		if ( worlds.Length > 1 ) {
			// The world changes every 50 maps and wraps round: maps 1 to 50 give world 0, 51 to
			// 100 world 1, and with 3 worlds map 151 gives (150 / 50) % 3 = 0.
			int  worldId = (mapNum - 1) / CHANGE_WORLD_AT;
			worldId %= worlds.Length;
			EnvironmentManager.SetEnvironment( worlds[worldId] );
		}
	}

    public override void ChangeMap(int i, float percentage = 1f) {
        Debug.Log("ChangeMap from original " + i);

        mapNum = i;

        SetEnvironment();

        ObjectsGenerator.DespawnAllLots();
        TowerGenerator.DespawnAllTowers();

        // Seeding with the map number makes the random draws that follow repeat each time the same
        // map loads.
        UnityEngine.Random.InitState(mapNum);

        if ( mapNum < 21 ) {
            DifficultyController.SetEasy();
        } else {
            DifficultyController.SetRandomDifficulty();
        }

        if (IsStaticMap()) {
            Generator.CleanOldMap();

            GameObject spawn = null;

            spawn = ObjectsGenerator.SpawnLots(GetCurrentMapPrefab().transform, Vector3.zero).gameObject;

            MapGenerator.hasSecondPath = false;

            StaticMap sMap = spawn.GetComponent<StaticMap>();
            if (sMap != null) {
                // Path start, water size and step count come only from a StaticMap component;
                // without one they are not set here.
                Generator.instance.pathStartPosition = sMap.startPos;

                Generator.SetWaterLayer(sMap.width, sMap.length);

                MapGenerator.step = sMap.totalStep;
                spawn.transform.SetParent(Generator.instance.container.transform);
            }
        } else {
            Generator.instance.maxHeight = 4;
            StartCoroutine(
                Generator.instance.GenerateCoroutine(0, percentage)
            );
        }

        base.ChangeMap(i);
    }

    public override bool IsMapUnlocked(int mapId) {
        return MapManager.IsHomeTownMapUnlocked(mapId);
    }

    public override void UpdateInGameStarCount(int starCount) {
        base.UpdateInGameStarCount(starCount);
        MapManager.UpdateInGameStarCount(inGameStarCount);
    }

    protected override void UpdateProgress() {
        MapManager.UpdateCheckStarCount();
    }

    public override int GetMapStarCount(int mapId) {
        return MapManager.GetMapStarCount(mapId);
    }
    #endregion
}
