using System.Collections.Generic;

public class ShopDatabase : Database<ShopData>
{
	private static Dictionary<ItemType, List<ShopData>> _typeDict = new Dictionary<ItemType, List<ShopData>> ();

	protected override void PostDatabaseRead ()
	{
		foreach (ShopData data in _datas) {
			if (!_typeDict.ContainsKey (data.itemType)) {
				_typeDict.Add (data.itemType, new List<ShopData> ());
			}
			_typeDict [data.itemType].Add (data);
		}
	}

	/// <summary>
	/// Rows in table order (weapon rows by rank); an empty list, never null.
	/// </summary>
	public static List<ShopData> GetDatasByItemType (ItemType itemType)
	{
		DatabaseManager.Init ();

		List<ShopData> datas;
		return _typeDict.TryGetValue (itemType, out datas) ? datas : new List<ShopData> ();
	}
}
