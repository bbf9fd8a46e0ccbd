/// <summary>
/// One item of a reward group; a mission names its group by rewardId.
/// </summary>
public class RewardData : Data
{
	public int rewardId;
	public ItemType itemType;
	public int amount;
}
