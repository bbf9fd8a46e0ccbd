// Stand-in for the Unity engine: MeshCollider (bounds of its mesh, or a unit box without one).
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null) return Box(transform, Vector3.zero, Vector3.one);
                Bounds m = sharedMesh.bounds;
                return Box(transform, m.center, m.size);
            }
        }
    }
}
