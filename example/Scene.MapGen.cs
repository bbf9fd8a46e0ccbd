using UnityEngine;

/// <summary>
/// Map generation part of the scene: the map holders, the path marker, the sea, one generator per
/// variant, the gadget manager with its prefabs, and the placeholder prefabs the
/// WorldMapControllers (built with the worlds, Scene.Worlds.cs) point at.
/// </summary>
public static partial class Scene
{
	public static GameObject blockSidePrefab;
	public static GameObject blockTopPrefab;
	public static GameObject blockPathPrefab;
	public static GameObject blockPathCornerPrefab;
	public static GameObject stairsPrefab;
	public static GameObject housePrefab;
	public static Transform[] decorationPrefabTFs;

	public static MapGeneratorController mapGeneratorController;
	public static MapGeneratorOriginal generatorOriginal;
	public static MapGeneratorSquare generatorSquare;
	public static MapGeneratorLong generatorLong;
	public static MapGeneratorDouble generatorDouble;
	public static MapGeneratorPyramid generatorPyramid;
	public static MapGeneratorSpiral generatorSpiral;
	public static MapGeneratorAR generatorAR;

	static partial void BuildMapGen ()
	{
		// Blocks carry colliders (their placement types are set with the battle part); props a Rigidbody.
		blockSidePrefab = BlockPrefab ("BlockSide");
		blockTopPrefab = BlockPrefab ("BlockTop");
		blockPathPrefab = BlockPrefab ("BlockPath");
		blockPathCornerPrefab = BlockPrefab ("BlockPathCorner");
		stairsPrefab = BlockPrefab ("Stairs");
		housePrefab = Prefab.Create ("House");
		housePrefab.AddComponent<House> ();
		decorationPrefabTFs = new Transform[] { Prefab.Create ("Tree").transform, Prefab.Create ("Rock").transform };
		foreach (Transform decorationTF in decorationPrefabTFs)
			decorationTF.gameObject.AddComponent<Rigidbody> ();

		GameObject controllerGO = new GameObject ("MapGeneratorController");
		controllerGO.SetActive (false);
		GameObject containerGO = new GameObject ("Container");
		containerGO.transform.SetParent (controllerGO.transform);
		GameObject landHolderGO = new GameObject ("LandHolder");
		landHolderGO.transform.SetParent (containerGO.transform);
		GameObject propsHolderGO = new GameObject ("PropsHolder");
		propsHolderGO.transform.SetParent (containerGO.transform);
		mapGeneratorController = controllerGO.AddComponent<MapGeneratorController> ();
		Set (mapGeneratorController, "_containerTF", containerGO.transform);
		Set (mapGeneratorController, "_landHolderTF", landHolderGO.transform);
		Set (mapGeneratorController, "_propsHolderTF", propsHolderGO.transform);
		controllerGO.SetActive (true);

		GameObject intersectionGO = new GameObject ("IntersectionPoint");
		intersectionGO.SetActive (false);
		GameObject markerGO = new GameObject ("Marker");
		markerGO.transform.SetParent (intersectionGO.transform);
		markerGO.SetActive (false);
		Set (intersectionGO.AddComponent<IntersectionPoint> (), "_markerGO", markerGO);
		intersectionGO.SetActive (true);

		new GameObject ("SeaEnemySpawner").AddComponent<SeaEnemySpawner> ();

		GameObject generatorsGO = new GameObject ("MapGenerators");
		generatorsGO.SetActive (false);
		generatorOriginal = Generator<MapGeneratorOriginal> (generatorsGO, "Original");
		generatorSquare = Generator<MapGeneratorSquare> (generatorsGO, "Square");
		generatorLong = Generator<MapGeneratorLong> (generatorsGO, "Long");
		generatorDouble = Generator<MapGeneratorDouble> (generatorsGO, "Double");
		generatorPyramid = Generator<MapGeneratorPyramid> (generatorsGO, "Pyramid");
		generatorSpiral = Generator<MapGeneratorSpiral> (generatorsGO, "Spiral");
		generatorAR = Generator<MapGeneratorAR> (generatorsGO, "AR");
		Set (generatorSquare, "_generatorOriginal", generatorOriginal);
		Set (generatorLong, "_generatorOriginal", generatorOriginal);
		Set (generatorLong, "_generatorSpiral", generatorSpiral);
		Set (generatorSpiral, "_generatorOriginal", generatorOriginal);
		Set (generatorPyramid, "_peakPropPrefab", Prefab.Create ("PeakProp"));
		generatorsGO.SetActive (true);

		GameObject gadgetManagerGO = new GameObject ("GadgetManager");
		gadgetManagerGO.SetActive (false);
		Set (gadgetManagerGO.AddComponent<GadgetManager> (), "_gadgetPrefabs", new GameObject[] {
			GadgetPrefab<Fence> ("Fence"), GadgetPrefab<FloatingLandsLine> ("FloatingLands"), GadgetPrefab<MasterCardGadget> ("MasterCard")
		});
		gadgetManagerGO.SetActive (true);
	}

	static GameObject BlockPrefab (string name)
	{
		GameObject prefab = Prefab.Create (name);
		prefab.AddComponent<BoxCollider> ();
		return prefab;
	}

	static T Generator<T> (GameObject parentGO, string name) where T : MapGenerator
	{
		GameObject go = new GameObject (name);
		go.transform.SetParent (parentGO.transform);
		return go.AddComponent<T> ();
	}

	static GameObject GadgetPrefab<T> (string name) where T : Component
	{
		GameObject prefab = Prefab.Create (name);
		prefab.AddComponent<T> ();
		return prefab;
	}
}
