// Stand-in for the Heyzap SDK: start-up and fill (no network: fetched ads are filled locally).
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		public const string DEFAULT_TAG = "default";

		// Stand-in only: whether fetches are filled (a test may set false for "no ad").
		public static bool hasFill = true;

		public static bool isStarted { get; private set; }
		public static string publisherId { get; private set; }

		public static void Start(string publisherId, int options)
		{
			HeyzapAds.publisherId = publisherId;
			isStarted = true;
			Debug.LogFormat("HeyzapAds:Start - publisherId={0}, options={1}", publisherId, options);
		}

		public static void ShowMediationTestSuite()
		{
			Debug.Log("HeyzapAds:ShowMediationTestSuite - mediation test suite opened (stand-in: no networks to test)");
		}
	}
}
