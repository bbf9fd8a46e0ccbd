/*
 * Keeps the player's coin and gem totals in PlayerPrefs, read fresh on each access with 0 when
 * unset. Adding and spending go through the private setters, so every change is written by
 * SetCount and announced on currencyChangedEvent with the new total. Spending checks the balance
 * first and reports through optional callbacks, and only Coin and Gem are handled as currencies.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The player's coins and gems, kept in PlayerPrefs.
/// </summary>
public static class CurrencyManager
{
	private const string PREF_COIN_COUNT = "CoinCount";
	private const string PREF_GEM_COUNT = "GemCount";

	/// <summary>
	/// Raised after each write with the item type and its new total, not the change.
	/// </summary>
	public static event UnityAction<ItemType, int> currencyChangedEvent;
	public static event UnityAction<bool> uiToggledEvent;

	public static int coinCount {
		get { return PlayerPrefs.GetInt (PREF_COIN_COUNT, 0); }
		private set { SetCount (ItemType.Coin, PREF_COIN_COUNT, value); }
	}

	public static int gemCount {
		get { return PlayerPrefs.GetInt (PREF_GEM_COUNT, 0); }
		private set { SetCount (ItemType.Gem, PREF_GEM_COUNT, value); }
	}

	public static void AddCoins (int amount)
	{
		// Reads the stored total, then writes the sum through SetCount, so one add gives one write
		// and one event.
		coinCount += amount;
	}

	public static void AddGems (int amount)
	{
		gemCount += amount;
	}

	/// <summary>
	/// Too few coins changes nothing and calls onFailed.
	/// </summary>
	public static void SpendCoins (int amount, UnityAction onSucceed = null, UnityAction onFailed = null)
	{
		Spend (ItemType.Coin, amount, onSucceed, onFailed);
	}

	public static void SpendGems (int amount, UnityAction onSucceed = null, UnityAction onFailed = null)
	{
		Spend (ItemType.Gem, amount, onSucceed, onFailed);
	}

	public static void AddCurrency (Currency currency)
	{
		switch (currency.currencyType) {
		case ItemType.Coin:
			// The float amount is truncated: 30.9 adds 30 coins.
			AddCoins ((int) currency.amount);
			break;
		case ItemType.Gem:
			AddGems ((int) currency.amount);
			break;
		default:
			Debug.LogWarningFormat ("CurrencyManager:AddCurrency - Not a currency: {0}", currency);
			break;
		}
	}

	public static bool CheckCurrency (CurrencyItem currencyItem)
	{
		return GetCount (currencyItem.itemType) >= currencyItem.amount;
	}

	public static void SpendCurrency (CurrencyItem currencyItem)
	{
		Spend (currencyItem.itemType, (int) currencyItem.amount, null, null);
	}

	public static string GetCurrencyString (Currency currency)
	{
		// Any type but Gem is labeled as coins; Gem 30.7 reads as "30 " plus the localized Gems
		// term.
		return string.Format ("{0} {1}", (int) currency.amount,
			LocalizeUtils.Localize (TermCategory.Shop, currency.currencyType == ItemType.Gem ? "Gems" : "Coins"));
	}

	public static void ToggleUI (bool isShown)
	{
		if (uiToggledEvent != null) {
			uiToggledEvent (isShown);
		}
	}

	private static int GetCount (ItemType type)
	{
		switch (type) {
		case ItemType.Coin:
			return coinCount;
		case ItemType.Gem:
			return gemCount;
		}
		return 0;
	}

	private static void Spend (ItemType type, int amount, UnityAction onSucceed, UnityAction onFailed)
	{
		// && binds before ||, so an unknown type or a balance below amount fails; with 5 coins,
		// spending 6 logs, calls onFailed and changes nothing.
		if (type != ItemType.Coin && type != ItemType.Gem || GetCount (type) < amount) {
			Debug.LogFormat ("CurrencyManager:Spend - Not enough {0}: {1} < {2}", type, GetCount (type), amount);
			if (onFailed != null) {
				onFailed ();
			}
			return;
		}

		if (type == ItemType.Coin) {
			coinCount -= amount;
		} else {
			gemCount -= amount;
		}

		if (onSucceed != null) {
			onSucceed ();
		}
	}

	private static void SetCount (ItemType type, string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
		if (currencyChangedEvent != null) {
			currencyChangedEvent (type, value);
		}
	}
}
