/*
 * Spawns explosion effects through ObjectsGenerator and throttles them to at most one per 0.1
 * seconds of game time across all callers, because the next allowed time is static.
 */
using UnityEngine;

public class ExplosionManager : MonoBehaviour {
    #region Properties

    private static float _nextExplosionTime = 0f;
    
    #endregion

    #region Gererate Methods

    public static Transform GenerateExplosion(Transform tf, Vector3 pos, bool skipExplsionWaitingTime = false) {
        if(tf == null) {
            return null;
        }

        // The bypass flag still pushes the shared next time forward, which delays normal callers.
        if(Time.time > _nextExplosionTime || skipExplsionWaitingTime) {
            _nextExplosionTime = Time.time + 0.1f;
            return ObjectsGenerator.SpawnLots(tf, pos);
        }

        return null;
    }

    #endregion
}
