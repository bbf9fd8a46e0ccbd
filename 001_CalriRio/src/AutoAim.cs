using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A weapon's aimer: its trigger collider is the weapon's range. It turns to the first living enemy
/// in range and sends OnTargetLock(target) up to its weapon each time it locks on a new one.
/// </summary>
public class AutoAim : MonoBehaviour
{
	private List<Enemy> _enemies = new List<Enemy>();

	public Transform target { get; private set; }

	private void OnDisable()
	{
		_enemies.Clear();
		target = null;
	}

	private void OnTriggerEnter(Collider other)
	{
		Enemy enemy = other.GetComponent<Enemy>();
		if (enemy != null && !_enemies.Contains(enemy)) {
			_enemies.Add(enemy);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		_enemies.Remove(other.GetComponent<Enemy>());
	}

	private void Update()
	{
		_enemies.RemoveAll(enemy => enemy == null || !enemy.isAlive);
		Transform newTarget = _enemies.Count > 0 ? _enemies[0].transform : null;
		if (newTarget != null) {
			transform.LookAt(newTarget);
			if (newTarget != target) {
				SendMessageUpwards("OnTargetLock", newTarget, SendMessageOptions.DontRequireReceiver);
			}
		}
		target = newTarget;
	}
}
