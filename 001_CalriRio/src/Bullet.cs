using UnityEngine;

/// <summary>
/// Damage dealer. Fixed on its weapon it hits each enemy that touches it (unless its weapon deals
/// the damage itself, like a fire trap). Launched by a RocketMaker it flies at its target, or
/// straight ahead, and explodes once its hit points are used up or its life time is over.
/// </summary>
public class Bullet : MonoBehaviour, IWeaponDamage<int>
{
	public int damage = 1;
	public AttackType attackType;

	[SerializeField] private bool _damageOnContact = true;
	[SerializeField] private Transform _explosionPrefab;
	[SerializeField] private float _lifeTime = 3f;

	protected int _hp;

	private float _speed;
	private Transform _target;
	private float _explodeTime;

	protected virtual void OnEnable()
	{
		_hp = 1;
	}

	public void SetDamage(int newDamage)
	{
		damage = newDamage;
	}

	public void Launch(Transform target, float speed, int newDamage)
	{
		_target = target;
		_speed = speed;
		damage = newDamage;
		_explodeTime = Time.time + _lifeTime;
	}

	protected void Update()
	{
		if (_speed <= 0) {
			return;
		}

		if (Time.time >= _explodeTime) {
			Stop();
			return;
		}

		Vector3 direction = _target != null && _target.gameObject.activeInHierarchy
			? (_target.position - transform.position).normalized : transform.forward;
		transform.position += direction * _speed * Time.deltaTime;
	}

	/// <summary>
	/// A flying bullet loses what it dealt from its hit points, at least 1 a hit: a boulder with 10
	/// runs over enemies until it has dealt 10.
	/// </summary>
	protected virtual void OnTriggerEnter(Collider other)
	{
		Enemy enemy = other.GetComponent<Enemy>();
		if (enemy == null || !_damageOnContact || !enemy.isAlive) {
			return;
		}

		int enemyHp = enemy.hp;
		enemy.DealtDamage(damage, attackType);

		if (_speed > 0) {
			_hp -= Mathf.Max(1, Mathf.Min(damage, enemyHp));
			if (_hp <= 0) {
				Stop();
			}
		}
	}

	private void Stop()
	{
		_speed = 0;
		Explode();
	}

	protected virtual void Explode()
	{
		ExplosionManager.GenerateExplosion(_explosionPrefab, transform.position);
		Destroy(gameObject);
	}
}
