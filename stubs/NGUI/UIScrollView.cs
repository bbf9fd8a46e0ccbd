// Stand-in for NGUI: UIScrollView, moves its content (no dragging input here).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;

	private Vector3 _startPosition;

	void Awake()
	{
		_startPosition = transform.localPosition;
	}

	/// <summary>
	/// Moves the content back to where it started.
	/// </summary>
	public void ResetPosition()
	{
		transform.localPosition = _startPosition;
	}

	/// <summary>
	/// Moves the content so that the target sits where the content started.
	/// </summary>
	public void CenterOn(Transform target)
	{
		transform.localPosition = _startPosition - transform.InverseTransformPoint(target.position);
	}
}
