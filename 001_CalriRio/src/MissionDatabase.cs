/*
 * After the table is read, PostDatabaseRead fills a static list and an id lookup that the static
 * getters use.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionDatabase : Database<MissionData>
{
	private static Dictionary<int, MissionData> _dataDict = new Dictionary<int, MissionData> ();
	private static List<MissionData> _allDatas = new List<MissionData> ();

	protected override void PostDatabaseRead ()
	{
		_allDatas = _datas;
		foreach (MissionData data in _datas) {
			// A repeated id keeps the last row read.
			_dataDict [data.id] = data;
		}
	}

	/// <summary>
	/// Null when the table has no rows.
	/// </summary>
	public static MissionData GetRandomData ()
	{
		DatabaseManager.Init ();

		if (_allDatas.Count == 0) {
			return null;
		}
		// The int Range excludes Count, so the index stays in range.
		return _allDatas [Random.Range (0, _allDatas.Count)];
	}

	public static MissionData GetDataById (int id)
	{
		return GetFromDict (_dataDict, id, "MissionDatabase:GetDataById");
	}
}
