/*
 * Beam weapon whose firing state also shows or hides a beam holder object, and whose range marker
 * is visible only during preview.
 */
using UnityEngine;

public class BeamWeapon : Weapon
{
	[SerializeField] private GameObject _beamHolderGO;
	[SerializeField] private SphereCollider _aimCollider;
	[SerializeField] private GameObject _rangeGO;

	public override void ShowPreview()
	{
		base.ShowPreview();
		ToggleRange(true);
	}

	public override void ShowTower()
	{
		base.ShowTower();
		ToggleRange(false);
	}

	protected override void ToggleDamageDealer(bool enable)
	{
		base.ToggleDamageDealer(enable);
		if(_beamHolderGO != null) {
			_beamHolderGO.SetActive(enable);
		}
	}

	public override void EnableFire()
	{
		// Base EnableFire is not called, but it only calls ToggleDamageDealer, and the override
		// here covers both the base damage dealers and the beam holder.
		ToggleDamageDealer(true);
	}

	public override void DisableFire()
	{
		ToggleDamageDealer(false);
	}

	private void ToggleRange(bool enable)
	{
		if(_rangeGO != null) {
			_rangeGO.SetActive(enable);
		}
	}

	public override void SetRange(float range)
	{
		// Nothing is resized unless both the aim sphere and the marker are assigned.
		if(_aimCollider == null || _rangeGO == null) {
			return;
		}
		
		_aimCollider.radius = range;
		_rangeGO.transform.localScale = Vector3.one * range * 2;
	}
}
