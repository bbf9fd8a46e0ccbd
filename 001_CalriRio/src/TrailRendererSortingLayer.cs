/*
 * Puts the trail on the Default sorting layer at order 80 on start.
 */
using UnityEngine;

public class TrailRendererSortingLayer : MonoBehaviour {
	public TrailRenderer trail;
	void Start () {
		trail.sortingLayerName = "Default";
		trail.sortingOrder = 80;
	}
}
