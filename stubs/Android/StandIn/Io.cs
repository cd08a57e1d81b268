// Stand-in for the phone's own network and image work that the Android host does for the app
// (WebView page loads, UrlImageViewHelper downloads) and for the image codec: fetches over HTTP
// with HttpClient (so the proxy setting reaches the server stand-in), reads image sizes from PNG,
// JPEG and GIF headers, and writes the camera's blank PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace StandIn
{
    internal static class Io
    {
        static int pending;
        internal static int Pending => Volatile.Read(ref pending);

        /// <summary>GETs url in the background, then calls done(body, error) on the UI thread.</summary>
        internal static void Fetch(string url, Action<byte[], string> done)
        {
            Interlocked.Increment(ref pending);
            int gen = Am.Generation;
            Task.Run(async () =>
            {
                byte[] body = null;
                string error = null;
                try
                {
                    if (!Phone.NetworkOn) throw new HttpRequestException("net::ERR_INTERNET_DISCONNECTED");
                    using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
                    using var r = await http.GetAsync(url);
                    body = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) error = "HTTP " + (int)r.StatusCode;
                }
                catch (Exception e) { error = e.Message; }
                UiLoop.Post(() => done(body, error), 0, null, gen);
                Interlocked.Decrement(ref pending);
            });
        }
    }

    internal static class Images
    {
        /// <summary>Width and height from a PNG, JPEG or GIF header, or null for anything else.</summary>
        internal static (int w, int h)? Size(byte[] b, int off, int len)
        {
            if (b == null || len < 10) return null;
            int At(int i) => off + i < off + len ? b[off + i] : 0;
            if (At(0) == 0x89 && At(1) == 'P' && At(2) == 'N' && At(3) == 'G' && len >= 24)
                return (At(16) << 24 | At(17) << 16 | At(18) << 8 | At(19), At(20) << 24 | At(21) << 16 | At(22) << 8 | At(23));
            if (At(0) == 'G' && At(1) == 'I' && At(2) == 'F')
                return (At(6) | At(7) << 8, At(8) | At(9) << 8);
            if (At(0) == 0xFF && At(1) == 0xD8)
                for (int i = 2; i + 9 < len;)
                {
                    if (At(i) != 0xFF) { i++; continue; }
                    int m = At(i + 1);
                    if (m >= 0xC0 && m <= 0xC3) return (At(i + 7) << 8 | At(i + 8), At(i + 5) << 8 | At(i + 6));
                    i += 2 + (At(i + 2) << 8 | At(i + 3));
                }
            return null;
        }

        /// <summary>The camera's picture: a blank 1600x1200 grey PNG.</summary>
        internal static void WriteBlank(string path)
        {
            const int w = 1600, h = 1200;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[w + 1];
                for (int i = 1; i <= w; i++) row[i] = 0xC0;
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            Chunk(png, "IHDR", new byte[] { 0, 0, w >> 8, w & 255, 0, 0, h >> 8, h & 255, 8, 0, 0, 0, 0 });
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, png.ToArray());
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[data.Length + 4];
            for (int i = 0; i < 4; i++) buf[i] = (byte)type[i];
            data.CopyTo(buf, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in buf)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            crc = ~crc;
            s.Write(new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
            s.Write(buf);
            s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
        }
    }
}
