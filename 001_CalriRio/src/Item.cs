/// <summary>
/// A stack of one kind of thing: what shops sell, gifts give and lists show.
/// </summary>
public class Item
{
	public ItemType itemType;
	public int amount;

	public Item ()
	{
	}

	public Item (ItemType itemType, int amount)
	{
		this.itemType = itemType;
		this.amount = amount;
	}

	public override string ToString ()
	{
		return string.Format ("[{0}: itemType={1}, amount={2}]", GetType ().Name, itemType, amount);
	}
}
