// Stand-in for the Unity engine: Renderer (no drawing: enabled, material and sorting are kept).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        /// World bounds of a unit box through the transform (meshes are not loaded).
        public Bounds bounds { get { return Collider.Box(transform, Vector3.zero, Vector3.one); } }
    }
}
