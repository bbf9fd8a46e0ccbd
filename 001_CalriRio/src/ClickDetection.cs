using UnityEngine;

/// <summary>
/// A block towers can stand on: its placement type and the tower on it, if any.
/// </summary>
public class ClickDetection : MonoBehaviour
{
	public static ClickDetection lastHitClickDetection { get; set; }

	public CardData.PlacementType placementType;

	public GameObject currentTowerGO { get; private set; }

	/// <summary>
	/// A block whose tower has been despawned (inactive) is free again.
	/// </summary>
	public bool IsLandAvailable()
	{
		return currentTowerGO == null || !currentTowerGO.activeInHierarchy;
	}

	public void SetTower(GameObject towerGO)
	{
		currentTowerGO = towerGO;
	}
}
