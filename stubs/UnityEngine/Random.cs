// Stand-in for the Unity engine: Random (xorshift128, seedable through InitState).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static uint _s0, _s1, _s2, _s3;

		static Random()
		{
			InitState(Environment.TickCount);
		}

		public static void InitState(int seed)
		{
			uint s = (uint)seed;
			_s0 = s;
			_s1 = s = s * 1812433253u + 1u;
			_s2 = s = s * 1812433253u + 1u;
			_s3 = s * 1812433253u + 1u;
		}

		static uint NextUInt()
		{
			uint t = _s0 ^ (_s0 << 11);
			_s0 = _s1; _s1 = _s2; _s2 = _s3;
			_s3 = _s3 ^ (_s3 >> 19) ^ t ^ (t >> 8);
			return _s3;
		}

		// 0..1, both ends included.
		public static float value => (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF;

		// Max is exclusive (max == min gives min; max < min gives a value in (max, min]).
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return (int)(min + (long)(NextUInt() % (ulong)((long)max - min)));
			return (int)(min - (long)(NextUInt() % (ulong)((long)min - max)));
		}

		// Both ends included.
		public static float Range(float min, float max) => min + (max - min) * value;

		public static Vector3 onUnitSphere {
			get {
				float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}
		public static Vector2 insideUnitCircle {
			get {
				float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value);
				return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
			}
		}
	}
}
