/// <summary>
/// The values are the card-machine shop rows' rewardId.
/// </summary>
public enum CardMachineType
{
	Basic,
	Advance,
	RewardVideoReward
}
