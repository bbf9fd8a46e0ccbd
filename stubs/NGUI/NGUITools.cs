// Stand-in for NGUI: NGUITools, the child helpers.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Instantiates the prefab under the parent with a zero local position, no rotation and unit
	/// scale, on the parent's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// Detaches and destroys every child, so the parent is empty at once.
	/// </summary>
	public static void DestroyChildren(Transform t)
	{
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			Transform child = t.GetChild(i);
			child.SetParent(null);
			Object.Destroy(child.gameObject);
		}
	}
}
