/*
 * Indexes enemy rows by id once read, a repeated id keeping the later row; GetData logs and
 * returns null for unknown ids.
 */
using System.Collections.Generic;

public class EnemyDatabase : Database<EnemyData>
{
	private static Dictionary<int, EnemyData> _dataDict = new Dictionary<int, EnemyData> ();

	protected override void PostDatabaseRead ()
	{
		foreach (EnemyData data in _datas) {
			_dataDict [data.id] = data;
		}
	}

	public static EnemyData GetData (int id)
	{
		return GetFromDict (_dataDict, id, "EnemyDatabase:GetData");
	}
}
