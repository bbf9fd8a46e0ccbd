/*
 * Placement checker that waits one frame after Init, then casts a short downward ray on layer 12
 * (mask 0x1000). It marks the spot unbuildable if the ray hits a Path block; a miss leaves the
 * spot buildable.
 */
using System.Collections;
using UnityEngine;

public class WeaponNonPathPlaceableChecker : WeaponPlaceableChecker
{
	[SerializeField] private float _rayLength = 2f;

	private const int GROUND_LAYER_MASK = 0x1000;
	
	protected override void CheckPlaceable()
	{
		// StartCoroutine cannot run on an inactive GameObject, so the check is skipped there.
		if(gameObject.activeInHierarchy) {
			StartCoroutine(CheckPlaceableCoroutine());
		}
	}
	
	private IEnumerator CheckPlaceableCoroutine()
	{
		yield return null;

		if(!_weapon.buildAvailable) {
			yield break;
		}
		
		Ray ray = new Ray(transform.position, Vector3.down);
		var rLength = MapContainer.Scale(_rayLength);

		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, rLength, GROUND_LAYER_MASK)) {
			ClickDetection cDetec = hit.transform.GetComponent<ClickDetection>();
			if (cDetec != null && cDetec.placementType == CardData.PlacementType.Path) {
				// Ray hit a path block
				DisableBuild();
			}
		}
	}
}
