using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy that moves toward the House through two waypoints set from its spawn position, or from
/// where it ends a first rise. Each arrival at a waypoint starts the next tween.
/// </summary>
public class ZeppelinMovement : Enemy
{
	//The height based on the House
	float _height = 2;
	//Calculated target point
	Vector3 _pointone, _pointtwo;
	//The targetted tower in this round
	Tower _targetTower;
	//Register an array for storing all the available tower
	List<Tower> _towers;
	[SerializeField] private float _speed = 0.5f; 
	void OnEnable () {
		FirstShow ();
		// Waypoints are computed once per enable, from the position at that moment; a zeppelin
		// that rises first computes them and sets off when the rise ends.
		if (LeanTween.isTweening (gameObject)) return;
		Calculation ();
		MovingNext ();
	}
	void FixedUpdate() {
		
		// A waypoint counts as reached only when all three coordinates match it exactly.
		if (transform.position.x == _pointone.x) {
			if(transform.position.y == _pointone.y) {
				if(transform.position.z == _pointone.z) {
					MovingNext();
					Debug.Log("arrive point one at time :"+Time.time);
				}
			}
		}

		if (transform.position.x == _pointtwo.x) {
			if(transform.position.y == _pointtwo.y) {
				if(transform.position.z == _pointtwo.z) {
					Debug.Log("arrive point two at time :"+Time.time);
					MovingNext();
				}
			}
		}
	}

	void FirstShow() 
	{
		_myTF.LookAt(House.instance.transform);
		// When the offset of the spawning point v.s. the House is too small, 
		// leanTween show that zeppelin go up first to avoid running fail due to small height
			if (_myTF.position.y < House.instance.transform.position.y + _height) {
				
				// Rises to House height plus 2, the same value as _height, before the path move starts.
				LeanTween.moveY (gameObject, House.instance.transform.position.y + _height, 1.5f).setEase (LeanTweenType.easeInBack).setOnComplete (() => { Calculation (); MovingNext (); });
			}
	}

	void Calculation() 
	{
		_myTF = transform;

		float x,y,z;

		//we have to grap the distance and saved in float x,y,z

		x = House.instance.transform.position.x - _myTF.position.x;
		y = House.instance.transform.position.y - _myTF.position.y;
		z = House.instance.transform.position.z - _myTF.position.z;

		//nav目前的向量分成0.7 加上死點會有耍廢情形。試圖避開
		_pointone = new Vector3 (x*0.7f + _myTF.position.x + Random.Range(7f,7f), _myTF.position.y-0.01f, _myTF.position.z + z *0.7f + Random.Range(7f,9f));
		_pointtwo = new Vector3 (x*0.6f + _myTF.position.x - Random.Range(9f,9f), _myTF.position.y-0.05f, _myTF.position.z + z *0.7f - Random.Range(7f,9f));

		Debug.Log("point one : (" + _pointone.x + "," + _pointone.y + "," + _pointone.z + ")");
		Debug.Log("point two : (" + _pointtwo.x + "," + _pointtwo.y + "," + _pointtwo.z + ")");

	}


	/// <summary>
	/// Moves to point one, then to point two, then to the House
	/// </summary>
	public void MovingNext() 
	{	
		//use to control time
		float _time = 4;
		Debug.Log("moving! start at the time: " + Time.time);

		// The target is picked by height. Point one sits 0.01 below the starting height and point two
		// 0.05 below, so each lower y means the next leg.
		if(gameObject.transform.position.y > _pointone.y) 
		{
			Debug.Log("moving to point 1 !");
			LeanTween.move(gameObject, _pointone, _time).setSpeed(_speed).setEase(LeanTweenType.easeOutSine);
		} 
		else if(gameObject.transform.position.y > _pointtwo.y)
		{
			LeanTween.move(gameObject, _pointtwo , _time).setSpeed(_speed).setEase(LeanTweenType.easeOutSine);
			Debug.Log("moving to point 2 !");
		}
		else 
		{
			LeanTween.move(gameObject, House.instance.transform.position, _time).setSpeed(_speed).setEase(LeanTweenType.easeOutSine);
			Debug.Log("moving to house !");
		}
	}

}
