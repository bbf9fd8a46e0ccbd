// Stand-in for the Unity engine: the deep copy behind Instantiate (references inside the original point at the clones).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Type[] EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };
        static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        /// Copies the hierarchy (its root stays flagged as an asset, so no messages run yet), then the fields with remapping.
        internal static GameObject CloneHierarchy(GameObject src, Dictionary<object, object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = CopyObjects(src, null, map, pairs);
            foreach (var (from, to) in pairs)
            {
                foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, 0));
                if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
            }
            return clone;
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag, isStatic = src.isStatic };
            go._activeSelf = src._activeSelf;
            go._isPrefabAsset = true;   // no messages until the whole copy is ready
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            if (parent != null) { t.SetParent(parent, false); go._isPrefabAsset = false; }
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = go;
                go._components.Add(copy);
                if (copy is MonoBehaviour mb) EngineLoop.Register(mb);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in st._children.ToArray()) CopyObjects(child.gameObject, t, map, pairs);
            return go;
        }

        /// Serialized fields as the engine copies them: public or [SerializeField] of a serializable type; stand-in types copy all but delegates.
        static FieldInfo[] Fields(Type type)
        {
            if (_fields.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            bool standIn = type.Assembly == typeof(Object).Assembly;
            for (Type t = type; t != null && !EngineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (standIn ? !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        : Serialized(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))))
                        list.Add(f);
            return _fields[type] = list.ToArray();
        }

        /// Types the engine serializes: values, strings, engine objects, [Serializable] classes, and arrays or lists of them.
        static bool Serialized(Type t)
        {
            // Arrays of any rank and lists of arrays or lists pass here; Unity serializes neither
            // multidimensional arrays nor nested arrays and lists.
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            // Every value type counts as serialized here, whereas Unity serializes only
            // primitives, enums, its own structs and [Serializable] structs.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (!t.IsInterface && !t.IsAbstract && t != typeof(object) && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true);
        }

        static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            // From depth 8 on, the object is shared with the original rather than copied; Unity's
            // serializer has a depth limit of ten nested levels.
            if (depth > 7) return value;
            if (value is Array a)
            {
                var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return arr;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Copy(item, map, depth + 1));
                return list;
            }
            if (type.IsValueType || (type.Attributes & TypeAttributes.Serializable) == 0 || type.GetConstructor(Type.EmptyTypes) == null) return value;
            object copy = Activator.CreateInstance(type);
            // Inside nested classes, every non-readonly field of a serialized type is copied,
            // private ones too; Unity copies only public or [SerializeField] fields there.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && Serialized(f.FieldType)) f.SetValue(copy, Copy(f.GetValue(value), map, depth + 1));
            return copy;
        }
    }
}
