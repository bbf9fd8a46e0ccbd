/*
 * Growing pumpkin that waits for a target instead of exploding by itself. A finished grow only
 * clears isGrowing, OnTargetLock then starts the explosion, and the end of that clip starts a new
 * grow.
 */
using UnityEngine;

public class ProximityPumpkin : GrowingPumpkin 
{
	[SerializeField] private AutoAim _aimer;
	private Transform _aimerTF;
	private Collider _aimerCollider;
	
	protected override void Awake()
	{
		base.Awake();

		if(_aimer != null) {
			_aimerTF = _aimer.transform;
			_aimerCollider = _aimerTF.GetComponent<Collider>();
		}
	}

	public override void OnAnimEnd()
	{
		if (!isGrowing) {
			Grow();
		} else {
			SeekTarget();
		}
	}

	public void OnTargetLock(Transform dump)
	{
		if (!isGrowing) {
			Explode();
		}
	}

	public override void Grow()
	{
		base.Grow();
		
		ResetAimer();
	}

	private void SeekTarget()
	{
		isGrowing = false;
	}

	private void ResetAimer()
	{
		if(_aimerTF != null) {
			// Grow and Reset both return the aimer to the pumpkin's own origin and orientation.
			_aimerTF.localPosition = Vector3.zero;
			_aimerTF.localRotation = Quaternion.identity;
		}
	}

	public override void Reset()
	{
		base.Reset();
		
		ResetAimer();
	}

	private void ToggleAimer(bool isEnabled)
	{
		if(_aimer != null) {
			_aimer.enabled = isEnabled;
			_aimerCollider.enabled = isEnabled;
		}
	}
}
