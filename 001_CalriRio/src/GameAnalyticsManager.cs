/*
 * Every public method hands a fixed event name and its own arguments to LogEvent, which formats
 * them into one Unity log line; no state is kept, so the calls may come in any order.
 */
using UnityEngine;

/// <summary>
/// Game events for analytics, written to the log.
/// </summary>
public static class GameAnalyticsManager
{
	public static void PurchaseGemsEvent (string itemName, int gemCount)
	{
		LogEvent ("purchase_gems", itemName, gemCount);
	}

	public static void PurchaseCoinsEvent (string itemName, int coinCount)
	{
		LogEvent ("purchase_coins", itemName, coinCount);
	}

	public static void PurchaseCardFromShopWithCoinsEvent (int totalCards, int coinCount)
	{
		LogEvent ("purchase_card_coins", totalCards, coinCount);
	}

	public static void PurchaseCardFromShopWithGemsEvent (int totalCards, int gemCount)
	{
		LogEvent ("purchase_card_gems", totalCards, gemCount);
	}

	public static void PurchaseConsumableEvent (string consumable, int coinCount)
	{
		LogEvent ("purchase_consumable", consumable, coinCount);
	}

	public static void ShowRewardedVideoAd (string adTag)
	{
		LogEvent ("rewarded_video", adTag);
	}

	public static void CompleteDungeonEvent (string dungeon, bool isSuccess, int mapId)
	{
		LogEvent ("complete_dungeon", dungeon, isSuccess, mapId);
	}

	public static void CurrencySpent (float amount, string currency, string reason)
	{
		LogEvent ("currency_spent", amount, currency, reason);
	}

	public static void FirstInteraction ()
	{
		LogEvent ("first_interaction");
	}

	public static void ShareFacebook ()
	{
		LogEvent ("share_facebook");
	}

	private static void LogEvent (string eventName, params object[] values)
	{
		// string.Join lists the values in call order with ", " between them, e.g. purchase_gems
		// with "pack" and 50 gives "GameAnalytics: purchase_gems pack, 50"; with no values the
		// line ends after the name and a space.
		Debug.LogFormat ("GameAnalytics: {0} {1}", eventName, string.Join (", ", values));
	}
}
