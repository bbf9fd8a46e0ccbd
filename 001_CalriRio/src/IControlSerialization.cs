/*
 * Declares one parameterless yes-or-no query, ShouldSave, for implementers to answer.
 */
using UnityEngine;

public interface IControlSerialization
{
	bool ShouldSave();
}
