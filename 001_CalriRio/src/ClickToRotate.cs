using UnityEngine;

/// <summary>
/// A scene prop that turns by a step around its up axis when tapped.
/// </summary>
public class ClickToRotate : MonoBehaviour
{
	[SerializeField]
	private float _angle = 90f;

	public void Trigger()
	{
		transform.Rotate(0f, _angle, 0f);
	}
}
