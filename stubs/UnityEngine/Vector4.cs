// Stand-in for the Unity engine: Vector4.
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Four floats; converting to Vector3 drops w.
	/// </summary>
	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static implicit operator Vector3(Vector4 v) => new Vector3(v.x, v.y, v.z);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
	}
}
