// Stand-in for the Unity engine: Collider (world bounds used by raycasts, overlaps and triggers).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// World-space axis-aligned bounds of the collider.
        public virtual Bounds bounds { get { return Box(transform, Vector3.zero, Vector3.one); } }

        /// The bounds of a local box (center, size) after the transform: the box around its rotated, scaled axes.
        internal static Bounds Box(Transform transform, Vector3 center, Vector3 size)
        {
            Quaternion r = transform.rotation;
            Vector3 h = Vector3.Scale(transform.lossyScale, size * 0.5f);
            Vector3 ax = r * new Vector3(h.x, 0f, 0f), ay = r * new Vector3(0f, h.y, 0f), az = r * new Vector3(0f, 0f, h.z);
            var extents = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return new Bounds(transform.TransformPoint(center), extents * 2f);
        }

        protected float MaxScale() { Vector3 s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
    }
}
