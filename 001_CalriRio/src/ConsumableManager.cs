using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Consumables the player holds (Repair, Lightning, Meteor), counts in PlayerPrefs.
/// </summary>
public static class ConsumableManager
{
	private const string PREF_CONSUMABLE_COUNT = "ConsumableCount";

	public static event UnityAction<List<ConsumableItem>> consumablesUpdatedEvent;
	public static event UnityAction consumableUseEndedEvent;

	public static void AddConsumable (ConsumableType type, int amount)
	{
		string key = PREF_CONSUMABLE_COUNT + type;
		PlayerPrefs.SetInt (key, PlayerPrefs.GetInt (key, 0) + amount);
		OnCumsablesUpdated ();
	}

	/// <summary>
	/// The held stack, with amount 0 when none is held; null when the type has no row.
	/// </summary>
	public static ConsumableItem GetConsumableItem (ConsumableType type)
	{
		ConsumableData data = ConsumableDatabase.GetData (type);
		if (data == null) {
			return null;
		}
		return new ConsumableItem (data, PlayerPrefs.GetInt (PREF_CONSUMABLE_COUNT + type, 0));
	}

	public static void OnCumsablesUpdated ()
	{
		if (consumablesUpdatedEvent == null) {
			return;
		}

		List<ConsumableItem> items = new List<ConsumableItem> ();
		foreach (ConsumableType type in EnumUtils.GetValues<ConsumableType> ()) {
			ConsumableItem item = GetConsumableItem (type);
			if (item != null) {
				items.Add (item);
			}
		}
		consumablesUpdatedEvent (items);
	}

	/// <summary>
	/// Ends aiming a consumable (a tap that hit no block).
	/// </summary>
	public static void EndConsumableUse ()
	{
		if (consumableUseEndedEvent != null) {
			consumableUseEndedEvent ();
		}
	}
}
