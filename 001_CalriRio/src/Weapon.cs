/*
 * Base weapon that tracks whether its tower may be placed and whether it is built. ShowPreview
 * arms every placement checker below it, and those checkers can clear buildAvailable. ShowTower
 * turns the checkers off, marks the weapon built and enables fire. Firing switches every Bullet
 * below the weapon and its colliders.
 */
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
	public bool buildAvailable = false;
	public bool isBuilt = false;

	private Bullet[] _damageDealerArray;
	private List<Collider> _damageDealerColliderList;

	protected virtual void OnEnable()
	{
		buildAvailable = true;
	}

	public virtual void EnableWeapon(bool isEnabled = true)
	{
		isBuilt = true;
	}

	public virtual void ShowPreview()
	{
		buildAvailable = true;

		var checkers = GetComponentsInChildren<WeaponPlaceableChecker>();
		foreach (var checker in checkers) {
			checker.Init(this);
			checker.enabled = true;
		}
	}

	public virtual void ShowTower()
	{
		var checkers = GetComponentsInChildren<WeaponPlaceableChecker>();
		for (int i = 0; i < checkers.Length; i++) {
			checkers[i].ToggleRenderer(false);
			checkers[i].enabled = false;
		}

		EnableWeapon(true);
		EnableFire();
	}

	protected virtual void OnDisable()
	{
		Reset();
	}

	public virtual void Reset()
	{
		isBuilt = false;
		// Called from OnDisable, so a disabled weapon comes back unbuilt and placeable.
		buildAvailable = true;
	}

	public virtual void EnableFire()
	{
		ToggleDamageDealer(true);
	}

	public virtual void DisableFire()
	{
		ToggleDamageDealer(false);
	}

	protected virtual void ToggleDamageDealer(bool enable)
	{
		// Bullets and their colliders, inactive ones included, are gathered on first use and
		// reused; the search runs again only if no Bullet was found.
		if(_damageDealerArray == null || _damageDealerArray.Length <= 0) {
			_damageDealerArray = GetComponentsInChildren<Bullet>();

			_damageDealerColliderList = new List<Collider>();
			foreach(var bullet in _damageDealerArray) {
				_damageDealerColliderList.AddRange(bullet.GetComponentsInChildren<Collider>(true));
			}
		}
		
		foreach(var bullet in _damageDealerArray) {
			bullet.enabled = enable;
		}
		
		foreach(var collider in _damageDealerColliderList) {
			collider.enabled = enable;
		}
	}

	public virtual void SetRange(float range)
	{

	}
}
