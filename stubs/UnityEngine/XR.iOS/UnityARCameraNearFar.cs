// Stand-in for the Unity ARKit plugin: the camera clip-plane behaviour (held in a field by ARKitManager, never used).
namespace UnityEngine.XR.iOS
{
	public class UnityARCameraNearFar : MonoBehaviour { }
}
