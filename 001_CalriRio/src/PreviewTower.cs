using UnityEngine;

/// <summary>
/// A build indicator. It sits on top of the tapped block, as its child, until TowerConstructor takes
/// it back.
/// </summary>
public class PreviewTower : MonoBehaviour
{
	public void SetBuildPosition(RaycastHit hit)
	{
		transform.SetParent(hit.transform);
		transform.localPosition = Vector3.up * 0.5f;
		transform.localRotation = Quaternion.identity;
	}
}
