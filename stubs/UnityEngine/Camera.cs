// Stand-in for the Unity engine: Camera (no rendering; a pinhole or orthographic model maps screen and world points).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
        public bool orthographic;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// The first enabled camera tagged MainCamera in the scene.
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

        public int pixelWidth { get { return (int)((targetTexture != null ? targetTexture.width : Screen.width) * rect.width); } }
        public int pixelHeight { get { return (int)((targetTexture != null ? targetTexture.height : Screen.height) * rect.height); } }
        /// Setting a projection matrix takes its vertical field of view into the model.
        public Matrix4x4 projectionMatrix { set { if (value.m11 != 0f) fieldOfView = 2f * Mathf.Atan(1f / value.m11) * Mathf.Rad2Deg; } }

        /// Pixels per world unit at depth z in front of the camera.
        float Scale(float z) { return orthographic ? pixelHeight * 0.5f / orthographicSize : pixelHeight * 0.5f / (Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z); }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float s = local.z == 0f && !orthographic ? 0f : Scale(local.z);
            return new Vector3(pixelWidth * 0.5f + local.x * s, pixelHeight * 0.5f + local.y * s, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float s = Scale(position.z);
            var local = new Vector3((position.x - pixelWidth * 0.5f) / s, (position.y - pixelHeight * 0.5f) / s, position.z);
            return transform.position + transform.rotation * local;
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
        }
    }
}
