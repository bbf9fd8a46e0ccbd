// Stand-in for the Unity engine: Animator (bool parameters kept by name; no clips are played).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { return _bools.TryGetValue(name, out bool v) && v; }
    }
}
