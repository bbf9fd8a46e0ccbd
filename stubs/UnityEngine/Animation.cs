// Stand-in for the Unity engine: legacy Animation (which clip plays and since when; no poses are computed).
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        /// Clips are not loaded, so every clip lasts this long (seconds).
        const float CLIP_LENGTH = 1f;
        string _playing;
        float _endTime;

        public bool isPlaying { get { return _playing != null && Time.time < _endTime; } }
        public bool Play(string animation)
        {
            _playing = animation;
            _endTime = Time.time + CLIP_LENGTH;
            return true;
        }
        public void Stop() { _playing = null; }
    }
}
