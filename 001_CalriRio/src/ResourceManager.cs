using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Wood, metal and stone the player holds, counts in PlayerPrefs.
/// </summary>
public static class ResourceManager
{
	private const string PREF_RESOURCE_COUNT = "ResourceCount";

	private static Dictionary<ResourceData.ResourceType, int> _counts = new Dictionary<ResourceData.ResourceType, int> ();

	public static event UnityAction<ResourceData.ResourceType, int> resourceChangedEvent;

	public static int GetCount (ResourceData.ResourceType type)
	{
		int count;
		if (!_counts.TryGetValue (type, out count)) {
			count = PlayerPrefs.GetInt (PREF_RESOURCE_COUNT + type, 0);
			_counts [type] = count;
		}
		return count;
	}

	/// <summary>
	/// With writeNow false the new count is saved by a later call that passes true.
	/// </summary>
	public static void Add (ResourceData.ResourceType type, int amount, bool writeNow)
	{
		_counts [type] = GetCount (type) + amount;

		if (writeNow) {
			foreach (KeyValuePair<ResourceData.ResourceType, int> pair in _counts) {
				PlayerPrefs.SetInt (PREF_RESOURCE_COUNT + pair.Key, pair.Value);
			}
		}

		if (resourceChangedEvent != null) {
			resourceChangedEvent (type, _counts [type]);
		}
	}
}
