// Stand-in for the Unity engine: RenderTexture (a blank pixel surface; the camera clears it to its background).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        internal readonly Color[] _pixels;

        public RenderTexture(int width, int height, int depth) { _width = width; _height = height; _pixels = new Color[width * height]; }
    }
}
