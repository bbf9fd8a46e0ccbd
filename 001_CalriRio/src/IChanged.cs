/*
 * Declares a single callback, Changed, whose index argument can be any object.
 */
using UnityEngine;

public interface IChanged
{
	void Changed(object index);
}
