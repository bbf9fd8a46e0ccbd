// Stand-in for the Unity engine: WaitForSecondsRealtime (unscaled time).
namespace UnityEngine
{
    /// <summary>
    /// Deadline set at first check, cleared once reached, so reusable.
    /// </summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float _waitTime;
        float _until = -1f;
        public WaitForSecondsRealtime(float time) { _waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (_until < 0f) _until = Time.realtimeSinceStartup + _waitTime;
                if (Time.realtimeSinceStartup < _until) return true;
                _until = -1f;
                return false;
            }
        }
    }
}
