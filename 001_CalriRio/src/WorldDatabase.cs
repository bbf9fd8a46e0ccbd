/*
 * After the rows load, indexes them by world type so GetData can look a world up by type.
 */
using System.Collections.Generic;

public class WorldDatabase : Database<WorldData>
{
	private static Dictionary<WorldType, WorldData> _typeDict = new Dictionary<WorldType, WorldData> ();

	protected override void PostDatabaseRead ()
	{
		foreach (WorldData data in _datas) {
			// The indexer assigns instead of adding, so a later row of the same type replaces an
			// earlier one.
			_typeDict [data.worldType] = data;
		}
	}

	public static WorldData GetData (WorldType worldType)
	{
		return GetFromDict (_typeDict, worldType, "WorldDatabase:GetData");
	}
}
