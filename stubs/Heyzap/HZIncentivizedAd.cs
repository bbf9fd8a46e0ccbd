// Stand-in for the Heyzap SDK: rewarded video. Show plays the video over the next frames and reports its states to the listener.
using UnityEngine;

namespace Heyzap
{
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		static readonly HZAdInventory _inventory = new HZAdInventory("HZIncentivizedAd");
		static AdDisplayListener _listener;

		// Stand-in only: whether the next videos are watched to the end (a test may set false).
		public static bool watchToEnd = true;
		public static int showCount => _inventory.showCount;

		public static void SetDisplayListener(AdDisplayListener listener) { _listener = listener; }

		public static bool IsAvailable() => IsAvailable(HeyzapAds.DEFAULT_TAG);
		public static bool IsAvailable(string tag) => _inventory.IsAvailable(tag);
		public static void Fetch() => Fetch(HeyzapAds.DEFAULT_TAG);
		public static void Fetch(string tag) => _inventory.Fetch(tag);
		public static void Show() => ShowWithOptions(new HZIncentivizedShowOptions());

		public static void ShowWithOptions(HZIncentivizedShowOptions showOptions)
		{
			string tag = showOptions != null ? showOptions.Tag : HeyzapAds.DEFAULT_TAG;
			if (!_inventory.Take(tag)) {
				Report(1, "failed", tag);
				return;
			}
			bool complete = watchToEnd;
			Report(1, "show", tag);
			Report(2, "audio_starting", tag);
			Report(3, "audio_finished", tag);
			Report(4, complete ? "incentivized_result_complete" : "incentivized_result_incomplete", tag);
			Report(4, "hide", tag);
			// As the SDK, the next ad of the tag is fetched once this one has closed.
			SdkFrameHook.Later(4, () => _inventory.Fetch(tag));
		}

		static void Report(int frames, string state, string tag)
		{
			SdkFrameHook.Later(frames, () => {
				if (_listener != null) _listener(state, tag);
			});
		}
	}
}
