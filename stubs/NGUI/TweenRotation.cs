// Stand-in for NGUI: TweenRotation, turns a transform from one euler rotation to another.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	public override void SetStartToCurrentValue()
	{
		from = value.eulerAngles;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}
