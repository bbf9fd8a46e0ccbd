using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace CalriRio
{
    /// <summary>
    /// Delayed calls and coroutines for static code, run by a hidden scene object; pause and resume of game time.
    /// </summary>
    public static class TimeManager
    {
        private class Runner : MonoBehaviour { }

        private static Runner _runner;
        private static float _timeScaleBeforePause = 1f;

        private static Runner runner {
            get {
                // Made again after the scene is cleared, since its objects are gone then.
                if (_runner == null) {
                    _runner = new GameObject ("TimeManager").AddComponent<Runner> ();
                }
                return _runner;
            }
        }

        public static Coroutine Start (IEnumerator routine)
        {
            return runner.StartCoroutine (routine);
        }

        /// <summary>
        /// Calls action after seconds of game time (stopped while the game is paused).
        /// </summary>
        public static void Invoke (UnityAction action, float seconds)
        {
            runner.StartCoroutine (InvokeCoroutine (action, new WaitForSeconds (seconds)));
        }

        /// <summary>
        /// Calls action after seconds of real time, whatever the time scale.
        /// </summary>
        public static void InvokeRealtime (UnityAction action, float seconds)
        {
            runner.StartCoroutine (InvokeCoroutine (action, new WaitForSecondsRealtime (seconds)));
        }

        private static IEnumerator InvokeCoroutine (UnityAction action, object wait)
        {
            yield return wait;
            action ();
        }

        public static void PauseGame ()
        {
            if (Time.timeScale > 0f) {
                _timeScaleBeforePause = Time.timeScale;
                Time.timeScale = 0f;
            }
        }

        public static void ResumeGame ()
        {
            if (Time.timeScale == 0f) {
                Time.timeScale = _timeScaleBeforePause;
            }
        }
    }
}
