using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the enemies of a battle from their rows' prefabs and keeps the living ones.
/// </summary>
public static class EnemyGenerator
{
	private static List<Enemy> _enemies = new List<Enemy>();

	/// <summary>
	/// Enemies destroyed with their scene are dropped.
	/// </summary>
	public static int aliveCount
	{
		get
		{
			_enemies.RemoveAll(enemy => enemy == null);
			return _enemies.Count;
		}
	}

	/// <summary>
	/// A ground enemy starts on the given route at the given waypoint; an air enemy ignores both.
	/// </summary>
	public static Enemy SpawnEnemy(EnemyData enemyData, Vector3 position, int route = 0, int waypointIndex = 0)
	{
		if (enemyData == null || enemyData.prefab == null) {
			return null;
		}

		Enemy enemy = Object.Instantiate(enemyData.prefab, position, Quaternion.identity).GetComponent<Enemy>();
		_enemies.Add(enemy);
		enemy.Init(enemyData, route, waypointIndex);
		Debug.LogFormat("EnemyGenerator:SpawnEnemy - {0} spawned at {1}", enemyData.name, position);
		return enemy;
	}

	public static void Despawn(Enemy enemy)
	{
		_enemies.Remove(enemy);
		Object.Destroy(enemy.gameObject);
	}

	public static void DespawnAll()
	{
		foreach (Enemy enemy in _enemies.ToArray()) {
			Despawn(enemy);
		}
	}
}
