/*
 * Validates only once ever: the first check made in game on hometown map 1 sets a player pref, and
 * every later check returns false.
 */
using UnityEngine;

public class Map1TutorialValidation : TutorialValidator
{
	public override bool IsValidated()
	{
		if (PlayerPrefs.GetInt("MAP_TUTORIAL1",0) == 0)
		{
			if (HometownManager.currentMapId == 1 && GameManager.isInGame)
			{
				PlayerPrefs.SetInt("MAP_TUTORIAL1", 1);
				
				return true;
			}
		}
		
		return false;
	}
}
