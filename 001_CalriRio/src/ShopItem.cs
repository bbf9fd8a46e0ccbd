/// <summary>
/// Wraps a shop row as an item whose type and amount come from that row.
/// </summary>
public class ShopItem : BaseItem
{
	public ShopData data { get; private set; }

	public ShopItem (ShopData data) : base (data.itemType, data.amount)
	{
		this.data = data;
	}

	public override string ToString ()
	{
		return string.Format ("[ShopItem: data={0}, amount={1}]", data, amount);
	}
}
