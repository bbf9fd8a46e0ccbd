public class IAPData : Data
{
	public string productId;
	/// <summary>
	/// List price in USD.
	/// </summary>
	public float price;
}
