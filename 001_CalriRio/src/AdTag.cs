/// <summary>
/// Ad placement; the name is the tag sent to the ad network.
/// </summary>
public enum AdTag
{
	FreeCoins,
	FreeGems,
	DailyCardShop,
	EndGameInterstitial,
	HelperBalloon,
	MapUnlock
}
