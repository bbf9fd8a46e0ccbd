public class ShopData : Data
{
	public ItemType itemType;
	public Currency cost;
	/// <summary>
	/// Store product of a Money row.
	/// </summary>
	public string productId;
	/// <summary>
	/// A real-money purchase of this row removes ads.
	/// </summary>
	public bool noAds;
	/// <summary>
	/// CardMachineType, ConsumableType or ResourceType value by itemType.
	/// </summary>
	public int rewardId;
	public int amount;
	public enumAssetsCategory assetsCategory;

	/// <summary>
	/// Fills a row built in code rather than read from the table.
	/// </summary>
	public void FeedData (string name, ItemType itemType, Currency cost, enumAssetsCategory assetsCategory, int amount)
	{
		this.name = name;
		this.itemType = itemType;
		this.cost = cost;
		this.assetsCategory = assetsCategory;
		this.amount = amount;
	}
}
