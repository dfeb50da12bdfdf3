// Stand-in for UnityEngine.WWW: fetches the URL at once through .NET (HttpClient with the standard proxy setting; file:// reads the file).
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : IEnumerator, IDisposable
    {
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public WWW(string url)
        {
            bytes = new byte[0];
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(url.Substring(7));
                    if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                    else error = "Couldn't open file " + path;
                }
                else
                {
                    using (HttpClient client = new HttpClient())
                    using (HttpResponseMessage r = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                    {
                        using (MemoryStream ms = new MemoryStream()) { r.Content.ReadAsStream().CopyTo(ms); bytes = ms.ToArray(); }
                        if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
            }
            catch (Exception e) { error = e.Message; }
            // Set before the constructor returns, so isDone is already true and MoveNext false the
            // first time the object is yielded; Unity's WWW starts with isDone false and sets it
            // only when the download finishes.
            isDone = true;
        }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // a new texture from the PNG bytes (8-bit RGB or RGBA); anything else gives Unity's 8 x 8 stand-in
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                if (b.Length < 33 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G' || b[24] != 8 || (b[25] != 2 && b[25] != 6)) return new Texture2D(8, 8);
                int w = BE(b, 16), h = BE(b, 20), bpp = b[25] == 6 ? 4 : 3, stride = w * bpp;
                MemoryStream idat = new MemoryStream();
                for (int at = 8; at + 8 <= b.Length; at += 12 + BE(b, at))
                    if (b[at + 4] == 'I' && b[at + 5] == 'D' && b[at + 6] == 'A' && b[at + 7] == 'T') idat.Write(b, at + 8, BE(b, at));
                idat.Position = 0;
                byte[] raw = new byte[(stride + 1) * h], prev = new byte[stride], row = new byte[stride];
                using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress)) z.ReadExactly(raw);
                Color[] px = new Color[w * h];
                for (int y = 0; y < h; y++, (prev, row) = (row, prev))
                {
                    int f = raw[y * (stride + 1)];
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= bpp ? row[i - bpp] : 0, up = prev[i], c = i >= bpp ? prev[i - bpp] : 0, p = a + up - c;
                        int pred = f == 1 ? a : f == 2 ? up : f == 3 ? (a + up) / 2 : f == 4 ? (Math.Abs(p - a) <= Math.Abs(p - up) && Math.Abs(p - a) <= Math.Abs(p - c) ? a : Math.Abs(p - up) <= Math.Abs(p - c) ? up : c) : 0;
                        row[i] = (byte)(raw[y * (stride + 1) + 1 + i] + pred);
                    }
                    for (int x = 0; x < w; x++)
                        px[(h - 1 - y) * w + x] = new Color(row[x * bpp] / 255f, row[x * bpp + 1] / 255f, row[x * bpp + 2] / 255f, bpp == 4 ? row[x * bpp + 3] / 255f : 1f);
                }
                Texture2D t = new Texture2D(w, h);
                t.SetPixels(px);
                return t;
            }
        }

        static int BE(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }

        public object Current { get { return null; } }
        public bool MoveNext() { return !isDone; }
        public void Reset() { }

        // drops the downloaded data, as Unity frees the request's native buffers
        public void Dispose() { bytes = new byte[0]; }
    }
}
