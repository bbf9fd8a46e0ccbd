/// <summary>
/// The name the slot and mission code use for Item.
/// </summary>
public class BaseItem : Item
{
	public BaseItem ()
	{
	}

	public BaseItem (ItemType itemType, int amount) : base (itemType, amount)
	{
	}
}
