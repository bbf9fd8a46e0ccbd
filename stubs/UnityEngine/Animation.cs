// Stand-in for the Unity engine: legacy Animation (which clip plays and since when; no poses are computed; a clip's end sends the message named for it, as an animation event at its end would).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        /// Clips are not loaded, so every clip lasts this long (seconds).
        const float CLIP_LENGTH = 1f;
        static readonly List<Animation> _playingList = new List<Animation>();
        Dictionary<string, string> _endMessages = new Dictionary<string, string>();
        string _playing;
        float _endTime;

        public bool isPlaying { get { return _playing != null && Time.time < _endTime; } }
        public bool Play(string animation)
        {
            _playing = animation;
            _endTime = Time.time + CLIP_LENGTH;
            if (!_playingList.Contains(this)) _playingList.Add(this);
            return true;
        }
        public void Stop() { _playing = null; }

        /// Stand-in only: the message the clip's end sends to this object (what an animation event at the end of the clip names).
        public void SetEndMessage(string clip, string message) { _endMessages[clip] = message; }

        /// Called by EngineLoop after Update, as the engine samples animations: a clip that has reached its end stops and sends its message.
        internal static void SendEndMessages()
        {
            foreach (Animation animation in _playingList.ToArray())
            {
                if (animation._destroyed || animation._playing == null) { _playingList.Remove(animation); continue; }
                if (!animation._enabled || !animation.gameObject.IsLive || !Time.Reached(animation._endTime)) continue;
                string clip = animation._playing;
                animation._playing = null;
                _playingList.Remove(animation);
                if (animation._endMessages.TryGetValue(clip, out string message))
                    animation.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
