/*
 * A base for map generators that holds the most recently enabled instance, the map size settings
 * and the prefabs. It sends every spawn through ObjectsGenerator, under a shared container and
 * shifted by the terrain offset. Generate only starts GenerateCoroutine, which subclasses
 * override. The static helpers clear the previous map or size the water plane, and both return
 * early when no generator has been enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Generator : MonoBehaviour 
{
	public static Generator instance;
	#region Public Properties
	
	public GameObject container;
	public WorldController currentWorld;
	public Vector3 pathStartPosition;

	public int width = 8, length = 8, maxHeight = 4, mapLevel = 1;
	public GeneratorType generatorType;

	#endregion

	#region Private Properties

	[SerializeField] protected GameObject _stairs, _home, _path, _intersectionGO;

	[SerializeField] protected int[,] terrain;
	[SerializeField] protected Vector3 _terrainOffset;
	#endregion

	#region Event
	
	public static event UnityAction<Vector3> newStartingPathGeneratedEvent;
	public static event UnityAction loadingNewMapEvent;

	#endregion

	#region Unity Methods

	void OnEnable()
	{
		// The last generator enabled becomes the one the static helpers act on.
		instance = this;
	}

	#endregion
	#region Methods

	public void SetGenerator(WorldController worldInfo) {
		currentWorld = worldInfo;
	}

	public void Generate(int randomSeed, float percent = 1f)
	{
		StartCoroutine(GenerateCoroutine(randomSeed, percent));
	}

	public virtual IEnumerator GenerateCoroutine(int randomSeed, float percent = 1f)
	{
		return null;
	}

	protected void CheckNewStartEvent(Vector3 pos)
	{
		if (newStartingPathGeneratedEvent != null)
		{
			newStartingPathGeneratedEvent(pos);
		}
	}
	
	protected void CheckLoadingNewMap()
	{
		if (loadingNewMapEvent != null)
		{
			loadingNewMapEvent();
		}
	}
	
	public static void CleanOldMap()
	{
		if (instance == null)
		{
			return;
		}

		// Despawns the spawned lots, closes the secondary portal and hides the intersection
		// object.
		ObjectsGenerator.DespawnAllLots();
		SecondarySpawnPoint.instance.TogglePortal(false);
		instance._intersectionGO.SetActive(false);
	}

	public static void SetWaterLayer(int width, int length) {
		if (instance == null)
			return;
		SeaWaveManager.instance.transform.position = new Vector3(-0.5f, -1.2f, -0.5f);
		// A zero size falls back to 7, and 5 is added as a margin, so an 8x8 map gives a 13x13
		// water plane.
		SeaWaveManager.instance.transform.localScale = new Vector3((width == 0 ? 7 : width) + 5, 2f, (length == 0 ? 7 : length) + 5);
	}
	protected GameObject SpawnObject (GameObject prefab, float x, float y, float z)
	{
		return SpawnObject(prefab, new Vector3(x, y, z));
	}

	protected GameObject SpawnObject (GameObject prefab, Vector3 position)
	{
		// Subtracting the offset converts grid coordinates into world placement for every spawn.
		position -= _terrainOffset;

		Transform t = ObjectsGenerator.SpawnLots(prefab.transform, position);
		// Parenting under the container groups all map pieces under one object.
		t.parent = container.transform;

		return t.gameObject;
	}
	#endregion
}
