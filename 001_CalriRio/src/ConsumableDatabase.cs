/*
 * Indexes consumable rows by id and by type once the table is read; each GetData overload reads
 * its map through GetFromDict.
 */
using System.Collections.Generic;

public class ConsumableDatabase : Database<ConsumableData>
{
	private static Dictionary<int, ConsumableData> _dataDict = new Dictionary<int, ConsumableData> ();
	private static Dictionary<ConsumableType, ConsumableData> _typeDict = new Dictionary<ConsumableType, ConsumableData> ();

	protected override void PostDatabaseRead ()
	{
		foreach (ConsumableData data in _datas) {
			_dataDict [data.id] = data;
			// Rows that share a type overwrite each other, so the last one read wins.
			_typeDict [data.type] = data;
		}
	}

	public static ConsumableData GetData (int id)
	{
		return GetFromDict (_dataDict, id, "ConsumableDatabase:GetData");
	}

	public static ConsumableData GetData (ConsumableType type)
	{
		return GetFromDict (_typeDict, type, "ConsumableDatabase:GetData");
	}
}
