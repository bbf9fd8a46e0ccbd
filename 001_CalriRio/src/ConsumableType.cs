/// <summary>
/// The values are the consumable ids in the table and the shop rows' rewardId.
/// </summary>
public enum ConsumableType
{
	Repair = 1,
	Lightning = 2,
	Meteor = 3
}
