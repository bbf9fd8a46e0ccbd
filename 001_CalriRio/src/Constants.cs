public static class Constants
{
	/// <summary>
	/// Card ranks a rare gift card is drawn from.
	/// </summary>
	public static readonly int[] RARE_CARD_RANK_LIST = { 3 };

	public static readonly Currency TWO_ENERGY_COST = new Currency (ItemType.Gem, 4);
	public static readonly Currency FULL_ENERGY_COST = new Currency (ItemType.Gem, 15);
}
