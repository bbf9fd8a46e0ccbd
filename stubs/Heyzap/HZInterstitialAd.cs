// Stand-in for the Heyzap SDK: interstitial ads (showing one takes the fetched ad of its tag, reports its states to the listener over the next frames and fetches the next).
using UnityEngine;

namespace Heyzap
{
	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		static readonly HZAdInventory _inventory = new HZAdInventory("HZInterstitialAd");
		static AdDisplayListener _listener;

		public static int showCount => _inventory.showCount;

		public static void SetDisplayListener(AdDisplayListener listener) { _listener = listener; }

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
				Report(1, "failed", tag);
				return;
			}
			Debug.LogFormat("HZInterstitialAd:Show - tag={0}", tag);
			Report(1, "show", tag);
			Report(2, "audio_starting", tag);
			Report(3, "audio_finished", tag);
			Report(4, "hide", tag);
			// As the SDK, the next ad of the tag is fetched after one is shown.
			_inventory.Fetch(tag);
		}

		static void Report(int frames, string state, string tag)
		{
			SdkFrameHook.Later(frames, () => {
				if (_listener != null) _listener(state, tag);
			});
		}
	}
}
