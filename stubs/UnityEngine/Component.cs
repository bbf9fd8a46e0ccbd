// Stand-in for the Unity engine: Component (owner GameObject, component lookups, messages).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }

        /// Called when the owner's liveness may have changed; behaviours run their messages here.
        internal virtual void RefreshLive() { }

        internal override void DestroyNow()
        {
            if (_destroyed) return;
            // This throws here, whereas Unity only logs this error and leaves the Transform in
            // place.
            if (this is Transform) throw new InvalidOperationException("Can't destroy Transform component of '" + name + "'.");
            if (this is MonoBehaviour mb) { mb.CallOnDisable(); mb.CallOnDestroy(); EngineLoop.Unregister(mb); }
            _gameObject._components.Remove(this);
            _destroyed = true;
        }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _gameObject.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _gameObject.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _gameObject.BroadcastMessage(methodName, parameter, options); }
    }
}
