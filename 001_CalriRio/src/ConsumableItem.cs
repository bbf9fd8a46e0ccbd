/// <summary>
/// An amount of one consumable row, carried as an item of type Consumable.
/// </summary>
public class ConsumableItem : BaseItem
{
	public ConsumableData data { get; private set; }

	public ConsumableItem (ConsumableData data, int amount) : base (ItemType.Consumable, amount)
	{
		this.data = data;
	}

	public override string ToString ()
	{
		return string.Format ("[ConsumableItem: data={0}, amount={1}]", data, amount);
	}
}
