/*
 * On a mouse press over this object's collider, forwards the click to the linked hint or, with
 * none linked, completes the tutorial step directly.
 */
using UnityEngine;

public class TutorialLandSlotClick : MonoBehaviour
{
	public TutorialHintInstance tutorialInstance;
	
	void OnMouseDown()
	{
		if (tutorialInstance == null)
		{
			TutorialManager.CallMethod(null, TutorialCall.Method.Complete);
		}
		else
		{
			tutorialInstance.OnHintClick(Input.mousePosition);
		}
	}
}
