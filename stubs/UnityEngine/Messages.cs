// Stand-in for the Unity engine: message dispatch by method name at any access level (cached per type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> _cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// Methods of that name, most derived type first (a hiding `new` method wins over the base one).
        static MethodInfo[] Find(Type type, string name)
        {
            if (_cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(Flags).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
            return _cache[(type, name)] = list.ToArray();
        }

        internal static bool Has(MonoBehaviour target, string name) { return Find(target.GetType(), name).Length > 0; }

        /// Calls a no-argument message; an IEnumerator result runs as a coroutine, as the engine does for Start.
        internal static void Call(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m != null) Run(target, m, null);
        }

        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == (value == null ? 0 : 1)) ?? methods[0];
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type p = m.GetParameters()[0].ParameterType;
                args = new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
            }
            Run(target, m, args);
            return true;
        }

        static void Run(MonoBehaviour target, MethodInfo m, object[] args)
        {
            object result;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
            if (result is IEnumerator routine) target.StartCoroutine(routine);
        }
    }
}
