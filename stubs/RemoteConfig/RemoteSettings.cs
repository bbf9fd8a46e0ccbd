// Stand-in for Unity's remote settings (A/B values from the analytics service): nothing is fetched.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class RemoteSettings
	{
		static readonly Dictionary<string, int> _ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue)
		{
			int value;
			return _ints.TryGetValue (key, out value) ? value : defaultValue;
		}

		/// <summary>Stand-in only: a value as the service would deliver it.</summary>
		public static void SetInt (string key, int value)
		{
			_ints [key] = value;
		}
	}
}
