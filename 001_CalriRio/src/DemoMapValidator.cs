/*
 * Fires a tutorial step at most once per enable on hometown map 0, when the configured wave is
 * reached or the house drops below half its maximum health.
 */
using UnityEngine;

public class DemoMapValidator : TutorialValidator
{
	[SerializeField]
	int _waveNum = 1;
	[SerializeField]
	int _houseTriggerHP;
	
	bool _isValidated;
	bool _hasRun;
	
	void OnEnable()
	{
		WaveManager.waveChangedEvent += CheckWave;
		
		_hasRun = false;
	}
	
	void OnDisable()
	{
		WaveManager.waveChangedEvent -= CheckWave;
	}
	
	void CheckWave(int currentWave, int dump)
	{
		// Overwritten on every wave change, so moving past the configured wave sets it back to
		// false.
		_isValidated = _waveNum == currentWave;
	}
	
	public override bool IsValidated()
	{
		var isValidated = _isValidated;
		
		if (!isValidated && House.instance.hp < House.instance.maxHp/2) isValidated = true;
		
		var result = !_hasRun && isValidated && HometownManager.currentMapId == 0 && WorldManager.currentWorldType == WorldType.Hometown;
		
		if (result)
		{
			// Latches until OnEnable clears it, and the wave flag is consumed.
			_hasRun = true;
			_isValidated = false;
		}
		
		return result;
	}
}
