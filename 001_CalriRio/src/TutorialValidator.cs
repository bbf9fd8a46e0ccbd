using UnityEngine;

/// <summary>
/// Decides when its tutorial step starts; TutorialManager polls it while no step runs.
/// </summary>
public abstract class TutorialValidator : MonoBehaviour
{
	/// <summary>
	/// The step's hint, shown while the step runs.
	/// </summary>
	[SerializeField]
	private GameObject _hintGO;

	public abstract bool IsValidated();

	/// <summary>
	/// True when a returning player has already done what the step teaches, so it is skipped.
	/// </summary>
	public virtual bool IsCompletedForReturnPlayer()
	{
		return false;
	}

	public virtual void OnTutorialStart()
	{
		Debug.LogFormat("TutorialValidator:OnTutorialStart - {0}", name);
	}

	public void ToggleHint(bool doShow)
	{
		if (_hintGO != null)
		{
			_hintGO.SetActive(doShow);
		}
	}
}
