// Stand-in for the Unity engine: BoxCollider.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return Box(transform, center, size); } }
    }
}
