/*
 * Sends a received item, by its type, to the manager that grants it. It then logs the item and
 * raises rewardReceivedEvent for the screens.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Grants a received item to the player and tells the screens to show it.
/// </summary>
public static class RewardManager
{
	public static event UnityAction<BaseItem> rewardReceivedEvent;

	public static void ReceivedReward (BaseItem item)
	{
		if (item == null) {
			return;
		}

		switch (item.itemType) {
		case ItemType.Coin:
			CurrencyManager.AddCoins (item.amount);
			break;
		case ItemType.Gem:
			CurrencyManager.AddGems (item.amount);
			break;
		case ItemType.Energy:
			EnergyManager.DoAddEnergy (item.amount);
			break;
		case ItemType.Weapon:
			// A weapon, consumable or resource item of another class is granted nothing, yet is
			// still logged and announced.
			if (item is CardItem) {
				CardManager.AddCard (((CardItem) item).data);
			}
			break;
		case ItemType.Consumable:
			if (item is ConsumableItem) {
				ConsumableManager.AddConsumable (((ConsumableItem) item).data.type, item.amount);
			}
			break;
		case ItemType.Resource:
			if (item is ResourceItem) {
				// Passing true writes every resource count to PlayerPrefs at once.
				ResourceManager.Add (((ResourceItem) item).resourceType, item.amount, true);
			}
			break;
		// Unhandled types return here, so listeners never hear of them.
		default:
			Debug.LogWarningFormat ("RewardManager:ReceivedReward - Nothing to grant for {0}", item);
			return;
		}

		Debug.LogFormat ("RewardManager:ReceivedReward({0})", item);
		if (rewardReceivedEvent != null) {
			rewardReceivedEvent (item);
		}
	}
}
