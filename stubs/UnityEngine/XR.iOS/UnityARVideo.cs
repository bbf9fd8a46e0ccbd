// Stand-in for the Unity ARKit plugin: the camera video behaviour (held in a field by ARKitManager, never used).
namespace UnityEngine.XR.iOS
{
	public class UnityARVideo : MonoBehaviour { }
}
