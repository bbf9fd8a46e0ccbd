/*
 * Base map model for a world: subclasses register in the static instance and override navigation,
 * environment, unlocking and progress. Init builds the world item from the database when a
 * subclass has not set one, then applies the environment. Static maps are found by matching a
 * StaticMap component's mapNum in staticMapList against the current mapNum. Star counts are stored
 * and broadcast through updateStarsEvent.
 */
using UnityEngine;

public class MapModel : MonoBehaviour
{
	public static MapModel instance;
	public WorldType worldType;
	public GameObject[] staticMapList;
	
	public WorldItem worldItem { get; protected set; }
	public int inGameStarCount { get; private set; }
	public int mapNum { get; protected set; }

	public static event UnityEngine.Events.UnityAction<int> updateStarsEvent;

	public virtual void Init()
	{
		if (worldItem == null)
		{
			var worldData = WorldDatabase.GetData(worldType);
			// With no database entry for this world, worldItem stays null and SetEnvironment is
			// skipped.
			if (worldData == null)  return;
			worldItem = new WorldItem(worldData, null);
		}
		
		SetEnvironment();
	}
	
	public virtual void SetEnvironment()
	{
		Debug.Log("Set environment has not yet implemented for : " + GetType());
	}
	
	public virtual bool IsCurrentMapTutorial()
	{
		return false;
	}

	public virtual void NextMap()
	{

	}

	public virtual void PrevMap()
	{
		
	}

	public virtual void GoToCurrentMap()
	{
		ChangeMap(mapNum);
	}

	/// <summary>
	/// Only refreshes the play button; subclasses call it after their own map change.
	/// </summary>
	public virtual void ChangeMap(int i)
	{
		UIMap.UpdatePlayButton();
	}
	
	/// <summary>
	/// Ignores percentage; subclasses that generate maps override this overload.
	/// </summary>
	public virtual void ChangeMap(int mapId, float percentage)
	{
		ChangeMap(mapId);
	}
	
	public virtual void ShowLastMap()
	{
		
	}

	public bool IsStaticMap()
	{
		// Entries without a StaticMap component are skipped.
		foreach (var map in staticMapList)
		{
			var staticMap = map.GetComponent<StaticMap>();
			
			if (staticMap != null && staticMap.mapNum == mapNum)
				return true;
		}
		
		return false;
	}

	public GameObject GetCurrentMapPrefab()
	{
		// Checks the shared instance rather than this object before searching.
		if (MapModel.instance == null) return null;
		
		if (!IsStaticMap()) return null;

		for (int i = 0; i < staticMapList.Length; i++)
		{
			var staticMap = staticMapList[i].GetComponent<StaticMap>();
			if (staticMap != null && staticMap.mapNum == mapNum)
				return staticMapList[i];
		}
		
		return null;
	}
	
	public StaticMap GetCurrentMap()
	{
		if (MapModel.instance == null) return null;
		
		if (!IsStaticMap()) return null;
		
		var currentMap = GetCurrentMapPrefab();
		
		if (currentMap != null)
		{
			var staticMap = currentMap.GetComponent<StaticMap>();
			
			return staticMap;
		}
		else return null;
	}

	public virtual bool IsMapUnlocked(int mapId)
	{
		return false;
	}

	public virtual void UpdateInGameStarCount(int starCount)
	{
		inGameStarCount = starCount;

		if(updateStarsEvent != null)
		{
			updateStarsEvent(inGameStarCount);
		}
	}
	
	/// <summary>
	/// Public entry point for the protected UpdateProgress hook.
	/// </summary>
	public void CheckProgress()
	{
		UpdateProgress();
	}
	
	protected virtual void UpdateProgress()
	{
		
	}
	
	public virtual int GetMapStarCount(int mapId)
	{
		return 0;
	}
}
