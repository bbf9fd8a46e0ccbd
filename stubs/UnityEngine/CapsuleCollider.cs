// Stand-in for the Unity engine: CapsuleCollider (direction 0 = x, 1 = y, 2 = z).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        public override Bounds bounds
        {
            get
            {
                float d = radius * 2f, h = Mathf.Max(height, d);
                // This scales and rotates the capsule's enclosing box, so a tilted or unevenly
                // scaled capsule gets different bounds from Unity's exact capsule bounds.
                return Box(transform, center, new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d));
            }
        }
    }
}
