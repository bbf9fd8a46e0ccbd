/// <summary>
/// A price or an amount of one currency.
/// </summary>
public class Currency
{
	public ItemType currencyType;
	public float amount;

	public Currency (ItemType currencyType, float amount)
	{
		this.currencyType = currencyType;
		this.amount = amount;
	}

	public override string ToString ()
	{
		return string.Format ("{0}:{1}", currencyType, amount);
	}
}
