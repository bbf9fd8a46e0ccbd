/*
 * Validates a tutorial step once when the player is in game on a configured hometown map and wave,
 * in a configured world, and not on a mission. Each instance adds its map number to a shared
 * static list on Awake. ResetStaticMapValidation re-arms every such validator known to
 * TutorialManager unless a mission is running.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticMapTutorialValidation : TutorialValidator
{
	public static List<int> mapIdList = new List<int>();
	public int mapNum;
	
	protected bool _hasRun;
	
	public int waveNum;
	[SerializeField]
	WorldType _world;
	
	protected void Awake()
	{
		_hasRun = false;
		
		// The static list is not cleared here, so each new instance appends its number again.
		mapIdList.Add(mapNum);
	}
	
	public override bool IsValidated()
	{
		if (!_hasRun && HometownManager.currentMapId == mapNum && GameManager.isInGame)
		{
			// A waveNum of 0 accepts any wave.
			if (waveNum == 0 || WaveManager.currentWave == waveNum)
			{
				if (_world == WorldManager.currentWorldType)
				{
					if (!MissionManager.onMission)
					{
						_hasRun = true;
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	public static void ResetStaticMapValidation()
	{
		if (MissionManager.onMission) return;
		
		foreach (var validator in TutorialManager.GetAllValidators())
		{
			var staticMapValidation = validator as StaticMapTutorialValidation;
			
			if (staticMapValidation == null) continue;
			staticMapValidation.ResetValidation();
		}
	}
	
	void ResetValidation()
	{
		_hasRun = false;
	}
}
