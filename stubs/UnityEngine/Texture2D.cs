// Stand-in for the Unity engine: Texture2D, a pixel array (PNG/JPG encodings are a plain dump: width, height, RGBA bytes).
using System.IO;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color[] _pixels;
        /// Bumped by Apply, as the engine counts texture updates.
        public int updateCount { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { Resize(width, height); }

        void Resize(int width, int height) { _width = width; _height = height; _pixels = new Color[width * height]; }
        public void Apply() { updateCount++; }

        /// Copies pixels of the active RenderTexture (black where there is none) into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (dx >= _width || dy >= _height) continue;
                    _pixels[dy * _width + dx] = rt != null && sx < rt.width && sy < rt.height ? rt._pixels[sy * rt.width + sx] : Color.black;
                }
        }

        public byte[] EncodeToPNG()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(_width);
            w.Write(_height);
            foreach (Color c in _pixels) { Color32 p = c; w.Write(p.r); w.Write(p.g); w.Write(p.b); w.Write(p.a); }
            return ms.ToArray();
        }
        public byte[] EncodeToJPG() { return EncodeToPNG(); }

        /// Reads the dump written by EncodeToPNG; other data is refused.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 8) return false;
            var r = new BinaryReader(new MemoryStream(data));
            int w = r.ReadInt32(), h = r.ReadInt32();
            if (w < 0 || h < 0 || data.Length != 8 + w * h * 4) return false;
            Resize(w, h);
            for (int i = 0; i < _pixels.Length; i++) _pixels[i] = new Color32(r.ReadByte(), r.ReadByte(), r.ReadByte(), r.ReadByte());
            return true;
        }
    }
}
