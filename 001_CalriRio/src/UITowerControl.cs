using UnityEngine;

/// <summary>
/// In-game tower panel: holds the tower the player tapped until a free block is tapped, and removes
/// used-up card slots.
/// </summary>
public class UITowerControl : MonoBehaviour
{
	public static Tower selectedTower { get; private set; }

	private void Awake()
	{
		UIClickDetection.towerSelectedEvent += OnTowerSelected;
		UIClickDetection.cardSlotsToggleEvent += OnCardSlotsToggled;
	}

	private void OnDestroy()
	{
		UIClickDetection.towerSelectedEvent -= OnTowerSelected;
		UIClickDetection.cardSlotsToggleEvent -= OnCardSlotsToggled;
	}

	private void OnTowerSelected(Tower tower)
	{
		selectedTower = tower;
	}

	private void OnCardSlotsToggled(bool isShown, CardData.PlacementType placementType)
	{
		if (isShown) {
			selectedTower = null;
		}
	}

	public static void DestroySlot(CardSlot slot)
	{
		Destroy(slot.gameObject);
	}
}
