// Stand-in for the Unity engine: Mesh (its local bounds, read by MeshCollider).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Bounds bounds;
    }
}
