// Stand-in for the Unity engine: Color.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white => new Color(1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f);

		/// <summary>
		/// This sums the channel differences against 1e-5; Unity instead compares the squared RGBA
		/// distance with 1e-10, which is slightly looser.
		/// </summary>
		public static bool operator ==(Color x, Color y) => Math.Abs(x.r - y.r) + Math.Abs(x.g - y.g) + Math.Abs(x.b - y.b) + Math.Abs(x.a - y.a) < 1e-5f;
		public static bool operator !=(Color x, Color y) => !(x == y);

		public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
		public override bool Equals(object other) => other is Color c && Equals(c);
		public override int GetHashCode() => r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}
}
