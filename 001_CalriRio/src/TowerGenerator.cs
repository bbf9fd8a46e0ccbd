using UnityEngine;

/// <summary>
/// Makes tower copies from card prefabs and removes them.
/// </summary>
public static class TowerGenerator
{
	public static Transform SpawnTower(Transform prefab, Vector3 position)
	{
		return Object.Instantiate(prefab, position, prefab.rotation);
	}

	/// <summary>
	/// The tower is hidden at once, so it reads as despawned before it is destroyed.
	/// </summary>
	public static void Despawn(Transform towerTF)
	{
		towerTF.gameObject.SetActive(false);
		Object.Destroy(towerTF.gameObject);
	}
}
