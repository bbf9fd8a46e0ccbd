using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of map pieces ("lots"): static maps, explosions. Despawned lots are hidden and reused by the
/// next spawn of the same prefab.
/// </summary>
public static class ObjectsGenerator {
    #region Properties
    private static Dictionary<Transform, List<Transform>> _pools = new Dictionary<Transform, List<Transform>>();
    private static List<Transform> _spawnedLots = new List<Transform>();
    #endregion

    #region Methods
    public static Transform SpawnLots(Transform prefab, Vector3 position = default(Vector3)) {
        List<Transform> pool;
        if(!_pools.TryGetValue(prefab, out pool)) {
            pool = new List<Transform>();
            _pools[prefab] = pool;
        }
        // Lots destroyed with their scene are dropped.
        pool.RemoveAll(lot => lot == null);

        Transform lotTF = pool.Find(lot => !lot.gameObject.activeSelf);
        if(lotTF == null) {
            lotTF = Object.Instantiate(prefab, position, prefab.rotation);
            pool.Add(lotTF);
        } else {
            lotTF.position = position;
            lotTF.rotation = prefab.rotation;
            lotTF.gameObject.SetActive(true);
        }
        if(!_spawnedLots.Contains(lotTF)) {
            _spawnedLots.Add(lotTF);
        }
        return lotTF;
    }

    public static void DespawnAllLots() {
        foreach(Transform lotTF in _spawnedLots) {
            if(lotTF != null) {
                lotTF.gameObject.SetActive(false);
            }
        }
        _spawnedLots.Clear();
    }
    #endregion
}
