// Stand-in for the Unity engine: Rigidbody (no dynamics: forces change the velocity, nothing is simulated).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public Vector3 velocity;

        /// A force over one physics step changes the velocity by force / mass.
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * (Time.fixedDeltaTime / mass); }

        /// Mass from the volume of the body's colliders at the given density.
        public void SetDensity(float density)
        {
            float volume = 0f;
            foreach (Collider c in GetComponentsInChildren<Collider>(true)) { Vector3 s = c.bounds.size; volume += s.x * s.y * s.z; }
            if (volume > 0f) mass = density * volume;
        }
    }
}
