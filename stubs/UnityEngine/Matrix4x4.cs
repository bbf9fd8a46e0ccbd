// Stand-in for the Unity engine: Matrix4x4 (column vectors, as in Unity).
using System;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

		public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

		public Vector4 GetColumn(int index)
		{
			switch (index) {
				case 0: return new Vector4(m00, m10, m20, m30);
				case 1: return new Vector4(m01, m11, m21, m31);
				case 2: return new Vector4(m02, m12, m22, m32);
				case 3: return new Vector4(m03, m13, m23, m33);
				default: throw new IndexOutOfRangeException("Invalid column index!");
			}
		}
	}
}
