// Stand-in for the Unity ARKit plugin: the session configuration (held in a field by ARKitManager, never filled).
namespace UnityEngine.XR.iOS
{
	public struct ARKitWorldTrackingSessionConfiguration { }
}
