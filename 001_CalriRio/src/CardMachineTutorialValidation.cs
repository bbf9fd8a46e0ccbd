/*
 * Gates a tutorial step on gems, current hometown map, main-menu state and world all matching at
 * once; returning players with over four unlocked maps skip it.
 */
using UnityEngine;

public class CardMachineTutorialValidation : TutorialValidator
{
	public override bool IsValidated()
	{
		return 
			CurrencyManager.gemCount >= 25 
			&& HometownManager.currentMapId == 4 
			&& StateManager.Compare(State.MainMenu)
			&& WorldManager.currentWorldType == WorldType.Hometown;
	}

	public override bool IsCompletedForReturnPlayer()
	{
		return HometownManager.unlockedMapCount > 4;
	}
}
