/*
 * Base placement checker on a renderer that shows an enable or disable material over a preview
 * tower. Trigger overlaps with layers 11, 12 or 13, or with another tower's checker, call
 * DisableBuild. DisableBuild clears the weapon's buildAvailable, switches to the disable material
 * and disables this component. Reset undoes all of that.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[RequireComponent(typeof(Renderer))]
public class WeaponPlaceableChecker : MonoBehaviour
{
	[SerializeField, Required, AssetsOnly] protected Material _disableMat;
	[SerializeField, Required, AssetsOnly] protected Material _enableMat;
	
	protected Renderer _renderer;
	protected Weapon _weapon;

	protected virtual void Awake()
	{
		_renderer = GetComponent<Renderer>();
	}

	public void Init(Weapon weapon)
	{
		_weapon = weapon;
		CheckPlaceable();
	}

	protected virtual void CheckPlaceable()
	{
		
	}

	public void ToggleRenderer(bool isEnabled)
	{
		_renderer.enabled = isEnabled;
	}

	protected virtual void OnEnable()
	{
		_renderer.material = _enableMat;
		_renderer.enabled = true;
	}

	public void Reset()
	{
		if(_weapon != null) {
			_weapon.buildAvailable = true;
		}
		enabled = true;
		var collider = GetComponent<Collider>();
		if(collider != null) {
			// Turning the collider off and on lets overlaps that already exist be reported again.
			collider.enabled = false;
			collider.enabled = true;
		}
		_renderer.material = _enableMat;
		_renderer.enabled = true;
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		var otherLayer = other.gameObject.layer;
		if(otherLayer == 11 || otherLayer == 12 || otherLayer == 13) {
			DisableBuild();
		} else {
			var otherChecker = other.GetComponent<WeaponPlaceableChecker>();
			if(otherChecker != null) {
				// Ignore myself when upgrade detection is in progress
				if(UITowerControl.selectedTower == null || UITowerControl.selectedTower.weapon != otherChecker._weapon) {
					DisableBuild();
				}
			}
		}
	}

	protected void DisableBuild()
	{
		if(_weapon != null) {
			_weapon.buildAvailable = false;
		}

		_renderer.material = _disableMat;
		enabled = false;
	}
}
