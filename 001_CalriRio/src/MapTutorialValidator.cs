/*
 * Tutorial validator that always passes and is never treated as done for returning players.
 */
using UnityEngine;

public class MapTutorialValidator : TutorialValidator
{
	
	public override bool IsValidated()
	{
		return true;
	}

	public override bool IsCompletedForReturnPlayer()
	{
		return false;
	}
}
