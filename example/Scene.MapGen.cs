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
		// Taps hit layer 12: the top block itself, a side block's faces and a path tile's top.
		blockSidePrefab = PrefabWith<BoxCollider> ("BlockSide");
		MapGenFace (blockSidePrefab, "Left", Vector3.left);
		MapGenFace (blockSidePrefab, "Right", Vector3.right);
		MapGenFace (blockSidePrefab, "Back", Vector3.back);
		MapGenFace (blockSidePrefab, "Forward", Vector3.forward);
		blockTopPrefab = PrefabWith<BoxCollider> ("BlockTop");
		blockTopPrefab.layer = 12;
		blockPathPrefab = PrefabWith<BoxCollider> ("BlockPath");
		MapGenFace (blockPathPrefab, "Top", Vector3.up);
		blockPathCornerPrefab = PrefabWith<BoxCollider> ("BlockPathCorner");
		MapGenFace (blockPathCornerPrefab, "Top", Vector3.up);
		stairsPrefab = PrefabWith<BoxCollider> ("Stairs");
		housePrefab = PrefabWith<House> ("House");
		decorationPrefabTFs = new Transform[] { Prefab.Create ("Tree").transform, Prefab.Create ("Rock").transform };
		foreach (Transform decorationTF in decorationPrefabTFs)
			decorationTF.gameObject.AddComponent<Rigidbody> ();

		mapGeneratorController = Add<MapGeneratorController> ("MapGeneratorController", controller => {
			GameObject containerGO = Node (controller.gameObject, "Container");
			Set (controller, "_containerTF", containerGO.transform);
			Set (controller, "_landHolderTF", Node (containerGO, "LandHolder").transform);
			Set (controller, "_propsHolderTF", Node (containerGO, "PropsHolder").transform);
		});

		Add<IntersectionPoint> ("IntersectionPoint", point => Set (point, "_markerGO", Node (point.gameObject, "Marker", false)));

		Add<SeaEnemySpawner> ("SeaEnemySpawner");

		GameObject generatorsGO = Node (null, "MapGenerators", false);
		generatorOriginal = Node (generatorsGO, "Original").AddComponent<MapGeneratorOriginal> ();
		generatorSquare = Node (generatorsGO, "Square").AddComponent<MapGeneratorSquare> ();
		generatorLong = Node (generatorsGO, "Long").AddComponent<MapGeneratorLong> ();
		generatorDouble = Node (generatorsGO, "Double").AddComponent<MapGeneratorDouble> ();
		generatorPyramid = Node (generatorsGO, "Pyramid").AddComponent<MapGeneratorPyramid> ();
		generatorSpiral = Node (generatorsGO, "Spiral").AddComponent<MapGeneratorSpiral> ();
		generatorAR = Node (generatorsGO, "AR").AddComponent<MapGeneratorAR> ();
		Set (generatorSquare, "_generatorOriginal", generatorOriginal);
		Set (generatorLong, "_generatorOriginal", generatorOriginal);
		Set (generatorLong, "_generatorSpiral", generatorSpiral);
		Set (generatorSpiral, "_generatorOriginal", generatorOriginal);
		Set (generatorPyramid, "_peakPropPrefab", Prefab.Create ("PeakProp"));
		generatorsGO.SetActive (true);

		Add<GadgetManager> ("GadgetManager", manager => Set (manager, "_gadgetPrefabs", new GameObject[] {
			PrefabWith<Fence> ("Fence"), PrefabWith<FloatingLandsLine> ("FloatingLands"), PrefabWith<MasterCardGadget> ("MasterCard")
		}));
	}

	/// <summary>
	/// A face of a block on layer 12: a thin collider on the block's side given by normal, and the
	/// face's local up pointing out of it (its forward runs down a side face), so what stands on the
	/// face is placed 0.5 up from the block's centre.
	/// </summary>
	static void MapGenFace (GameObject blockPrefab, string name, Vector3 normal)
	{
		GameObject faceGO = Node (blockPrefab, name, true, true);
		faceGO.layer = 12;
		faceGO.transform.localRotation = normal == Vector3.up ? Quaternion.identity : Quaternion.LookRotation (Vector3.down, normal);
		BoxCollider collider = faceGO.AddComponent<BoxCollider> ();
		collider.center = Vector3.up * 0.5f;
		collider.size = new Vector3 (1f, 0.02f, 1f);
	}
}
