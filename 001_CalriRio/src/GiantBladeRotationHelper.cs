using UnityEngine;

/// <summary>
/// Keeps a giant blade's mesh at one world angle, whichever way its tower is turned on the block.
/// </summary>
public class GiantBladeRotationHelper : MonoBehaviour
{
	[SerializeField] private Transform _meshTF;
	[SerializeField] private Vector3 _meshAngle;

	public void SetMeshAngle()
	{
		_meshTF.eulerAngles = _meshAngle;
	}
}
