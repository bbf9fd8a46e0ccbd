using UnityEngine;

/// <summary>
/// Worlds part of the scene: the main camera rig, one WorldMapController per generator variant,
/// the world controllers (with the battle part's wave managers, the home world's static map and
/// the whale) under the WorldManager, the EnvironmentManager with its weather, the EnergyManager
/// and the GameManager that starts the game.
/// </summary>
public static partial class Scene
{
	public static WorldManager worldManager;
	public static GameManager gameManager;
	public static EnergyManager energyManager;
	public static HometownWorldController hometownWorld;
	public static DungeonWorldController dungeonWorld;
	public static EndlessWorldController endlessWorld;
	public static EndlessWorldController goldRushWorld;
	public static WhaleWorldController whaleWorld;
	public static ARWorldController arWorld;
	public static WorldMapController[] worldMapControllers;

	static partial void BuildWorlds ()
	{
		Add<TwoTouchPan> ("CameraRig", pan => {
			GameObject cameraGO = Node (pan.gameObject, "Main Camera");
			cameraGO.tag = "MainCamera";
			cameraGO.AddComponent<Camera> ();
			cameraGO.AddComponent<GE_OrbitCamera> ();
		});

		Add<EnvironmentManager> ("EnvironmentManager", environment => {
			GameObject environmentGO = environment.gameObject;
			Set (environment, "_weatherGOs", new GameObject[] { null, Node (environmentGO, "Rain", false), Node (environmentGO, "Snow", false) });
			GameObject mapsGO = Node (environmentGO, "WorldMaps");
			worldMapControllers = new WorldMapController[] {
				WorldMap (mapsGO, "Original", generatorOriginal, Habitat.Forest, WeatherType.None),
				WorldMap (mapsGO, "Square", generatorSquare, Habitat.Island, WeatherType.None),
				WorldMap (mapsGO, "Long", generatorLong, Habitat.Snow, WeatherType.Snow),
				WorldMap (mapsGO, "Double", generatorDouble, Habitat.Lava, WeatherType.None),
				WorldMap (mapsGO, "Pyramid", generatorPyramid, Habitat.Graveyard, WeatherType.Rain),
				WorldMap (mapsGO, "Spiral", generatorSpiral, Habitat.Candy, WeatherType.None),
				WorldMap (mapsGO, "AR", generatorAR, Habitat.Forest, WeatherType.None),
			};
		});

		// Every world starts switched off; the WorldManager switches them
		GameObject worldsGO = Node (null, "Worlds", false);
		WorldMapController[] maps = worldMapControllers;
		hometownWorld = World<HometownWorldController> (worldsGO, WorldType.Hometown, waveManager,
			maps [0], maps [1], maps [2], maps [3], maps [4], maps [5]);
		Set (hometownWorld, "_staticMapGOs", new GameObject[] { StaticMapPrefab () });
		dungeonWorld = World<DungeonWorldController> (worldsGO, WorldType.Dungeon, waveManager, maps [0]);
		endlessWorld = World<EndlessWorldController> (worldsGO, WorldType.Endless, waveManager, maps [1]);
		// Gold rush is a score run like endless, on the square 7 x 7 map
		goldRushWorld = World<EndlessWorldController> (worldsGO, WorldType.GoldRush, waveManager, maps [1]);
		whaleWorld = World<WhaleWorldController> (worldsGO, WorldType.Whale, airWaveManager, maps [0]);
		Set (whaleWorld, "_whalePrefab", WhalePrefab ());
		arWorld = World<ARWorldController> (worldsGO, WorldType.AR, waveManager, maps [6]);
		worldManager = worldsGO.AddComponent<WorldManager> ();
		Set (worldManager, "_worldControllers", new WorldController[] { hometownWorld, dungeonWorld, endlessWorld, goldRushWorld, whaleWorld, arWorld });
		worldsGO.SetActive (true);

		energyManager = Add<EnergyManager> ("EnergyManager");
		gameManager = Add<GameManager> ("GameManager");
	}

	static WorldMapController WorldMap (GameObject parentGO, string name, MapGenerator generator, Habitat habitat, WeatherType weatherType)
	{
		GameObject go = Node (parentGO, name);
		WorldMapController worldMap = go.AddComponent<WorldMapController> ();
		worldMap.blockSidePrefab = blockSidePrefab;
		worldMap.blockTopPrefab = blockTopPrefab;
		worldMap.blockPathPrefab = blockPathPrefab;
		worldMap.blockPathCornerPrefab = blockPathCornerPrefab;
		worldMap.stairsPrefab = stairsPrefab;
		worldMap.housePrefab = housePrefab;
		worldMap.decorationPrefabTFs = decorationPrefabTFs;
		worldMap.waterGO = Node (go, "Water", false);
		worldMap.habitat = habitat;
		worldMap.weatherType = weatherType;
		worldMap.generator = generator;
		return worldMap;
	}

	static TWorld World<TWorld> (GameObject parentGO, WorldType worldType, WaveManager waves, params WorldMapController[] maps)
		where TWorld : WorldController
	{
		GameObject go = Node (parentGO, worldType.ToString (), false);
		TWorld world = go.AddComponent<TWorld> ();
		world.worldType = worldType;
		Set (world, "_staticMapGOs", new GameObject[0]);
		Set (world, "_mapControllers", maps);
		world.SetWaveManager (waves);
		return world;
	}

	/// <summary>
	/// The whale's back: a row of land blocks to build towers on, each tapped through its collider
	/// on layer 12, as MapGenerator's land.
	/// </summary>
	static GameObject WhalePrefab ()
	{
		GameObject whale = Prefab.Create ("Whale");
		for (int i = 0; i < 5; i++) {
			GameObject block = Node (whale, "Back" + i, true, true);
			block.transform.localPosition = new Vector3 (i - 2, 0f, 0f);
			block.AddComponent<BoxCollider> ();
			CombatBlock (block, CardData.PlacementType.TopBlock);
			block.layer = 12;
		}
		PrefabHouse (whale, new Vector3 (3f, 0.5f, 0f));
		return whale;
	}

	/// <summary>
	/// Home map 2, built by hand: a 5 x 5 field of land blocks on layer 12 with a path of tiles on
	/// layer 13 up its left edge and across to the house, and the StaticMap with its start, size
	/// and route (a waypoint above each tile, as a generated map's).
	/// </summary>
	static GameObject StaticMapPrefab ()
	{
		GameObject map = Prefab.Create ("StaticMap2");
		StaticMap staticMap = map.AddComponent<StaticMap> ();
		staticMap.mapId = 2;
		staticMap.width = 5;
		staticMap.length = 5;
		Vector3[] path = { new Vector3 (-2f, 0f, -2f), new Vector3 (-2f, 0f, -1f), new Vector3 (-2f, 0f, 0f),
			new Vector3 (-1f, 0f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (1f, 0f, 0f) };
		for (int x = -2; x <= 2; x++) {
			for (int z = -2; z <= 2; z++) {
				bool isPath = System.Array.IndexOf (path, new Vector3 (x, 0f, z)) >= 0;
				GameObject block = Node (map, (isPath ? "BlockPath" : "BlockTop") + map.transform.childCount.ToString ("D3"), true, true);
				block.transform.localPosition = new Vector3 (x, 0f, z);
				block.AddComponent<BoxCollider> ();
				CombatBlock (block, isPath ? CardData.PlacementType.Path : CardData.PlacementType.TopBlock);
				block.layer = isPath ? 13 : 12;
			}
		}
		foreach (Vector3 tile in path)
			staticMap.waypoints.Add (tile + Vector3.up);
		staticMap.startPos = staticMap.waypoints [0];
		staticMap.totalStep = path.Length;
		PrefabHouse (map, new Vector3 (2f, 1.5f, 0f));
		return map;
	}

	/// <summary>
	/// A house on a hand-built prefab, with the hit points of the maps' house prefab.
	/// </summary>
	static void PrefabHouse (GameObject parent, Vector3 localPosition)
	{
		GameObject houseGO = Node (parent, "House", true, true);
		houseGO.transform.localPosition = localPosition;
		Set (houseGO.AddComponent<House> (), "_maxHp", housePrefab.GetComponent<House> ().maxHp);
	}
}
