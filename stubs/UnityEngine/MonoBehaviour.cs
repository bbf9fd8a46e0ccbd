// Stand-in for the Unity engine: MonoBehaviour (messages, coroutines, Invoke timers).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _enabledCalled, _started, _destroyCalled;

        public static void print(object message) { Debug.Log(message); }

        #region Lifecycle
        internal override void RefreshLive()
        {
            if (_destroyed) return;
            bool live = gameObject.IsLive;
            if (live && !_awoken)
            {
                _awoken = true;
                Messages.Call(this, "Awake");
                live = !_destroyed && gameObject.IsLive;
            }
            bool on = live && _enabled;
            if (on && !_enabledCalled) { _enabledCalled = true; Messages.Call(this, "OnEnable"); }
            else if (!on && _enabledCalled) { _enabledCalled = false; Messages.Call(this, "OnDisable"); }
            if (!live) EngineLoop.StopCoroutines(this, null);
        }

        internal void CallOnDisable()
        {
            if (!_enabledCalled) return;
            _enabledCalled = false;
            Messages.Call(this, "OnDisable");
        }

        internal void CallOnDestroy()
        {
            EngineLoop.StopCoroutines(this, null);
            EngineLoop.CancelInvoke(this, null);
            if (_awoken && !_destroyCalled) { _destroyCalled = true; Messages.Call(this, "OnDestroy"); }
        }
        #endregion

        #region Coroutines
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }
        public void StopCoroutine(IEnumerator routine) { if (routine != null) EngineLoop.StopCoroutines(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.StopCoroutines(this, routine); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null); }
        #endregion

        #region Invoke
        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
        /// <summary>
        /// A repeatRate of zero or less runs the method once here. Unity rejects such a rate with
        /// an error.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
        #endregion
    }
}
