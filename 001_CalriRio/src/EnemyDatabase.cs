using System.Collections.Generic;
using UnityEngine;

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
		DatabaseManager.Init ();

		EnemyData data;
		if (!_dataDict.TryGetValue (id, out data)) {
			Debug.LogErrorFormat ("EnemyDatabase:GetData - Invalid id={0}", id);
		}
		return data;
	}
}
