// Stand-in for the Unity engine: ParticleSystem (play state only; nothing is simulated).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = true; }
        public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = false; }
    }
}
