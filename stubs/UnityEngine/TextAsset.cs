// Stand-in for the Unity engine: TextAsset (the bytes of a data file).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; _bytes = bytes; }

        public byte[] bytes { get { return (byte[])_bytes.Clone(); } }
        public string text { get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }
}
