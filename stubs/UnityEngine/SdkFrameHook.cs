// Stand-in helper (not a Unity API): a hidden behaviour that runs the SDK stand-ins' timed work inside EngineLoop frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal class SdkFrameHook : MonoBehaviour
	{
		static SdkFrameHook _instance;
		// Frames left before each queued action runs.
		static readonly List<KeyValuePair<int, Action>> _queue = new List<KeyValuePair<int, Action>>();

		public static event Action frame;
		// Raised when the hidden object comes back after being destroyed (EngineLoop.Reset): queued work is dropped.
		public static event Action restarted;

		public static void Ensure()
		{
			if (_instance != null) return;
			if ((object)_instance != null) {
				_queue.Clear();
				if (restarted != null) restarted();
			}
			var go = new GameObject("SdkFrameHook");
			go.hideFlags = HideFlags.HideAndDontSave;
			_instance = go.AddComponent<SdkFrameHook>();
		}

		// Runs the action in the frame that comes the given number of frames from now (at least the next one).
		public static void Later(int frames, Action action)
		{
			Ensure();
			_queue.Add(new KeyValuePair<int, Action>(Math.Max(1, frames), action));
		}

		void Update()
		{
			var due = new List<Action>();
			for (int i = 0; i < _queue.Count; i++) {
				int left = _queue[i].Key - 1;
				if (left <= 0) due.Add(_queue[i].Value);
				_queue[i] = new KeyValuePair<int, Action>(left, _queue[i].Value);
			}
			_queue.RemoveAll(e => e.Key <= 0);
			foreach (Action action in due) action();
			if (frame != null) frame();
		}
	}
}
