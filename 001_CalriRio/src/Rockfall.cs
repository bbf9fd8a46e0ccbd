/*
 * Rockfall weapon that switches its required RocketMaker together with firing. On each enable it
 * rescales bullet speed from the speed captured in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(RocketMaker))]
public class Rockfall : Weapon
{
	private RocketMaker _rocketMaker;
	private float _initBulletSpeed;

	private void Awake()
	{
		_rocketMaker = GetComponent<RocketMaker>();
		_initBulletSpeed = _rocketMaker.bulletSpeed;
	}

	[ContextMenu("Enable Fire")]
	public override void EnableFire()
	{
		base.EnableFire();
		ToggleRocketMaker(true);
	}

	[ContextMenu("Disable Fire")]
	public override void DisableFire()
	{
		base.DisableFire();
		ToggleRocketMaker(false);
	}
	
	private void ToggleRocketMaker(bool isEnabled) {
		_rocketMaker.enabled = isEnabled;
		if (isEnabled) {
			// With s = MapContainer.Scale(1), speed is initial times (1.6 - 0.6s), so s 1 keeps
			// the initial speed and s 0.5 gives 1.3 times it.
			var speed = _initBulletSpeed * (1.6f - 0.6f * MapContainer.Scale(1));
			_rocketMaker.SetBulletSpeed(speed);
		}
	}
}
