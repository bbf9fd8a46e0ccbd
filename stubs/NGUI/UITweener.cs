// Stand-in for NGUI: UITweener, a tween that runs over frames while enabled and then fires onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay = 0f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float _factor = 0f;
	private float _amountPerDelta = 1f;
	private float _delayLeft = -1f;

	public float tweenFactor
	{
		get { return _factor; }
		set { _factor = Mathf.Clamp01(value); }
	}

	private float amountPerDelta
	{
		get { return duration > 0f ? Mathf.Sign(_amountPerDelta) / duration : Mathf.Sign(_amountPerDelta) * 1000f; }
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if (_delayLeft < 0f) _delayLeft = delay;
		if (_delayLeft > 0f)
		{
			_delayLeft -= delta;
			return;
		}

		// The factor reaches OnUpdate unshaped in this stub, which has no animationCurve or method
		// easing, both of which NGUI applies first.
		_factor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (_factor > 1f) _factor -= Mathf.Floor(_factor);
		}
		else if (style == Style.PingPong)
		{
			if (_factor > 1f) { _factor = 1f - (_factor - 1f); _amountPerDelta = -_amountPerDelta; }
			else if (_factor < 0f) { _factor = -_factor; _amountPerDelta = -_amountPerDelta; }
		}

		if (style == Style.Once && (_factor > 1f || _factor < 0f))
		{
			_factor = Mathf.Clamp01(_factor);
			OnUpdate(_factor, true);
			enabled = false;

			current = this;
			EventDelegate.Execute(onFinished);
			current = null;
		}
		else
		{
			OnUpdate(_factor, false);
		}
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		_amountPerDelta = forward ? 1f : -1f;
		_delayLeft = -1f;
		enabled = true;
	}

	/// <summary>
	/// Puts the tween back at its start, so it plays from there again.
	/// </summary>
	public void ResetToBeginning()
	{
		_delayLeft = -1f;
		_factor = _amountPerDelta < 0f ? 1f : 0f;
		OnUpdate(_factor, false);
	}

	public abstract void SetStartToCurrentValue();

	protected abstract void OnUpdate(float factor, bool isFinished);
}
