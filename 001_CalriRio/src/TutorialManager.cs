using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Polls the scene's tutorial validators every frame and runs one step at a time: the first
/// validator that holds starts its step and shows its hint; a Complete call ends it and saves it
/// as done, so it never starts again, while an Abort (as at the end of a battle) only ends it.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	#region Static

	private const string PREF_COMPLETED_TUTORIAL = "TutorialManagerCompleted";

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

		if (method == TutorialCall.Method.Complete)
		{
			PlayerPrefs.SetInt(PREF_COMPLETED_TUTORIAL + _currentValidator.name, 1);
		}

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

	private static bool IsCompleted(TutorialValidator validator)
	{
		return PlayerPrefs.GetInt(PREF_COMPLETED_TUTORIAL + validator.name, 0) == 1;
	}

	#endregion

	void Awake()
	{
		GameManager.gameEndedEvent += OnGameEnded;
	}

	void OnDestroy()
	{
		GameManager.gameEndedEvent -= OnGameEnded;
	}

	/// <summary>
	/// A step still running when the battle ends is aborted, and taps that its hint switched off
	/// come back on.
	/// </summary>
	void OnGameEnded()
	{
		AbortCurrentTutorial();
		UIClickDetection.ToggleAllowClick(true);
	}

	void Update()
	{
		if (isRunningATutorial)
		{
			return;
		}

		foreach (TutorialValidator validator in GetAllValidators())
		{
			if (!validator.enabled || validator.IsCompletedForReturnPlayer() || IsCompleted(validator))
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
