// Stand-in for the Unity engine: Mathf.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Tan(float f) => (float)Math.Tan(f);
		public static float Atan(float f) => (float)Math.Atan(f);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);

		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int value) => Math.Abs(value);
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Sign(float f) => f >= 0f ? 1f : -1f;

		// As the engine: no check of min against max (Clamp(-3, 0, -3) gives 0).
		public static float Clamp(float value, float min, float max)
		{
			if (value < min) value = min;
			else if (value > max) value = max;
			return value;
		}
		public static int Clamp(int value, int min, int max)
		{
			if (value < min) value = min;
			else if (value > max) value = max;
			return value;
		}
		public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Round(float f) => (float)Math.Round(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;

		#region Perlin noise
		static readonly int[] _perm = MakePermutation();

		static int[] MakePermutation()
		{
			var p = new int[512];
			for (int i = 0; i < 256; i++) p[i] = i;
			uint s = 2463534242u;
			for (int i = 255; i > 0; i--) {
				s ^= s << 13; s ^= s >> 17; s ^= s << 5;
				int j = (int)(s % (uint)(i + 1));
				int t = p[i]; p[i] = p[j]; p[j] = t;
			}
			for (int i = 0; i < 256; i++) p[256 + i] = p[i];
			return p;
		}

		static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);
		static float Grad(int hash, float x, float y)
		{
			int h = hash & 7;
			float u = h < 4 ? x : y, v = h < 4 ? y : x;
			return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? 2f * v : -2f * v);
		}

		// Gradient noise in about 0..1, 0.5 at integer points.
		public static float PerlinNoise(float x, float y)
		{
			int xi = (int)Math.Floor(x) & 255, yi = (int)Math.Floor(y) & 255;
			float xf = x - (float)Math.Floor(x), yf = y - (float)Math.Floor(y);
			float u = Fade(xf), v = Fade(yf);
			int aa = _perm[_perm[xi] + yi], ab = _perm[_perm[xi] + yi + 1], ba = _perm[_perm[xi + 1] + yi], bb = _perm[_perm[xi + 1] + yi + 1];
			float x1 = LerpUnclamped(Grad(aa, xf, yf), Grad(ba, xf - 1f, yf), u);
			float x2 = LerpUnclamped(Grad(ab, xf, yf - 1f), Grad(bb, xf - 1f, yf - 1f), u);
			// The clamp keeps the result within 0 to 1, whereas Unity's noise can come out
			// slightly below 0 or above 1.
			return Clamp01((LerpUnclamped(x1, x2, v) / 2.3f + 1f) * 0.5f);
		}
		#endregion
	}
}
