/*
 * Moves the object up and down over time, between 0 and 1 unit above its start position.
 */
using UnityEngine;

public class PlatformLiftTest : MonoBehaviour
{
	private Vector3 startPos;

	private float sinFloat;

    void Start() {
    	startPos = transform.position;
    }

    void Update() {
    	sinFloat = (Mathf.Sin( Time.time ) / 2f) + 0.5f;

    	transform.position = startPos + new Vector3( 0f, sinFloat, 0f );
    }
}
