/// <summary>
/// One card as an item: a Weapon item of amount 1 whose rank reads from its row.
/// </summary>
public class CardItem : BaseItem
{
	public CardData data { get; private set; }

	public int rank {
		get { return data.rank; }
	}

	public CardItem (CardData data) : base (ItemType.Weapon, 1)
	{
		this.data = data;
	}

	public override string ToString ()
	{
		return string.Format ("[CardItem: data={0}]", data);
	}
}
