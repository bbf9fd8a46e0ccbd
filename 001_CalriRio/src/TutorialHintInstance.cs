/*
 * Base for tutorial hints: each enabled hint is tracked in a static list so all can be destroyed
 * at once, and clicking a hint completes the current tutorial step.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialHintInstance : MonoBehaviour
{
	public static List<TutorialHintInstance> hintInstanceList = new List<TutorialHintInstance>();

	protected virtual void OnEnable()
	{
		if (!hintInstanceList.Contains(this))
			hintInstanceList.Add(this);
	}

	protected virtual void OnDisable()
	{
		if (hintInstanceList.Contains(this))
			hintInstanceList.Remove(this);
	}
	
	public static void DestroyAllHintInstances()
	{
		// Unity defers Destroy, so each hint leaves the list later, when its OnDisable runs.
		for (int i = hintInstanceList.Count - 1; i >= 0; i--)
		{
			Destroy(hintInstanceList[i].gameObject);
		}
	}

	public virtual void OnHintClick(Vector3 mousePos)
	{
		TutorialManager.CallMethod(null, TutorialCall.Method.Complete);
	}
}
