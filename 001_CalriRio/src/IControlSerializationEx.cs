/*
 * Extends IControlSerialization, so implementers answer both ShouldSave and ShouldSaveWholeObject.
 */
using UnityEngine;

public interface IControlSerializationEx : IControlSerialization
{
	bool ShouldSaveWholeObject();
}
