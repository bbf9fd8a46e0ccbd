// Stand-in for the Unity engine: SphereCollider.
namespace UnityEngine
{
    /// <summary>
    /// Its bounds are a cube.
    /// </summary>
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds { get { float r = radius * MaxScale(); return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); } }
    }
}
