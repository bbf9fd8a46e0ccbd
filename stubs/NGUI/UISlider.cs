// Stand-in for NGUI: UISlider, a 0..1 value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	private float _value = 1f;

	public float value
	{
		get { return _value; }
		set { _value = Mathf.Clamp01(value); }
	}
}
