// Stand-in for the Unity ARKit plugin: the AR session (no AR device here: the pose stays where the session started).
namespace UnityEngine.XR.iOS
{
	public class UnityARSessionNativeInterface
	{
		public delegate void ARAnchorAdded(ARPlaneAnchor anchorData);
		public delegate void ARAnchorUpdated(ARPlaneAnchor anchorData);
		public delegate void ARAnchorRemoved(ARPlaneAnchor anchorData);

		public static event ARAnchorAdded ARAnchorAddedEvent;
		public static event ARAnchorUpdated ARAnchorUpdatedEvent;
		public static event ARAnchorRemoved ARAnchorRemovedEvent;

		Matrix4x4 _cameraPose = Matrix4x4.identity;
		Matrix4x4 _cameraProjection = Matrix4x4.identity;

		public Matrix4x4 GetCameraPose() => _cameraPose;
		public Matrix4x4 GetCameraProjection() => _cameraProjection;
	}
}
