// Stand-in for the Unity ARKit plugin: a detected plane's anchor.
namespace UnityEngine.XR.iOS
{
	public struct ARPlaneAnchor
	{
		public string identifier;
		public Matrix4x4 transform;
	}
}
