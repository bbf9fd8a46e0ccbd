/*
 * Runs a repeating fire cycle on a trap whose Bullet component supplies damage and attack type.
 * After a quiet interval the particles play, and each enemy inside the trigger is damaged at fixed
 * steps; then the cycle starts over. Enemies are tracked through OnTriggerStay and OnTriggerExit.
 * The list is emptied whenever the particles toggle, so only enemies still touching the trigger
 * get hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalriRio;


[RequireComponent(typeof(Bullet))]
public class FireTrap : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem _fireParticleSys;

    private Bullet _bullet;

    [SerializeField]
    private float _triggerTrapInterval = 4;
    [SerializeField]
    private float _triggerTrapLength = 2;
    [SerializeField]
    private float _triggerTrapDamageRate = 2;
    private List<Enemy> _enemies = new List<Enemy>();

    private IEnumerator _dealDamageCoroutine;


    private void Awake()
    {
        _enemies.Clear();
        _bullet = GetComponent<Bullet>();
    }

    private void OnEnable()
    {
        Init();
    }

    private void Init()
    {
        ToggleTrapParticleSystem(false);
        _dealDamageCoroutine = DealDamageCoroutine();
        StartCoroutine(_dealDamageCoroutine);
    }

    private IEnumerator DealDamageCoroutine()
    {
        yield return new WaitForSeconds(_triggerTrapInterval);
        ToggleTrapParticleSystem(true);

        float nextDamageTime = 0;
        // With length 2 and rate 2 the step is 1 second. The loop damages at times 0, 1 and 2 and
        // ends when the counter reaches 3, giving three ticks.
        float damageInterval = _triggerTrapLength / _triggerTrapDamageRate;
        while (nextDamageTime <= _triggerTrapLength)
        {
            foreach (Enemy enemy in _enemies)
            {
                enemy.DealtDamage(_bullet.damage, _bullet.attackType);
            }

            yield return new WaitForSeconds(damageInterval);
            nextDamageTime += damageInterval;
        }

        ToggleTrapParticleSystem(false);
        // Init starts a fresh coroutine, so the next cycle again begins with the quiet interval.
        Init();
    }

    private void ToggleTrapParticleSystem(bool enable = true)
    {
        if (enable)
        {
            _fireParticleSys.Play();
        }
        else
        {
            _fireParticleSys.Stop();
        }
        _enemies.Clear();
    }

    private void OnTriggerStay(Collider otherCollider)
    {
        Enemy gEnemy = otherCollider.GetComponent<Enemy>();
        if (gEnemy == null)
        {
            return;
        }

        // OnTriggerStay fires on every physics step, so an enemy already listed is skipped.
        if (_enemies.Contains(gEnemy))
        {
            return;
        }
        _enemies.Add(gEnemy);
    }

    private void OnTriggerExit(Collider otherCollider)
    {
        Enemy enemy = otherCollider.GetComponent<Enemy>();
        if (enemy == null)
        {
            return;
        }

        if (!_enemies.Contains(enemy))
        {
            return;
        }
        _enemies.Remove(enemy);
    }
}
