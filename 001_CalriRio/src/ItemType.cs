/// <summary>
/// Kind of an item or of a price. The values are the type ids sent by community rewards.
/// </summary>
public enum ItemType
{
	Coin,
	Gem,
	Energy,
	Weapon,
	Consumable,
	Resource,
	CardMachine,
	Map,
	Money,
	RewardedVideo
}
