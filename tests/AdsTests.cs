using Heyzap;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	[Fact]
	public void J16_RewardedVideoDailyCapInterstitialSpacingAndRemoveAds ()
	{
		Scene.Build ();
		EngineLoop.Run (0.2f);
		AdsManager.CheckRewardedVideoResetDateTime ();
		int completed = 0, cancelled = 0;
		HZIncentivizedAd.watchToEnd = false;
		AdsManager.ShowRewardedVideo (AdTag.FreeCoins, () => completed++, () => cancelled++);
		HZIncentivizedAd.watchToEnd = true;
		EngineLoop.Run (0.3f);
		Assert.Equal (0, completed);
		Assert.Equal (1, cancelled);
		// Either result uses one of the day's 15 views: 14 more complete, the 16th is refused.
		for (int i = 0; i < 15; i++) {
			AdsManager.ShowRewardedVideo (AdTag.FreeCoins, () => completed++, () => cancelled++);
			EngineLoop.Run (0.3f);
		}
		Assert.Equal (14, completed);
		Assert.Equal (1, cancelled);
		// The next day the count is refilled.
		DateTimeUtils.SetPlayerPrefs ("AdsManagerRewardVideoResetDateTime", System.DateTime.Now.AddDays (-1));
		AdsManager.CheckRewardedVideoResetDateTime ();
		AdsManager.ShowRewardedVideo (AdTag.FreeCoins, () => completed++);
		EngineLoop.Run (0.3f);
		Assert.Equal (15, completed);

		int shown = HZInterstitialAd.showCount;
		AdsManager.ShowInterstitial ();
		EngineLoop.Run (1.5f);
		Assert.Equal (shown + 1, HZInterstitialAd.showCount);
		AdsManager.ShowInterstitial ();
		EngineLoop.Run (1.5f);
		Assert.Equal (shown + 1, HZInterstitialAd.showCount);

		AdsManager.RemoveAds ();
		Assert.True (AdsManager.removedAd);
		Assert.True (CalriRio.GameSaveManager.GetBool ("removedAd", false, global: true));
	}
}
