// Stand-in for Unity's WWW: a real HTTP GET (HttpClient) or file:// read, done in the background; a coroutine yielding it waits till done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<(byte[] bytes, string error)> task;

        public WWW(string url)
        {
            task = Fetch(url);
        }

        static async Task<(byte[], string)> Fetch(string url)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = new Uri(url).LocalPath;
                    return File.Exists(path) ? (await File.ReadAllBytesAsync(path), null) : (new byte[0], "Couldn't open file " + path);
                }
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e) { return (new byte[0], e.Message); }
        }

        public bool isDone { get { return task.IsCompleted; } }

        public float progress { get { return isDone ? 1f : 0f; } }

        public string error { get { return isDone ? task.Result.error : null; } }

        public byte[] bytes { get { return isDone ? task.Result.bytes : new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // Nothing is drawn, so the texture is blank, 1 by 1 like the placeholder sprites.
        public Texture2D texture { get { return new Texture2D(1, 1); } }

        public void Dispose() { }
    }
}
