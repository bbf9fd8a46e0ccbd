// Stand-in for the Unity engine: GameObject (components, activation, tags, layers, Find, messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> _all = new List<GameObject>();
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isPrefabAsset;
        internal bool _dontDestroyOnLoad;
        readonly Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            _all.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept here, while Unity only accepts a layer from 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy { get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }
        /// In the scene (its root is no prefab asset), active up to the root, not destroyed.
        internal bool IsLive
        {
            get
            {
                if (_destroyed) return false;
                Transform t = _transform;
                for (; t.parent != null; t = t.parent) if (!t.gameObject._activeSelf) return false;
                return t.gameObject._activeSelf && !t.gameObject._isPrefabAsset;
            }
        }
        /// <summary>
        /// Any string is compared here, so a tag that is not defined just gives false, while Unity
        /// reports an error for such a tag.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            RefreshActive();
        }

        /// Runs Awake/OnEnable/OnDisable on this hierarchy wherever liveness changed.
        internal void RefreshActive()
        {
            foreach (Component c in _components.ToArray()) c.RefreshLive();
            foreach (Transform child in _transform._children.ToArray()) child.gameObject.RefreshActive();
        }

        internal static IEnumerable<GameObject> LiveObjects() { return _all.Where(g => g.IsLive).ToArray(); }
        internal static IEnumerable<GameObject> AllObjects() { return _all.ToArray(); }

        #region Components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.Register(mb);
            c.RefreshLive();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return _components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed); }
        public T[] GetComponents<T>() { return _components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(includeInactive, list);
            return list.ToArray();
        }
        void CollectInChildren<T>(bool includeInactive, List<T> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            foreach (Transform child in _transform._children) child.gameObject.CollectInChildren(includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponents<T>() is T[] found && found.Length > 0) return found[0];
            return default(T);
        }
        #endregion

        #region Messages
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        /// <summary>
        /// Receivers are called whether or not the object is active here, unlike Unity, which sends
        /// no messages to inactive objects.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) received |= Messages.Send(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored here, so nothing is logged when no receiver is found
            // up the chain, unlike Unity with RequireReceiver.
            for (Transform t = _transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored here, so nothing is logged when no behaviour
            // receives the message, unlike Unity with RequireReceiver.
            foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>()) Messages.Send(mb, methodName, parameter);
        }
        #endregion

        #region Find
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rootOnly = name.StartsWith("/");
            int first = rootOnly ? 1 : 0;
            foreach (GameObject go in LiveObjects())
            {
                if (go.name != parts[first] || (rootOnly && go.transform.parent != null)) continue;
                Transform t = go.transform;
                for (int i = first + 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined just gives null in this stub, unlike Unity, which throws for
        /// it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return LiveObjects().FirstOrDefault(g => g.tag == tag); }
        #endregion

        /// Destroys this hierarchy: OnDisable on every enabled behaviour, then OnDestroy, then marks it destroyed.
        internal override void DestroyNow()
        {
            if (_destroyed) return;
            MonoBehaviour[] behaviours = GetComponentsInChildren<MonoBehaviour>(true);
            foreach (MonoBehaviour mb in behaviours) mb.CallOnDisable();
            foreach (MonoBehaviour mb in behaviours) mb.CallOnDestroy();
            _transform.DetachFromParent();
            MarkDestroyed();
        }
        void MarkDestroyed()
        {
            foreach (Transform child in _transform._children.ToArray()) child.gameObject.MarkDestroyed();
            foreach (Component c in _components) { c._destroyed = true; if (c is MonoBehaviour mb) EngineLoop.Unregister(mb); }
            _destroyed = true;
            _all.Remove(this);
        }
    }
}
