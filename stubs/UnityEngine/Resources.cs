// Stand-in for the Unity engine: Resources (data files from <program folder>/Resources; blank placeholders for art and prefabs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> _cache = new Dictionary<(Type, string), Object>();
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// A data file (any extension) loads as a TextAsset; other types get a blank placeholder cached per path.
        static Object Load(string path, Type systemTypeInstance)
        {
            if (_cache.TryGetValue((systemTypeInstance, path), out Object cached) && cached != null) return cached;   // placeholders outlive EngineLoop.Reset
            string file = FindFile(path);
            Object asset;
            if (systemTypeInstance == typeof(TextAsset) && file != null) asset = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
            else if (systemTypeInstance == typeof(TextAsset)) return null;
            else asset = Placeholder(systemTypeInstance, Path.GetFileName(path));
            return _cache[(systemTypeInstance, path)] = asset;
        }

        /// Every asset of the folder (one per file name), loaded as Load<T> would.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(path + "/" + Path.GetFileNameWithoutExtension(f))).Where(o => o != null).ToArray();
        }

        static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        static Object Placeholder(Type type, string name)
        {
            if (type == typeof(GameObject)) return Prefab.Create(name);
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(2, 2) { name = name };
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }
}
