/*
 * Tutorial hint that disables UI click detection when it starts; clicking it replays a click at
 * its own screen position, re-enables detection and completes the step.
 */
using UnityEngine;

public class Map1LayTowerHint : TutorialHintInstance
{
	public Vector3 spawnPos;

	// Use this for initialization
	void Start ()
	{
		UIClickDetection.isEnabled = false;
		TwoTouchPan.ResetPanPosition();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Holding the "o" key triggers the hint as if it were clicked.
		if (Input.GetKey("o"))
		{
			OnHintClick(transform.position);
		}
	}
	
	public override void OnHintClick(Vector3 mousePos)
	{
		Vector3 convPos = Camera.main.WorldToScreenPoint (transform.position);
		convPos.z = 0;
		UIClickDetection.TriggerClick (convPos, false);
		UIClickDetection.isEnabled = true;
		
		base.OnHintClick(mousePos);
	}
}
