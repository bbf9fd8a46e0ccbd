/*
 * Shows each floating text on the label for its position and stamps a hide time; Update
 * deactivates any active label whose time has passed, and a new text on the same position replaces
 * the old one and its timer.
 */
using UnityEngine;

/// <summary>
/// Shows floating texts on one label per position and hides each when its time is up.
/// </summary>
public class FloatingTextManager : MonoBehaviour
{
	private static FloatingTextManager _instance;

	[SerializeField]
	private UILabel[] _labels = new UILabel[2];

	private float[] _hideTimes = new float[2];

	void Awake()
	{
		_instance = this;
	}

	void Update()
	{
		for (int i = 0; i < _labels.Length; i++)
		{
			if (_labels[i].gameObject.activeSelf && Time.time >= _hideTimes[i])
			{
				_labels[i].gameObject.SetActive(false);
			}
		}
	}

	public static void Show(FloatingText floatingText)
	{
		Debug.LogFormat("FloatingText:{0} - {1}", floatingText.position, floatingText.text);

		if (_instance == null)
		{
			return;
		}

		// The enum value indexes both arrays: Top uses label 0, Middle label 1.
		int index = (int)floatingText.position;
		UILabel label = _instance._labels[index];
		label.text = floatingText.text;
		label.gameObject.SetActive(true);
		_instance._hideTimes[index] = Time.time + floatingText.duration;
	}

	public static void Hide(FloatingTextPosition position)
	{
		if (_instance == null)
		{
			return;
		}

		_instance._labels[(int)position].gameObject.SetActive(false);
	}
}
