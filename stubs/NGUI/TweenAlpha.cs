// Stand-in for NGUI: TweenAlpha, fades the widget on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private UIWidget _widget;

	public float value
	{
		// Only a UIWidget fades here; NGUI also fades panels and materials.
		get { return widget != null ? widget.alpha : 1f; }
		set { if (widget != null) widget.alpha = value; }
	}

	private UIWidget widget
	{
		get { if (_widget == null) _widget = GetComponent<UIWidget>(); return _widget; }
	}

	public override void SetStartToCurrentValue()
	{
		from = value;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
