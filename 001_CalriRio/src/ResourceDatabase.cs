/*
 * Indexes the read resource rows by type so GetData can look one up by type. When two rows share a
 * type, the later row replaces the earlier one.
 */
using System.Collections.Generic;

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
		return GetFromDict (_typeDict, type, "ResourceDatabase:GetData");
	}
}
