// Stand-in for NGUI: UIWidget, the base of every drawn element (values only, no drawing).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = Mathf.Clamp01(value); color = c; }
	}

	/// <summary>
	/// Snaps the widget's position to whole units; subclasses size it to their content first.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
	}
}
