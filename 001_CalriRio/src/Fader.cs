/*
 * Drives one overlay TweenAlpha toward opaque or clear from its current alpha, so a fade started
 * mid-fade continues on; the overlay is deactivated after a fade ends fully clear.
 */
using UnityEngine;

/// <summary>
/// Fades a black overlay in and out with its TweenAlpha; the overlay is hidden once clear.
/// </summary>
public class Fader : MonoBehaviour
{
	private const float DEFAULT_DURATION = 1f;

	private static Fader _instance;

	[SerializeField]
	private TweenAlpha _overlayTween;

	void Awake()
	{
		_instance = this;
		EventDelegate.Add(_overlayTween.onFinished, OnFadeFinished);
	}

	public static void FadeOutToBlack(float duration)
	{
		Fade(1f, duration);
	}

	public static void FadeInFromBlack()
	{
		FadeInFromBlack(DEFAULT_DURATION);
	}

	public static void FadeInFromBlack(float duration)
	{
		Fade(0f, duration);
	}

	private static void Fade(float alpha, float duration)
	{
		if (_instance == null)
		{
			return;
		}

		TweenAlpha tween = _instance._overlayTween;
		tween.gameObject.SetActive(true);
		// Starting from the current value instead of the tween's stored start avoids a jump when a
		// fade is cut short.
		tween.SetStartToCurrentValue();
		tween.to = alpha;
		tween.duration = duration;
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	private void OnFadeFinished()
	{
		if (_overlayTween.value <= 0f)
		{
			_overlayTween.gameObject.SetActive(false);
		}
	}
}
