// Stand-in for the Unity engine: WWW (no network: every request completes, a frame later, with an error and no data).
namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly int _doneFrame;

        public WWW(string url)
        {
            _doneFrame = Time.frameCount + 1;
            error = "Cannot connect to destination host (no network): " + url;
        }

        public string error { get; private set; }
        public bool isDone { get { return Time.frameCount >= _doneFrame; } }
        public override bool keepWaiting { get { return !isDone; } }
        /// No data arrived: a blank 2x2 texture, as the engine gives for a failed download.
        public Texture2D texture { get { return new Texture2D(2, 2); } }
    }
}
