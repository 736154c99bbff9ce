// Stand-in for the Unity engine's WWW, WWWForm and Texture2D: http(s) requests go through
// HttpClient, file:// URLs are read from disk; textures keep their pixels and read and write PNG
// through the BigGustave package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format = TextureFormat.RGBA32;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        /// <summary>
        /// The mipmap argument is ignored in this stub and no mip levels are made, unlike Unity,
        /// which builds a mip chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }

        /// <summary>
        /// An empty body in this stub, unlike Unity, where Apply uploads the pixels to the GPU;
        /// here the pixel array is the only copy.
        /// </summary>
        public void Apply() { }

        /// <summary>Unity's rows go bottom up; a PNG's top down.</summary>
        public byte[] EncodeToPNG()
        {
            PngBuilder png = PngBuilder.Create(width, height, format != TextureFormat.RGB24);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    png.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, height - 1 - y);
                }
            }
            return png.Save();
        }

        /// <summary>
        /// Only PNG is read in this stub, so JPG data gives false, unlike Unity, whose LoadImage
        /// also reads JPG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            Png png;
            try
            {
                png = Png.Open(data);
            }
            catch (Exception)
            {
                return false;
            }
            width = png.Width;
            height = png.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
                }
            }
            return true;
        }
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value) { fields[fieldName] = value; }

        public void AddField(string fieldName, int i) { fields[fieldName] = i.ToString(); }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<byte[]> request;
        byte[] data;
        string failure;

        public string url { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring("file://".Length);
                while (path.StartsWith("//")) path = path.Substring(1);
                try
                {
                    data = File.ReadAllBytes(path);
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                return;
            }
            try
            {
                request = form == null
                    ? client.GetByteArrayAsync(url)
                    : Post(url, form);
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        static async Task<byte[]> Post(string url, WWWForm form)
        {
            HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsByteArrayAsync();
        }

        public bool isDone
        {
            get
            {
                if (request == null || data != null || failure != null) return true;
                if (!request.IsCompleted) return false;
                if (request.IsFaulted || request.IsCanceled) failure = request.Exception == null ? "canceled" : request.Exception.GetBaseException().Message;
                else data = request.Result;
                return true;
            }
        }

        public override bool keepWaiting { get { return !isDone; } }

        public string error { get { return isDone ? failure : null; } }

        public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        /// <summary>The downloaded image; a blank 8x8 texture when it is not one.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }

        /// <summary>
        /// An empty body in this stub, unlike Unity, whose Dispose aborts a running download; here
        /// the request keeps going.
        /// </summary>
        public void Dispose() { }
    }
}
