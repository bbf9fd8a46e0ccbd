/*
 * Declares turning a Unity Component into bytes and writing bytes back into an existing instance.
 */
using UnityEngine;

public interface IComponentSerializer
{
	byte[] Serialize(Component component);
	void Deserialize(byte[] data, Component instance);
}
