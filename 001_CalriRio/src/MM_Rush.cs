/*
 * Map model for the gold rush world: when that world is current, GoldRushManager sets up the wave
 * manager and supplies the map number, and each map is procedurally generated from its number. All
 * maps count as unlocked, none report stars, and a progress check returns to the gold rush flow.
 */
using UnityEngine;

public class MM_Rush : MapModel
{
	public WorldController[] worlds;
	
	[SerializeField]
	WaveManager _myWaveManager;
	
	const int CHANGE_WORLD_AT = 50;
	
	void OnEnable()
	{
		MapModel.instance = this;
	}

	public override void Init()
	{
        base.Init();
		
		if (WorldManager.currentWorldType == worldType)
		{
			WaveManager.instance = _myWaveManager;
			
			mapNum = GoldRushManager.Init(_myWaveManager);
		}
	}
	
	public override void SetEnvironment()
	{
		if (worlds.Length > 1)
		{
			// mapNum is used without the hometown's minus one; an index of 0 is then bumped to 1,
			// so worlds[0] is never chosen here.
			int id = mapNum / CHANGE_WORLD_AT;
			id %= worlds.Length;
			
			if (id <= 0) id = 1;
			
			EnvironmentManager.SetEnvironment(worlds[id]);
		}
	}
	
	public override void ChangeMap(int i)
	{
		// Routes the one-argument overload to full generation, so the base GoToCurrentMap
		// regenerates the map.
		ChangeMap(i, 1.0f);
	}
	
	public override void ChangeMap(int i, float percentage = 1.0f)
	{
		mapNum = i;
		// Seeded before SetEnvironment and generation, so the same map number rebuilds the same
		// way.
		RandomUtils.InitState(i);
		
		SetEnvironment();
		
		ObjectsGenerator.DespawnAllLots();
		TowerGenerator.DespawnAllTowers();
		
		Generator.instance.maxHeight = 4;
		StartCoroutine(Generator.instance.GenerateCoroutine(i, percentage));
	}

	public override bool IsMapUnlocked(int mapId)
	{
		return true;
	}
	
	public override void UpdateInGameStarCount(int starCount)
	{
		base.UpdateInGameStarCount(starCount);
		
		MapManager.UpdateInGameStarCount(inGameStarCount);
	}

	protected override void UpdateProgress()
	{
		WorldManager.GoToGoldRush();
	}
	
	public override int GetMapStarCount(int mapId)
	{
		return 0;
	}
}
