// Stand-in for the platform app store (in-app purchases): sells nothing and answers unpaid unless a test sets it.
using System;
using System.Collections.Generic;

namespace Store
{
	public static class AppStore
	{
		static readonly Dictionary<string, float> _listedPrices = new Dictionary<string, float> ();

		/// <summary>Stand-in only: a test's own call may let payments through.</summary>
		public static bool paymentsApproved { get; set; }

		/// <summary>Stand-in only: a test lists a product with its price.</summary>
		public static void SetProduct (string productId, float price)
		{
			_listedPrices [productId] = price;
		}

		/// <summary>Stand-in only: back to an empty store that answers unpaid.</summary>
		public static void Reset ()
		{
			_listedPrices.Clear ();
			paymentsApproved = false;
		}

		/// <summary>Answers the listed prices of the asked products that the store sells.</summary>
		public static void RequestProducts (IEnumerable<string> productIds, Action<Dictionary<string, float>> onReceived)
		{
			var found = new Dictionary<string, float> ();
			foreach (string id in productIds) {
				float price;
				if (id != null && _listedPrices.TryGetValue (id, out price)) {
					found [id] = price;
				}
			}
			onReceived (found);
		}

		/// <summary>Answers (paid, error): unpaid unless the product is listed and payments are approved.</summary>
		public static void Purchase (string productId, Action<bool, string> onCompleted)
		{
			if (productId == null || !_listedPrices.ContainsKey (productId)) {
				onCompleted (false, "Unknown product: " + productId);
			} else if (!paymentsApproved) {
				onCompleted (false, "Payment not completed");
			} else {
				onCompleted (true, null);
			}
		}
	}
}
