using System.Collections.Generic;
using System.Linq;
using Store;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// In-app purchases through the app store. Products are those of the IAP and shop tables.
/// </summary>
public static class BillingManager
{
	private const float USD_TO_CNY_RATE = 6.5f;

	private static Dictionary<string, float> _productPrices;

	/// <summary>
	/// True once the store sells at least one of the game's products.
	/// </summary>
	public static bool isAvailable {
		get {
			RequestProducts ();
			return _productPrices.Count > 0;
		}
	}

	public static bool HasProduct (string productId)
	{
		RequestProducts ();
		return _productPrices.ContainsKey (productId);
	}

	public static float GetProductPrice (string productId, float defaultPrice)
	{
		RequestProducts ();

		float price;
		return _productPrices.TryGetValue (productId, out price) ? price : defaultPrice;
	}

	public static float USDToCNY (float usd)
	{
		return usd * USD_TO_CNY_RATE;
	}

	/// <summary>
	/// onSucceed runs only when the store reports the product paid.
	/// </summary>
	public static void Purchase (string productId, UnityAction onSucceed, UnityAction onFailed = null)
	{
		Debug.LogFormat ("BillingManager:Purchase({0})", productId);
		AppStore.Purchase (productId, (isPaid, error) => {
			if (isPaid) {
				if (onSucceed != null) {
					onSucceed ();
				}
			} else {
				Debug.LogWarningFormat ("BillingManager:Purchase - {0} not paid: {1}", productId, error);
				if (onFailed != null) {
					onFailed ();
				}
			}
		});
	}

	private static void RequestProducts ()
	{
		if (_productPrices != null && _productPrices.Count > 0) {
			return;
		}

		IEnumerable<string> productIds = DatabaseManager.GetDatas<IAPData> ().Select (d => d.productId)
			.Concat (DatabaseManager.GetDatas<ShopData> ().Select (d => d.productId))
			.Where (id => !string.IsNullOrEmpty (id)).Distinct ();
		AppStore.RequestProducts (productIds, prices => _productPrices = prices);
	}
}
