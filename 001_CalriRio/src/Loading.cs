/*
 * One scene instance, set in Awake, backs the static Toggle and Hide, which do nothing before it
 * exists.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A loading overlay with a text and a cancel button.
/// </summary>
public class Loading : MonoBehaviour
{
	private static Loading _instance;

	[SerializeField]
	private GameObject _panelGO;

	[SerializeField]
	private UILabel _label;

	private UnityAction _cancelAction;

	void Awake()
	{
		_instance = this;
	}

	public static void Toggle(bool doShow, string text = "", UnityAction onCancel = null)
	{
		if (_instance == null)
		{
			return;
		}

		_instance._panelGO.SetActive(doShow);
		_instance._label.text = text;
		_instance._cancelAction = doShow ? onCancel : null;
	}

	public static void Hide()
	{
		Toggle(false);
	}

	public void OnCancelClick()
	{
		// The action is copied before Hide clears it, so the callback still runs once, after the
		// overlay is gone.
		UnityAction cancelAction = _cancelAction;
		Hide();

		if (cancelAction != null)
		{
			cancelAction();
		}
	}
}
