using System.Collections.Generic;
using UnityEngine;

public class WorldDatabase : Database<WorldData>
{
	private static Dictionary<WorldType, WorldData> _typeDict = new Dictionary<WorldType, WorldData> ();

	protected override void PostDatabaseRead ()
	{
		foreach (WorldData data in _datas) {
			_typeDict [data.worldType] = data;
		}
	}

	public static WorldData GetData (WorldType worldType)
	{
		DatabaseManager.Init ();

		WorldData data;
		if (!_typeDict.TryGetValue (worldType, out data)) {
			Debug.LogErrorFormat ("WorldDatabase:GetData - No data for {0}", worldType);
		}
		return data;
	}
}
