// Stand-in for the Unity ARKit plugin: places a plane object at its anchor.
namespace UnityEngine.XR.iOS
{
	public static class UnityARUtility
	{
		public static void UpdatePlaneWithAnchorTransform(GameObject plane, ARPlaneAnchor arPlaneAnchor)
		{
			plane.transform.position = UnityARMatrixOps.GetPosition(arPlaneAnchor.transform);
			plane.transform.rotation = UnityARMatrixOps.GetRotation(arPlaneAnchor.transform);
		}
	}
}
