/// <summary>
/// The name map unlocking uses for Currency, read through itemType.
/// </summary>
public class CurrencyItem : Currency
{
	public ItemType itemType {
		get { return currencyType; }
	}

	public CurrencyItem (ItemType itemType, float amount) : base (itemType, amount)
	{
	}
}
