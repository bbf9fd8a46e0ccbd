/*
 * Supplies a spawn point for air enemies. On each game start, the scene instance is moved to one
 * side of the house and raised above the tallest map column. The static getter then adds a random
 * offset of length one. Until an instance registers, the getter works from the house position
 * instead.
 */
using UnityEngine;
using CalriRio;
public class AirEnemySpawnPoint : Singleton<AirEnemySpawnPoint>
{
    public static Vector3 position
    {
        get
        {
            if (_instanceTF != null)
            {
                return _instanceTF.position + Random.onUnitSphere;
            }

            // spawnRadius stays 0 until an instance has been enabled and copied its inspector
            // value.
            return House.position + new Vector3(-spawnRadius, spawnRadius, -spawnRadius) + Random.onUnitSphere;
        }
    }

    public static float spawnRadius;
    public static float spawnHeight;

    private static Transform _instanceTF;

    [SerializeField]
    private float _spawnRadius = 7f;
    [SerializeField]
    private float _spawnHeight = 2f;

    private void OnEnable()
    {
        _instanceTF = transform;
        spawnRadius = _spawnRadius;
        spawnHeight = _spawnHeight;
        GameManager.gameStartedEvent += SetPosition;
    }

    private void OnDisable()
    {
        GameManager.gameStartedEvent -= SetPosition;
    }

    private void SetPosition()
    {
        if (!House.instanceExists)
        {
            return ;
        }

        Vector3 housePos = House.position;
        // Each axis moves against the sign of the house coordinate. A house at (3, y, -2) with
        // radius 7 gives x -4 and z 5, and Mathf.Sign(0) is 1.
        Vector3 adjustedPos = housePos + Vector3.left * _spawnRadius * Mathf.Sign(housePos.x)
                                + Vector3.back * _spawnRadius * Mathf.Sign(housePos.z);
        adjustedPos.y = MapGenerator.currentMaxHeight + _spawnHeight;
        adjustedPos = MapContainer.Scale(adjustedPos);
        
        _instanceTF.position = adjustedPos;
    }
}
