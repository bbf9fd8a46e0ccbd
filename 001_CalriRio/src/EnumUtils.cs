/*
 * Typed wrappers over Enum.IsDefined and Enum.GetValues, for checking an int against enum T and
 * listing its values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class EnumUtils
{
	public static bool IsDefined<T> (int value) where T : struct
	{
		return Enum.IsDefined (typeof(T), value);
	}

	public static IEnumerable<T> GetValues<T> () where T : struct
	{
		return Enum.GetValues (typeof(T)).Cast<T> ();
	}
}
