// Stand-in for the Unity engine: Application (saved-files folder and product name of this host).
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        static string _persistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");

        /// Created on first use, as the engine does; the host may point it elsewhere.
        public static string persistentDataPath { get { Directory.CreateDirectory(_persistentDataPath); return _persistentDataPath; } }
        /// Stand-in only: lets the host or a test choose where saved files go.
        public static void SetPersistentDataPath(string path) { _persistentDataPath = path; PlayerPrefs.ClearMemory(); }

        public static bool isPlaying { get { return true; } }
        /// The running program's name.
        public static string productName { get { return (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Name; } }
    }
}
