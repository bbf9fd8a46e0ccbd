using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Polls the scene's tutorial validators every frame and runs one step at a time: the first
/// validator that holds starts its step and shows its hint; a Complete call ends it.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	#region Static

	private static TutorialValidator _currentValidator;

	/// <summary>
	/// False again once the step ends or its validator is destroyed.
	/// </summary>
	public static bool isRunningATutorial
	{
		get { return _currentValidator != null; }
	}

	public static IEnumerable<TutorialValidator> GetAllValidators()
	{
		return FindObjectsOfType<TutorialValidator>();
	}

	public static void CallMethod(object caller, TutorialCall.Method method)
	{
		if (!isRunningATutorial)
		{
			return;
		}

		Debug.LogFormat("TutorialManager:CallMethod - {0} {1}", method, _currentValidator.name);

		_currentValidator.ToggleHint(false);
		_currentValidator = null;
	}

	public static void AbortCurrentTutorial()
	{
		CallMethod(null, TutorialCall.Method.Abort);
	}

	private static void StartTutorial(TutorialValidator validator)
	{
		Debug.LogFormat("TutorialManager:StartTutorial - {0}", validator.name);

		_currentValidator = validator;
		validator.OnTutorialStart();
		validator.ToggleHint(true);
	}

	#endregion

	void Update()
	{
		if (isRunningATutorial)
		{
			return;
		}

		foreach (TutorialValidator validator in GetAllValidators())
		{
			if (!validator.enabled || validator.IsCompletedForReturnPlayer())
			{
				continue;
			}

			if (validator.IsValidated())
			{
				StartTutorial(validator);
				return;
			}
		}
	}
}
