// Stand-in for the Heyzap SDK: interstitial ads (showing one takes the fetched ad of its tag and fetches the next).
using UnityEngine;

namespace Heyzap
{
	public static class HZInterstitialAd
	{
		static readonly HZAdInventory _inventory = new HZAdInventory("HZInterstitialAd");

		public static int showCount => _inventory.showCount;

		public static bool IsAvailable() => IsAvailable(HeyzapAds.DEFAULT_TAG);
		public static bool IsAvailable(string tag) => _inventory.IsAvailable(tag);
		public static void Fetch() => Fetch(HeyzapAds.DEFAULT_TAG);
		public static void Fetch(string tag) => _inventory.Fetch(tag);
		public static void Show() => ShowWithOptions(new HZShowOptions());

		public static void ShowWithOptions(HZShowOptions showOptions)
		{
			string tag = showOptions != null ? showOptions.Tag : HeyzapAds.DEFAULT_TAG;
			if (!_inventory.Take(tag)) {
				Debug.LogWarningFormat("HZInterstitialAd:Show - no ad ready for tag={0}", tag);
				return;
			}
			Debug.LogFormat("HZInterstitialAd:Show - tag={0}", tag);
			// As the SDK, the next ad of the tag is fetched after one is shown.
			_inventory.Fetch(tag);
		}
	}
}
