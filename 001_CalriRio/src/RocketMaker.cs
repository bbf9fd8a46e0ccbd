using UnityEngine;

/// <summary>
/// Launcher. While enabled it launches a copy of its bullet every _fireInterval seconds, at its
/// aimer's target, or straight ahead when it has no aimer. Its damage is the card's.
/// </summary>
public class RocketMaker : MonoBehaviour, IWeaponDamage<int>
{
	[SerializeField] private Bullet _bulletPrefab;
	[SerializeField] private AutoAim _aimer;
	[SerializeField] private float _bulletSpeed = 5f;
	[SerializeField] private float _fireInterval = 1f;

	private int _damage;
	private float _nextFireTime;

	public float bulletSpeed { get { return _bulletSpeed; } }

	private void Awake()
	{
		_damage = _bulletPrefab.damage;
	}

	public void SetBulletSpeed(float speed)
	{
		_bulletSpeed = speed;
	}

	public void SetDamage(int damage)
	{
		_damage = damage;
	}

	private void Update()
	{
		if (Time.time < _nextFireTime || (_aimer != null && _aimer.target == null)) {
			return;
		}

		_nextFireTime = Time.time + _fireInterval;
		// Launched before it is enabled (its prefab is kept inactive), so its OnEnable reads the card's
		// damage: a boulder's hit points are set from it.
		Bullet bullet = Instantiate(_bulletPrefab, transform.position, transform.rotation);
		bullet.Launch(_aimer != null ? _aimer.target : null, _bulletSpeed, _damage);
		bullet.gameObject.SetActive(true);
	}
}
