/*
 * Ballista weapon that shows its range marker only while it is a preview. Enabling or disabling
 * fire also switches its RocketMaker component and aim collider, on top of the base damage
 * dealers. SetRange keeps the aim sphere and the marker at the same range.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class Ballista : Weapon
{
	[FormerlySerializedAs("aimCollider")]
	[SerializeField] private Collider _aimCollider;
	[SerializeField] private GameObject _rangeGO;
	[SerializeField] private RocketMaker _rocketMaker;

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

	public override void EnableFire()
	{
		base.EnableFire();
		ToggleRocketMaker(true);
		ToggleAimCollider(true);
	}

	public override void DisableFire()
	{
		base.DisableFire();
		ToggleRocketMaker(false);
		ToggleAimCollider(false);
	}
	
	private void ToggleRocketMaker(bool isEnabled)
	{
		// An unassigned RocketMaker is looked up once on the same GameObject and kept in the
		// field.
		if(_rocketMaker == null) {
			_rocketMaker = GetComponent<RocketMaker>();
		}

		if(_rocketMaker != null) {
			_rocketMaker.enabled = isEnabled;
		}
	}

	private void ToggleAimCollider(bool isEnabled)
	{
		if(_aimCollider != null) {
			_aimCollider.enabled = isEnabled;
		}
	}
	
	private void ToggleRange(bool isEnabled)
	{
		if(_rangeGO != null) {
			_rangeGO.SetActive(isEnabled);
		}
	}

	public override void SetRange(float range)
	{
		if(_aimCollider != null && _aimCollider is SphereCollider) {
			(_aimCollider as SphereCollider).radius = range;
		}
		if(_rangeGO != null) {
			// The marker is scaled to the diameter: range 3 sets radius 3 and a scale of 6 on each
			// axis.
			_rangeGO.transform.localScale = Vector3.one * range * 2;
		}
	}
}
