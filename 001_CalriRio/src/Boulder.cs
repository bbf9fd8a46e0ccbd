/*
 * Boulder projectile that takes its damage as hit points each time it is enabled, and waits two
 * frames after being triggered before running the base explosion.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Boulder : Bullet
{
	private Rigidbody _rigidBody;

	private void Awake()
	{
		_rigidBody = GetComponent<Rigidbody>();
		_rigidBody.SetDensity(10);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		_hp = damage;
	}

	protected override void Explode()
	{
		StartCoroutine(ExplodeCoroutine());
	}

	protected IEnumerator ExplodeCoroutine()
	{
		yield return null;
		yield return null;
		base.Explode();
	}
}
