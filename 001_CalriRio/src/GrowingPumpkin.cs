/*
 * Pumpkin weapon that loops two animation clips. Each call to OnAnimEnd plays Explode after a grow
 * and GrowFromNothing after an explode, and isGrowing records which clip was started last.
 * Enabling starts a grow, and the animation stops when the Tower on the same GameObject is
 * despawned.
 */
using UnityEngine;

[RequireComponent(typeof(Tower))]
public class GrowingPumpkin : WeaponWithMultipleToggle
{
	[SerializeField] private Animation _myAnim;
	
	protected Tower _myTower;
	
	protected bool isGrowing;

	protected virtual void Awake()
	{
		_myTower = GetComponent<Tower>();
	}

	protected override void OnEnable()
	{
		Tower.towerDespawnedEvent += OnTowerDespawned;

		base.OnEnable();
		Grow();
	}

	protected override void OnDisable()
	{
		Tower.towerDespawnedEvent -= OnTowerDespawned;

		base.OnDisable();
	}

	private void OnTowerDespawned(Tower despawningTower)
	{
		if(_myTower == despawningTower && _myAnim != null) {
			_myAnim.Stop();
		}
	}

	public virtual void OnAnimEnd()
	{
		if (isGrowing) {
			Explode();
		} else {
			Grow();
		}
	}

	public virtual void Explode()
	{
		isGrowing = false;
		PlayAnim("Explode");
	}

	public virtual void Grow()
	{
		isGrowing = true;
		PlayAnim("GrowFromNothing");
	}

	private void PlayAnim(string animName)
	{
		if(_myAnim == null) {
			return;
		}
		
		_myAnim.Play(animName);
	}
}
