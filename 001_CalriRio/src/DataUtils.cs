/*
 * Turns text cells into typed values without throwing. Numbers are read with the invariant
 * culture, so "1.5" parses the same on any device locale, and a bad number falls back to a
 * default, logged only when a context is given. Parse picks a conversion by the target field type
 * and is what Database uses for each cell.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Tolerant parsing of data cells and strings from outside (ad configs, rewards, facebook data).
/// </summary>
public static class DataUtils
{
	public static int GetInt (string value, int defaultValue = 0, string context = null)
	{
		int result;
		if (int.TryParse (value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) {
			return result;
		}

		if (!string.IsNullOrEmpty (context)) {
			Debug.LogWarningFormat ("DataUtils:GetInt - '{0}' is not an int ({1})", value, context);
		}
		return defaultValue;
	}

	public static float GetFloat (string value, float defaultValue = 0f, string context = null)
	{
		float result;
		if (float.TryParse (value, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) {
			return result;
		}

		if (!string.IsNullOrEmpty (context)) {
			Debug.LogWarningFormat ("DataUtils:GetFloat - '{0}' is not a number ({1})", value, context);
		}
		return defaultValue;
	}

	/// <summary>
	/// A cell as the field's type. Currency is written "Gem:30"; art and prefabs are Resources
	/// paths; an empty cell gives the type's default.
	/// </summary>
	public static object Parse (string value, Type type, string context)
	{
		if (type == typeof(string)) {
			return value;
		}
		if (string.IsNullOrEmpty (value)) {
			// Empty cells give 0, false or the enum's zero value for value types, null otherwise;
			// strings returned above, so an empty string cell stays as it is.
			return type.IsValueType ? Activator.CreateInstance (type) : null;
		}
		if (type == typeof(int)) {
			return GetInt (value, 0, context);
		}
		if (type == typeof(float)) {
			return GetFloat (value, 0f, context);
		}
		if (type == typeof(bool)) {
			// Only "1" or any casing of "true" are true; "yes" or "0" are false.
			return value == "1" || value.Equals ("true", StringComparison.OrdinalIgnoreCase);
		}
		if (type.IsEnum) {
			try {
				return Enum.Parse (type, value, true);
			} catch (ArgumentException) {
				Debug.LogWarningFormat ("DataUtils:Parse - '{0}' is not a {1} ({2})", value, type.Name, context);
				return Activator.CreateInstance (type);
			}
		}
		if (type == typeof(Currency)) {
			string[] parts = value.Split (':');
			// Splits on ':', so "Gem:30" gives Gem and 30; a cell with no colon gets amount 0.
			return new Currency ((ItemType) Parse (parts [0], typeof(ItemType), context),
				parts.Length > 1 ? GetFloat (parts [1], 0f, context) : 0f);
		}
		if (type == typeof(GameObject)) {
			return Resources.Load<GameObject> (value);
		}
		if (typeof(Texture).IsAssignableFrom (type)) {
			return Resources.Load<Texture> (value);
		}

		Debug.LogWarningFormat ("DataUtils:Parse - No parser for {0} ({1})", type.Name, context);
		return null;
	}
}
