// Stand-in for the Unity engine: Texture (its size).
namespace UnityEngine
{
    public class Texture : Object
    {
        protected int _width, _height;
        public int width { get { return _width; } }
        public int height { get { return _height; } }
    }
}
