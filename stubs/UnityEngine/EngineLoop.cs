// Stand-in for the Unity engine: the player loop, driven by the host (stand-in only, not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class InvokeTimer { public MonoBehaviour owner; public string method; public float time, repeat; }

        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<InvokeTimer> _invokes = new List<InvokeTimer>();
        static readonly List<(Object obj, float time)> _timedDestroys = new List<(Object, float)>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static float _fixedAccumulator;

        #region Host entry points
        /// One frame: Start, FixedUpdate steps, Update, coroutines, Invoke timers, animation ends, triggers, LateUpdate, end of frame, destroys.
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            foreach (MonoBehaviour mb in Active(false))
                if (!mb._started) { mb._started = true; Messages.Call(mb, "Start"); }
            float frameDelta = Time.deltaTime;
            _fixedAccumulator += frameDelta;
            while (Time.fixedDeltaTime > 0f && _fixedAccumulator >= Time.fixedDeltaTime)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                ResumeCoroutines(Coroutine.Wait.Fixed);
            }
            Time.deltaTime = frameDelta;
            SendMouseEvents();
            Broadcast("Update");
            ResumeCoroutines(Coroutine.Wait.Frame);
            RunInvokes();
            Animation.SendEndMessages();
            // Triggers are handled here once a frame, after Update; Unity sends trigger messages
            // within each fixed step, after FixedUpdate.
            Physics.UpdateTriggers();
            Broadcast("LateUpdate");
            ResumeCoroutines(Coroutine.Wait.EndOfFrame);
            foreach (var d in _timedDestroys.ToArray())
                if (Time.Reached(d.time)) { _timedDestroys.Remove(d); Object.Destroy(d.obj); }
            FlushDestroys();
        }

        /// Runs frames of 0.05 s until the given time has passed.
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / 0.05f - 0.001f); i > 0; i--) RunFrame(0.05f);
        }

        /// Destroys every scene object (prefab assets stay, as the tables hold them) and clears timers, coroutines, Time and PlayerPrefs memory (for tests).
        public static void Reset()
        {
            for (int pass = 0; pass < 3; pass++)   // OnDestroy handlers may create objects
                foreach (GameObject go in GameObject.AllObjects())
                    if (go.transform.parent == null && !go._isPrefabAsset) go.DestroyNow();   // assets (prefabs) outlive the scene
            _behaviours.RemoveAll(mb => mb._destroyed);
            _coroutines.Clear();
            _invokes.Clear();
            _timedDestroys.Clear();
            _destroyQueue.Clear();
            _fixedAccumulator = 0f;
            Time.Reset();
            Physics.ResetTriggers();
            PlayerPrefs.ClearMemory();
        }
        #endregion

        #region Behaviours
        internal static void Register(MonoBehaviour mb) { _behaviours.Add(mb); }
        internal static void Unregister(MonoBehaviour mb) { _behaviours.Remove(mb); }

        static IEnumerable<MonoBehaviour> Active(bool startedOnly)
        {
            return _behaviours.ToArray().Where(mb => !mb._destroyed && mb._enabled && (mb._started || !startedOnly) && mb.gameObject.IsLive);
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Active(true))
                if (!mb._destroyed && mb._enabled && mb.gameObject.IsLive) Messages.Call(mb, message);
        }
        #endregion

        #region Mouse
        static GameObject _mouseDownTarget;

        /// OnMouseDown / OnMouseUp / OnMouseUpAsButton to the collider under the mouse, seen from the main camera.
        static void SendMouseEvents()
        {
            // Only press and release events are sent; Unity also sends OnMouseEnter, OnMouseOver,
            // OnMouseExit and OnMouseDrag.
            bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
            if (!down && !up) return;
            Camera cam = Camera.main;
            GameObject hit = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit info, cam.farClipPlane, cam.cullingMask)
                ? info.collider.gameObject : null;
            if (down && hit != null) { _mouseDownTarget = hit; hit.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); }
            if (!up || _mouseDownTarget == null) return;
            _mouseDownTarget.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            if (hit == _mouseDownTarget) hit.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
            _mouseDownTarget = null;
        }
        #endregion

        #region Destroy
        internal static void QueueDestroy(Object obj) { _destroyQueue.Add(obj); }
        internal static void ScheduleDestroy(Object obj, float time) { _timedDestroys.Add((obj, time)); }

        static void FlushDestroys()
        {
            while (_destroyQueue.Count > 0)
            {
                Object[] batch = _destroyQueue.ToArray();
                _destroyQueue.Clear();
                foreach (Object obj in batch) obj.DestroyNow();
            }
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            co.Step();
            if (co._done) _coroutines.Remove(co);
            return co;
        }

        /// Stops the owner's coroutines: all of them (key null), one routine or one Coroutine.
        internal static void StopCoroutines(MonoBehaviour owner, object key)
        {
            foreach (Coroutine co in _coroutines.ToArray())
                if (co._owner == owner && (key == null || key == co || key == co._routine))
                {
                    co._done = true;
                    _coroutines.Remove(co);
                }
        }

        static void ResumeCoroutines(Coroutine.Wait phase)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co._done || co._owner._destroyed || !co._owner.gameObject.IsLive) { co._done = true; _coroutines.Remove(co); continue; }
                if (!co.IsReady(phase)) continue;
                co.Step();
                if (co._done) _coroutines.Remove(co);
            }
        }
        #endregion

        #region Invoke
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (!Messages.Has(owner, method))
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            _invokes.Add(new InvokeTimer { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return _invokes.Any(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeTimer t in _invokes.ToArray())
            {
                if (!_invokes.Contains(t)) continue;
                if (t.owner._destroyed) { _invokes.Remove(t); continue; }
                if (!Time.Reached(t.time)) continue;
                if (t.repeat > 0f) t.time += t.repeat; else _invokes.Remove(t);
                Messages.Send(t.owner, t.method, null);
            }
        }
        #endregion
    }
}
