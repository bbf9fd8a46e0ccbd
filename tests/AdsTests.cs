using Heyzap;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	[Fact]
	public void RewardedVideoDailyCapInterstitialSpacingAndRemoveAds ()
	{
		Scene.Build ();
		EngineLoop.Run (0.2f);
		int completed = 0, cancelled = 0;
		HZIncentivizedAd.watchToEnd = false;
		AdsManager.ShowRewardedVideo (AdTag.FreeCoins, () => completed++, () => cancelled++);
		HZIncentivizedAd.watchToEnd = true;
		EngineLoop.Run (0.3f);
		Assert.Equal (0, completed);
		Assert.Equal (1, cancelled);
		// Either result uses one of the day's 15 views, and a relaunch the same day keeps the
		// count: 14 more complete, the 16th is refused.
		Restart ();
		EngineLoop.Run (0.2f);
		for (int i = 0; i < 15; i++) {
			AdsManager.ShowRewardedVideo (AdTag.FreeCoins, () => completed++, () => cancelled++);
			EngineLoop.Run (0.3f);
		}
		Assert.Equal (14, completed);
		Assert.Equal (1, cancelled);
		// The next day the count is refilled at the start.
		DateTimeUtils.SetPlayerPrefs ("AdsManagerRewardVideoResetDateTime", System.DateTime.Now.AddDays (-1));
		Restart ();
		EngineLoop.Run (0.2f);
		AdsManager.ShowRewardedVideo (AdTag.FreeCoins, () => completed++);
		EngineLoop.Run (0.3f);
		Assert.Equal (15, completed);

		// A battle's end shows one after the delay; another end within the interval does not.
		int shown = HZInterstitialAd.showCount;
		for (int i = 0; i < 2; i++) {
			GameManager.StartGame (false);
			GameManager.EndGame ();
			bool adOn = false, muted = false;
			for (int frame = 0; frame < 30; frame++) {
				EngineLoop.RunFrame (0.05f);
				adOn |= AdsManager.isInterstitialAdOn;
				muted |= SettingManager.isMusicMuted;
			}
			Assert.Equal (shown + 1, HZInterstitialAd.showCount);
			// The shown ad is known to be on and mutes the music while it plays; both end with it.
			Assert.Equal (i == 0, adOn);
			Assert.Equal (i == 0, muted);
			Assert.False (AdsManager.isInterstitialAdOn || SettingManager.isMusicMuted);
		}

		AdsManager.RemoveAds ();
		Assert.True (AdsManager.removedAd);
		Assert.True (CalriRio.GameSaveManager.GetBool ("removedAd", false, global: true));
		EngineLoop.Run (50f);
		GameManager.StartGame (false);
		GameManager.EndGame ();
		EngineLoop.Run (1.5f);
		Assert.Equal (shown + 1, HZInterstitialAd.showCount);
	}
}
