using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An enemy of a battle. A ground enemy walks its route's waypoints and then to the house; an air
/// enemy flies straight at the house (or is carried by its own tweens, like a zeppelin). At the
/// house it hits it with its attack power and is gone. HP, speed and attack take the wave's buffs.
/// </summary>
public class Enemy : MonoBehaviour
{
	private const float REACH_DISTANCE = 0.1f;

	protected Transform _myTF;

	private List<Vector3> _waypoints = new List<Vector3>();
	private int _waypointIndex;
	private float _speed;

	public EnemyData data { get; private set; }
	public int hp { get; private set; }
	public int maxHp { get; private set; }
	public bool isAlive { get { return hp > 0; } }

	protected virtual void Awake()
	{
		_myTF = transform;
	}

	/// <summary>
	/// Speed is in blocks a second: a moveSeconds of 0.5 walks 2 blocks a second.
	/// </summary>
	public void Init(EnemyData enemyData, int route, int waypointIndex)
	{
		data = enemyData;
		maxHp = Mathf.Max(1, Mathf.RoundToInt(enemyData.maxHP * BuffManager.GetHpBuff()));
		hp = maxHp;
		_speed = BuffManager.GetSpeedBuff() / Mathf.Max(0.1f, enemyData.moveSeconds);

		_waypoints.Clear();
		if (enemyData.enemyType != EnemyData.EnemyType.Air) {
			_waypoints.AddRange(WaypointManager.GetWaypoints(route));
		}
		_waypointIndex = waypointIndex;

		EnemyAlmanacManager.AddSeenEnemy(enemyData.id);
	}

	/// <summary>
	/// Enemies act only while a battle runs.
	/// </summary>
	protected void Update()
	{
		if (!isAlive || !GameManager.isInGame || !House.instanceExists) {
			return;
		}

		Vector3 target = _waypointIndex < _waypoints.Count ? _waypoints[_waypointIndex] : House.position;
		if (!LeanTween.isTweening(gameObject)) {
			_myTF.position = Vector3.MoveTowards(_myTF.position, target, _speed * Time.deltaTime);
		}

		if (Vector3.Distance(_myTF.position, House.position) <= REACH_DISTANCE) {
			ReachHouse();
		} else if (_waypointIndex < _waypoints.Count && _myTF.position == target) {
			_waypointIndex++;
		}
	}

	public void DealtDamage(int damage, AttackType attackType)
	{
		if (!isAlive) {
			return;
		}

		hp = Mathf.Max(0, hp - damage);
		if (!isAlive) {
			Debug.LogFormat("Enemy:DealtDamage - {0} killed by {1}", data.name, attackType);
			EnemyCounter.AddKill();
			EnemyGenerator.Despawn(this);
		}
	}

	private void ReachHouse()
	{
		int attack = Mathf.RoundToInt(data.attackPower * BuffManager.GetAttackBuff());
		Debug.LogFormat("Enemy:ReachHouse - {0} reached the house, attack {1}", data.name, attack);
		hp = 0;
		EnemyGenerator.Despawn(this);
		House.DealtDamage(attack);
	}
}
