using System.Collections;
using UnityEngine;

/// <summary>
/// Placeable only when a short ray straight down hits a top block.
/// </summary>
public class WeaponGroundPlaceableChecker : WeaponPlaceableChecker
{
	[SerializeField] private float _rayLength = 0.3f;

	private int _groundLayerMask = 0x1000;
	
	protected override void CheckPlaceable()
	{
		StartCoroutine(CheckPlaceableCoroutine());
	}

	private IEnumerator CheckPlaceableCoroutine()
	{
		// The cast runs one frame after Init, after the material is reset to the enable one.
		yield return null;
		// A spot blocked in the meantime keeps its disable material.
		if (!enabled) yield break;
		
		_renderer.material = _enableMat;
		_renderer.enabled = true;
		
		Ray ray = new Ray(transform.position, Vector3.down);
		// The 0.3 default ray length is scaled by the map scale.
		var rLength = MapContainer.Scale(_rayLength);

		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, rLength, _groundLayerMask)) {
			ClickDetection cDetec = hit.transform.GetComponent<ClickDetection>();
			if (cDetec == null || cDetec.placementType != CardData.PlacementType.TopBlock) {
				// Ray hit something that is not a top block
				DisableBuild();
			}
		} else {
			// Hitting nothing also blocks the build.
			DisableBuild();
		}
	}
}
