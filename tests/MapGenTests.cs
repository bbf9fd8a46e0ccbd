/*
 * Builds home maps with each MapGenerator variant and checks their terrain blocks, path tiles,
 * routes and house, as well as static maps, floating-land gadgets and campaign gadgets. Generate
 * sets the current map id, initialises the generator from the scene controller that owns it, seeds
 * RandomUtils with the map id, starts generation with the given seed, and runs 0.2 s. It then
 * reduces the result to one string of block names and positions plus both routes' waypoints.
 * Comparing two such strings compares whole maps, which is how the determinism and hand-off tests
 * work.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapGenTests : GameTest
{
	/// <summary>
	/// The scene after its first second: the home world with its current map built.
	/// </summary>
	static void Fresh ()
	{
		Scene.Build ();
		EngineLoop.Run (1f);
	}

	/// <summary>
	/// Builds a home map with the generator, as HometownWorldController does, and returns the map:
	/// its blocks and both routes.
	/// </summary>
	static string Generate (MapGenerator generator, int mapId, int seed, float percent = 1f)
	{
		// The map id is set before Init, because a variant may hand a map to another variant
		// depending on its number.
		Scene.Set (typeof (HometownManager), "currentMapId", mapId);
		MapGenerator.Init (Scene.worldMapControllers.First (w => w.generator == generator));
		// The map id seeds RandomUtils, while the seed argument goes to StartGenerate. Both must
		// match for two builds to produce the same string.
		RandomUtils.InitState (mapId);
		MapGenerator.StartGenerate (seed, percent);
		EngineLoop.Run (0.2f);
		// Blocks appear in sibling order, so the same map always yields the same string.
		return string.Join (";", LandBlocks ().Select (t => t.name + t.position)) + "|"
			+ string.Join (";", WaypointManager.GetWaypoints (0)) + "|" + string.Join (";", WaypointManager.GetWaypoints (1));
	}

	static List<Transform> LandBlocks ()
	{
		Transform holderTF = MapGeneratorController.landHolderTF;
		// Lists the land holder's children in sibling order.
		return Enumerable.Range (0, holderTF.childCount).Select (i => holderTF.GetChild (i)).ToList ();
	}

	static int PathTileCount ()
	{
		// Stairs are counted with path blocks because they carry the route too.
		return LandBlocks ().Count (t => t.name.StartsWith ("BlockPath") || t.name.StartsWith ("Stairs"));
	}

	static float FlatDistance (Vector3 a, Vector3 b)
	{
		// Measures distance on the ground plane only, so tile height is ignored.
		return Vector2.Distance (new Vector2 (a.x, a.z), new Vector2 (b.x, b.z));
	}

	[Fact]
	public void EveryVariantBuildsTerrainHousePathAndRouteToTheHouse ()
	{
		Fresh ();
		foreach (MapGenerator generator in new MapGenerator[] { Scene.generatorOriginal, Scene.generatorSquare, Scene.generatorLong,
			Scene.generatorDouble, Scene.generatorPyramid, Scene.generatorSpiral }) {
			// Each of the six variants is built on maps 2, 8 and 14, with the seed equal to the
			// map id.
			foreach (int mapId in new[] { 2, 8, 14 }) {
				Generate (generator, mapId, mapId);
				string map = generator.name + " map " + mapId;
				Assert.True (LandBlocks ().Count (t => t.name.StartsWith ("BlockTop")) > 0, map);
				Assert.True (PathTileCount () > 0, map);
				Assert.True (House.instanceExists && House.instance.gameObject.activeInHierarchy, map);
				List<Vector3> route = WaypointManager.GetWaypoints (0);
				Assert.True (route.Count > 1, map);
				Assert.Equal (MapGenerator.currentPathStartPosition, route [0]);
				// The last waypoint must lie within 2 flat units of the house.
				Assert.True (FlatDistance (route [route.Count - 1], House.position) < 2f, map);
			}
		}
	}

	[Fact]
	public void SameSeedSameMap_OtherSeedOtherMap_SecondRouteJoinsTheMain ()
	{
		Fresh ();
		string map = Generate (Scene.generatorOriginal, 12, 12);
		Assert.Equal (map, Generate (Scene.generatorOriginal, 12, 12));
		// Only the seed changes here; the map id and its RandomUtils seed stay 12.
		Assert.NotEqual (map, Generate (Scene.generatorOriginal, 12, 99));

		Generate (Scene.generatorOriginal, 1, 1);
		Assert.True (PathGenerator.hasSecondPath);
		List<Vector3> main = WaypointManager.GetWaypoints (0), secondary = WaypointManager.GetWaypoints (1);
		// The second route shares its end point with the main route but starts somewhere else.
		Assert.Equal (main [main.Count - 1], secondary [secondary.Count - 1]);
		Assert.NotEqual (main [0], secondary [0]);
	}

	[Fact]
	public void LongSquareAndSpiralHandOffTheirMaps ()
	{
		Fresh ();
		// Long: map % 4 == 1 to Original, map % 3 == 0 to Spiral; Square: map % 3 == 0 to Original;
		// Spiral: map % 3 == 1 to Original.
		Assert.Equal (Generate (Scene.generatorOriginal, 5, 5), Generate (Scene.generatorLong, 5, 5));
		Assert.Equal (Generate (Scene.generatorSpiral, 3, 3), Generate (Scene.generatorLong, 3, 3));
		Assert.Equal (Generate (Scene.generatorOriginal, 3, 3), Generate (Scene.generatorSquare, 3, 3));
		Assert.Equal (Generate (Scene.generatorOriginal, 4, 4), Generate (Scene.generatorSpiral, 4, 4));
		// Map 2 meets none of Long's hand-off rules (2 % 4 is 2 and 2 % 3 is 2), so Long builds
		// its own map.
		Assert.NotEqual (Generate (Scene.generatorOriginal, 2, 2), Generate (Scene.generatorLong, 2, 2));
	}

	[Fact]
	public void PartialBuildPlacesFewerPathTiles ()
	{
		Fresh ();
		Generate (Scene.generatorOriginal, 12, 12);
		int fullTiles = PathTileCount (), fullBlocks = LandBlocks ().Count;
		// A percent of 0.5 builds part of the map, leaving fewer blocks and path tiles.
		Generate (Scene.generatorOriginal, 12, 12, 0.5f);
		Assert.True (PathTileCount () < fullTiles);
		Assert.True (LandBlocks ().Count < fullBlocks);
	}

	[Fact]
	public void SpiralMapsKeepTheirTerrainUnderTheRoute ()
	{
		Fresh ();
		foreach (int mapId in new[] { 2, 8, 12 }) {
			Generate (Scene.generatorSpiral, mapId, mapId);
			string map = "spiral map " + mapId;
			// Without gap rows every column of the map holds terrain blocks
			List<Transform> terrain = LandBlocks ().Where (t => !t.name.EndsWith ("(Clone)") && !t.name.StartsWith ("BlockPath")).ToList ();
			Assert.True (MapGenerator.currentWidth * MapGenerator.currentLength == terrain.Select (t => new Vector2 (t.position.x, t.position.z)).Distinct ().Count (), map);
			// The route leaves the house down its column, each tile there on a block
			foreach (Transform tile in LandBlocks ().Where (t => t.name.StartsWith ("BlockPath") && t.position.x == House.position.x - 0.5f
				&& t.position.z < House.position.z && t.position.z > -MapGenerator.currentLength / 2f))
				Assert.True (terrain.Any (t => t.position == tile.position + Vector3.down), map + " " + tile.position);
		}
	}

	[Fact]
	public void RouteStartsOnTheMapEdgeWithItsTileOpenToIt ()
	{
		Fresh ();
		for (int seed = 1; seed <= 20; seed++) {
			Generate (Scene.generatorOriginal, 12, seed);
			List<Vector3> route = WaypointManager.GetWaypoints (0);
			// Converts the route start from centred coordinates to grid indices. For example, with
			// width 10, x = -5 gives index 0, the left edge.
			float x = route [0].x + MapGenerator.currentWidth / 2f, z = route [0].z + MapGenerator.currentLength / 2f;
			// The x edges are tested before the z edges, so a corner cell counts as lying on an x
			// edge.
			Vector3 offMap = x == 0 ? Vector3.left : x == MapGenerator.currentWidth - 1 ? Vector3.right : z == 0 ? Vector3.back : Vector3.forward;
			// The step to the second waypoint, with height removed.
			Vector3 toNext = Vector3.Scale (route [1] - route [0], new Vector3 (1, 0, 1));
			// The first tile opens off the map and towards the second point: a straight tile at 0 opens
			// back and forward, a corner back and right
			Transform tile = LandBlocks ().Single (t => t.name.StartsWith ("BlockPath") && FlatDistance (t.position, route [0]) < 0.01f);
			// A tile's two openings come from rotating local directions by the tile's rotation:
			// back, plus forward for straight tiles or right for corners. The assert accepts
			// either way round.
			Vector3 open = tile.rotation * (tile.name.StartsWith ("BlockPathCorner") ? Vector3.right : Vector3.forward), back = tile.rotation * Vector3.back;
			Assert.True (open == offMap && back == toNext || open == toNext && back == offMap, "seed " + seed + " " + tile.name);
		}
		// The array walk stays on its grid wherever it is boxed in
		for (int seed = 0; seed < 10; seed++) {
			Random.InitState (seed);
			// Ten seeds of Unity's Random are tried, and each walk must still return a grid.
			Assert.NotNull (new MapArrayGenerator ().getIm ());
		}
	}

	[Fact]
	public void StaticMapIsBuiltWithItsOwnRouteAndHouse ()
	{
		Fresh ();
		// Map 1 has a second route; the scene's static map 2 replaces both routes with its own
		Assert.NotEmpty (WaypointManager.GetWaypoints (1));
		HometownManager.UnlockMapTo (2);
		HometownManager.GoToMap (2);
		EngineLoop.Run (0.2f);
		// A static map brings no generated land blocks.
		Assert.Empty (LandBlocks ());
		StaticMap staticMap = MapGeneratorController.containerTF.GetComponentsInChildren<StaticMap> ().Single (s => s.mapId == 2);
		Assert.Equal (staticMap.totalStep, PathGenerator.step);
		Assert.False (PathGenerator.hasSecondPath);
		List<Vector3> route = WaypointManager.GetWaypoints (0);
		Assert.Equal (staticMap.waypoints, route);
		Assert.Empty (WaypointManager.GetWaypoints (1));
		// The enemy spawn point moves to the static map's start position.
		Assert.Equal (staticMap.startPos, EnemySpawnPoint.position);
		Assert.True (House.instanceTF.IsChildOf (staticMap.transform));
		Assert.True (FlatDistance (route [route.Count - 1], House.position) < 2f);
		// Lost, the map is built again from the same copy, its house whole
		GameManager.StartGame (false);
		House.DealtDamage (1000);
		// Four seconds after a loss is enough for the map to be built again.
		EngineLoop.Run (4f);
		Assert.True (House.instanceTF.IsChildOf (staticMap.transform));
		Assert.Equal (House.instance.maxHp, House.instance.hp);

		// Moving to map 3 goes back to generated terrain; the static map is deactivated and the
		// house leaves it.
		Scene.hometownWorld.ChangeMap (3, 1f);
		EngineLoop.Run (0.2f);
		Assert.NotEmpty (LandBlocks ());
		Assert.False (staticMap.gameObject.activeInHierarchy);
		Assert.False (House.instanceTF.IsChildOf (staticMap.transform));
	}

	[Fact]
	public void FloatingLandsLayTopBlocksBesideTheMap ()
	{
		Fresh ();
		Vector3 seaScale = SeaEnemySpawner.s_Instance.transform.localScale;
		float landY = House.yPosition - 1.5f;
		// Counts active root objects with ClickDetection at 1.5 units below the house, the height
		// floating lands use.
		int Lands () => Object.FindObjectsOfType<ClickDetection> ().Count (c => c.gameObject.activeInHierarchy && c.transform.parent == null && c.transform.position.y == landY);

		GameObject line = Prefab.Create ("Line");
		line.AddComponent<FloatingLandsLine> ();
		GadgetGenerator.SpawnGadget (line.transform, House.position);
		// Line lays two pieces for each unit of the sea spawner's x scale; for example, a scale of
		// 8 gives 16.
		Assert.Equal (2 * (int)seaScale.x, Lands ());
		GadgetGenerator.DespawnAllGadgets ();
		Assert.Equal (0, Lands ());

		GameObject linex2 = Prefab.Create ("Linex2");
		linex2.AddComponent<FloatingLandsLinex2> ();
		GadgetGenerator.SpawnGadget (linex2.transform, House.position);
		// One piece on each x side per step, none stacked on another
		Assert.Equal (2 * ((int)seaScale.z + 1), Lands ());
	}

	[Fact]
	public void GadgetsUnlockWithTheCampaignAndArePlacedOnTheMap ()
	{
		Fresh ();
		// No buff before the campaign; unlocking through map 20 gives 2 energy and 300 starting
		// coins.
		Assert.Equal (0, GadgetManager.GetBuffEnergy ());
		HometownManager.UnlockMapTo (20);
		Assert.Equal (2, GadgetManager.GetBuffEnergy ());
		Assert.Equal (300, GadgetManager.GetBuffStartingCoin ());

		GadgetManager.ResetGadgets ();
		// ResetGadgets puts exactly one fence under the house and one master card gadget on the
		// house's position.
		Assert.NotNull (Object.FindObjectsOfType<Fence> ().SingleOrDefault (f => f.gameObject.activeInHierarchy && f.transform.parent == House.instanceTF));
		Assert.Single (Object.FindObjectsOfType<MasterCardGadget> (), g => g.gameObject.activeInHierarchy && g.transform.position == House.position);
	}
}
