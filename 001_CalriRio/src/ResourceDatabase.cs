using System.Collections.Generic;
using UnityEngine;

public class ResourceDatabase : Database<ResourceData>
{
	private static Dictionary<ResourceData.ResourceType, ResourceData> _typeDict = new Dictionary<ResourceData.ResourceType, ResourceData> ();

	protected override void PostDatabaseRead ()
	{
		foreach (ResourceData data in _datas) {
			_typeDict [data.type] = data;
		}
	}

	public static ResourceData GetData (ResourceData.ResourceType type)
	{
		DatabaseManager.Init ();

		ResourceData data;
		if (!_typeDict.TryGetValue (type, out data)) {
			Debug.LogErrorFormat ("ResourceDatabase:GetData - No data for type={0}", type);
		}
		return data;
	}
}
