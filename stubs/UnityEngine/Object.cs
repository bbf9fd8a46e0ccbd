// Stand-in for the Unity engine: UnityEngine.Object (identity, destroyed == null, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId = 1;
        int _id = _nextId++;
        internal bool _destroyed;
        internal bool _destroyPending;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return _id; }
        public override int GetHashCode() { return _id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && _destroyed; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed, bNull = (object)b == null || b._destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, position, rotation); }

        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return CloneAsset(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Cloner.CloneHierarchy(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            clone._isPrefabAsset = false;
            clone.RefreshActive();
            return original is Component ? (Object)map[original] : clone;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)original.MemberwiseClone();
            copy._id = _nextId++;
            copy.name = original.name + "(Clone)";
            return copy;
        }
        #endregion

        #region Destroy
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null || obj._destroyPending) return;
            if (t > 0f) { EngineLoop.ScheduleDestroy(obj, Time.time + t); return; }
            obj._destroyPending = true;
            EngineLoop.QueueDestroy(obj);
        }
        /// <summary>
        /// Nothing stops an asset from being destroyed here, while Unity refuses to destroy an
        /// asset unless allowDestroyingAssets is true.
        /// </summary>
        public static void DestroyImmediate(Object obj) { if (obj != null) obj.DestroyNow(); }
        internal virtual void DestroyNow() { _destroyed = true; }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject._dontDestroyOnLoad = true;
        }
        #endregion

        #region Find
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in GameObject.LiveObjects())
            {
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go._components) if (type.IsInstanceOfType(c) && !c._destroyed) list.Add(c);
            }
            return list.ToArray();
        }
        #endregion
    }
}
