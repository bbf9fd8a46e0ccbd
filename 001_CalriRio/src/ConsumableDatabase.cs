using System.Collections.Generic;
using UnityEngine;

public class ConsumableDatabase : Database<ConsumableData>
{
	private static Dictionary<int, ConsumableData> _dataDict = new Dictionary<int, ConsumableData> ();
	private static Dictionary<ConsumableType, ConsumableData> _typeDict = new Dictionary<ConsumableType, ConsumableData> ();

	protected override void PostDatabaseRead ()
	{
		foreach (ConsumableData data in _datas) {
			_dataDict [data.id] = data;
			_typeDict [data.type] = data;
		}
	}

	public static ConsumableData GetData (int id)
	{
		DatabaseManager.Init ();

		ConsumableData data;
		if (!_dataDict.TryGetValue (id, out data)) {
			Debug.LogErrorFormat ("ConsumableDatabase:GetData - Invalid id={0}", id);
		}
		return data;
	}

	public static ConsumableData GetData (ConsumableType type)
	{
		DatabaseManager.Init ();

		ConsumableData data;
		if (!_typeDict.TryGetValue (type, out data)) {
			Debug.LogErrorFormat ("ConsumableDatabase:GetData - No data for type={0}", type);
		}
		return data;
	}
}
