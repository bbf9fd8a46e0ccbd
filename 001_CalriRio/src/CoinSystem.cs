/*
 * Keeps the static coin balance for a match and raises one event after each change. A balance of
 * 99999 or more makes AddCoin and SpendCoin do nothing. ResetCoin seeds the balance from the
 * gadget starting-coin buff and falls back to 200.
 */
using UnityEngine;
using UnityEngine.Events;

public static class CoinSystem
{
	public const int UNLIMITED_COIN_AMOUNT = 99999;
	
	private const int START_COIN_DEFAULT = 200;
	private const int UNLIMITED_COINS_EVERY_MAP = 17;

	private static bool _isUnlimitedCoinMap {
		get {
			// Always false, so ResetCoin never takes the unlimited branch.
			return false;
		}
	}

	public static int count { get; private set; }

	public static event UnityAction coinChangedEvent;

	public static void AddCoin(int c)
	{
		if (count >= UNLIMITED_COIN_AMOUNT)
		{
			return;
		}

		count += c;
		
		OnCoinChanged();
	}
	
	public static void SpendCoin(int c)
	{
		if (count >= UNLIMITED_COIN_AMOUNT)
		{
			return;
		}

		// No floor is enforced here; callers must check affordability first.
		count -= c;
		
		OnCoinChanged();
	}
	
	public static void ResetCoin()
	{
		if (_isUnlimitedCoinMap)
		{
			count = UNLIMITED_COIN_AMOUNT;
		}
		else
		{
			count = GadgetManager.GetBuffStartingCoin();
			// A non-positive buff result means no buff, and the default 200 applies.
			if (count <= 0) {
				count = START_COIN_DEFAULT;
			}
		}
		OnCoinChanged();
	}

	public static void EmptyCoin()
	{
		count = 0;
		OnCoinChanged();
	}
	
	static void OnCoinChanged()
	{
		if (coinChangedEvent != null)
		{
			coinChangedEvent();
		}
	}
}
