/*
 * Indexes IAP records by id in a static dictionary after the database is read, keeping the first
 * record for each duplicate id and logging the rest. GetDataById calls DatabaseManager.Init first,
 * which creates this database.
 */
using System.Collections.Generic;
using UnityEngine;

public class IAPDatabase : Database<IAPData>
{
	private static Dictionary<int, IAPData> _dataDict = new Dictionary<int, IAPData>();

	protected override void PostDatabaseRead ()
	{
		foreach (IAPData data in _datas) {
			if (_dataDict.ContainsKey (data.id) == false) {
				_dataDict.Add (data.id, data);
			} else {
				Debug.LogErrorFormat("IAPDatabase:PostDatabaseRead - Duplicated id={0}", data.id);
			}
		}
	}
	
	public static IAPData GetDataById (int id)
	{
		DatabaseManager.Init ();
		if (_dataDict.ContainsKey (id) == false) {
            Debug.LogErrorFormat("IAPDatabase:GetItemById - Invalid id={0}", id);
			return null;
		}
		
		return _dataDict [id];
	}
}
