// Stand-in for Unity Ads: Advertisement (initialisation only; no ad is played on this host).
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isSupported => true;
		public static bool isInitialized { get; private set; }
		public static string gameId { get; private set; }
		public static bool testMode { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			Advertisement.gameId = gameId;
			Advertisement.testMode = testMode;
			isInitialized = true;
			Debug.LogFormat("Advertisement:Initialize - gameId={0}, testMode={1}", gameId, testMode);
		}
	}
}
