// Stand-in for the Unity ARKit plugin: the anchor manager (held in a field by ARKitManager, never used).
namespace UnityEngine.XR.iOS
{
	public class UnityARAnchorManager { }
}
