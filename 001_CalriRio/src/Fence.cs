/*
 * On each enable, parents the object under the house with an identity local transform; with no
 * house instance it is left as is.
 */
using UnityEngine;

public class Fence : MonoBehaviour, IGadgets
{
	#region standard methods
	public void Init()
	{
	    if (!House.instanceExists) return;
		transform.parent = House.instanceTF;
		transform.localRotation = Quaternion.identity;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
	}

	void OnEnable()
	{
		Init();
	}
	#endregion
}
