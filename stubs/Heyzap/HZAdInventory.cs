// Stand-in for the Heyzap SDK: the fetched ads of one ad kind, by tag (a fetch fills one frame later).
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
	internal class HZAdInventory
	{
		readonly string _kind;
		readonly HashSet<string> _ready = new HashSet<string>();
		readonly HashSet<string> _fetching = new HashSet<string>();

		public int showCount { get; private set; }

		public HZAdInventory(string kind)
		{
			_kind = kind;
			SdkFrameHook.restarted += _fetching.Clear;
		}

		public bool IsAvailable(string tag) => _ready.Contains(tag ?? HeyzapAds.DEFAULT_TAG);

		public void Fetch(string tag)
		{
			tag = tag ?? HeyzapAds.DEFAULT_TAG;
			if (!HeyzapAds.isStarted) {
				Debug.LogWarningFormat("{0}:Fetch - Heyzap is not started", _kind);
				return;
			}
			if (_ready.Contains(tag) || !_fetching.Add(tag)) return;
			SdkFrameHook.Later(1, () => {
				_fetching.Remove(tag);
				if (HeyzapAds.hasFill) _ready.Add(tag);
			});
		}

		// Takes the ready ad of the tag; false when there is none.
		public bool Take(string tag)
		{
			if (!_ready.Remove(tag ?? HeyzapAds.DEFAULT_TAG)) return false;
			showCount++;
			return true;
		}
	}
}
