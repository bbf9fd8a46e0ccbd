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
}
