// Stand-in for the Unity ARKit plugin: position and rotation read from a pose matrix.
namespace UnityEngine.XR.iOS
{
	public static class UnityARMatrixOps
	{
		public static Vector3 GetPosition(Matrix4x4 matrix) => matrix.GetColumn(3);
		public static Quaternion GetRotation(Matrix4x4 matrix) => Quaternion.LookRotation(matrix.GetColumn(2), matrix.GetColumn(1));
	}
}
