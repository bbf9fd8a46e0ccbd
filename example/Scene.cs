using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part of the start: builds the objects the main scene holds (the scene itself is not written).
/// Each area adds its objects in its own part of this class; tests build the same scene through Build.
/// </summary>
public static partial class Scene
{
	public static void Build ()
	{
		BuildEconomy ();
		BuildMapGen ();
		BuildCombat ();
		BuildWorlds ();
		BuildUI ();
		BuildSocial ();
	}

	static partial void BuildEconomy ();
	static partial void BuildMapGen ();
	static partial void BuildCombat ();
	static partial void BuildWorlds ();
	static partial void BuildUI ();
	static partial void BuildSocial ();

	/// <summary>
	/// Sets a serialized field (or property) of any access level, as the scene file would.
	/// </summary>
	public static void Set (object target, string field, object value)
	{
		const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		for (Type type = target as Type ?? target.GetType (); type != null; type = type.BaseType) {
			object owner = target is Type ? null : target;
			FieldInfo fieldInfo = type.GetField (field, FLAGS | BindingFlags.DeclaredOnly);
			if (fieldInfo != null) {
				fieldInfo.SetValue (owner, value);
				return;
			}
			PropertyInfo propertyInfo = type.GetProperty (field, FLAGS | BindingFlags.DeclaredOnly);
			if (propertyInfo != null && propertyInfo.GetSetMethod (true) != null) {
				propertyInfo.SetValue (owner, value);
				return;
			}
		}
		throw new MissingFieldException (target.ToString (), field);
	}

	/// <summary>
	/// A new object under parent (a root object when parent is null); under a prefab ask for a
	/// prefab (isPrefab), so it stays out of the scene.
	/// </summary>
	public static GameObject Node (GameObject parent, string name, bool active = true, bool isPrefab = false)
	{
		GameObject go = isPrefab ? Prefab.Create (name) : new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent.transform, false);
		go.SetActive (active);
		return go;
	}

	/// <summary>
	/// A root object holding a T: built inactive, so setup (fields, children) comes before T's Awake and OnEnable.
	/// </summary>
	public static T Add<T> (string name, Action<T> setup = null) where T : Component
	{
		GameObject go = Node (null, name, false);
		T component = go.AddComponent<T> ();
		if (setup != null)
			setup (component);
		go.SetActive (true);
		return component;
	}

	/// <summary>
	/// A prefab holding a T.
	/// </summary>
	public static GameObject PrefabWith<T> (string name) where T : Component
	{
		GameObject prefab = Prefab.Create (name);
		prefab.AddComponent<T> ();
		return prefab;
	}

	/// <summary>
	/// A button whose click runs the action, as an NGUI button's onClick does.
	/// </summary>
	public static UIButton Button (GameObject parent, string name, EventDelegate.Callback onClick)
	{
		UIButton button = Node (parent, name).AddComponent<UIButton> ();
		EventDelegate.Add (button.onClick, onClick);
		return button;
	}

	/// <summary>
	/// A list on go, its scroll view and grid under container, slots made from slotPrefab.
	/// </summary>
	public static T ScrollList<T> (GameObject go, GameObject container, GameObject slotPrefab) where T : MonoBehaviour
	{
		T list = go.AddComponent<T> ();
		GameObject scrollGO = Node (container, "ScrollView");
		Set (list, "_scrollView", scrollGO.AddComponent<UIScrollView> ());
		Set (list, "_grid", Node (scrollGO, "Grid").AddComponent<UIGrid> ());
		Set (list, "_slotPrefab", slotPrefab);
		return list;
	}
}
