// Stand-in for UnityEngine.Texture2D (the Unity engine is not available here).
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    // Pixels are kept in Unity's order: rows from the bottom up.
    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipmap flag is ignored and only one level of pixels is kept, unlike Unity, which
        /// builds a mip chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            base.width = width; base.height = height; this.format = format;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new System.ArgumentException("Texture2D.SetPixels: array size does not match the texture");
            colors.CopyTo(pixels, 0);
        }

        /// <summary>
        /// Empty here, since the pixels live only in the array, unlike Unity, which uploads the
        /// changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }

        // Nothing is drawn here, so the screen holds what the main camera clears it to: its
        // background color (black without a main camera).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Camera cam = Camera.main;
            Color c = cam ? cam.backgroundColor : Color.black;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (destX + x < width && destY + y < height && destX + x >= 0 && destY + y >= 0)
                        pixels[(destY + y) * width + destX + x] = c;
        }

        // An 8-bit RGB (RGB24) or RGBA PNG: rows top down, filter 0, zlib-compressed.
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int bpp = alpha ? 4 : 3;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * bpp];
                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Color c = pixels[y * width + x];
                        int i = 1 + x * bpp;
                        row[i] = To8(c.r); row[i + 1] = To8(c.g); row[i + 2] = To8(c.b);
                        if (alpha) row[i + 3] = To8(c.a);
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)width); BigEndian(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2);
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte To8(float v) { return (byte)(Mathf.Clamp01(v) * 255f); }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length], len = new byte[4], crc = new byte[4];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            uint c = 0xFFFFFFFF;
            foreach (byte x in body)
            {
                c ^= x;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            BigEndian(len, 0, (uint)data.Length); BigEndian(crc, 0, ~c);
            s.Write(len, 0, 4); s.Write(body, 0, body.Length); s.Write(crc, 0, 4);
        }
    }
}
