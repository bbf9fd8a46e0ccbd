/*
 * Declares SetParent, taking an IChanged parent and an object index like Changed's.
 */
using UnityEngine;

public interface INeedParent
{
	void SetParent(IChanged parent, object index);
}
