public static class ItemExtensions
{
	/// <summary>
	/// A copy of the array at the new size: extra slots are null, surplus items dropped.
	/// </summary>
	public static Item[] Resize (this Item[] items, int size)
	{
		Item[] result = items ?? new Item[0];
		System.Array.Resize (ref result, size);
		return result;
	}
}
