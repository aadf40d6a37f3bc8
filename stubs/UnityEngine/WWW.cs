// Stand-in for the Unity engine's WWW download: file:// URLs are read from disk, http:// URLs
// through HttpClient. The download is done when the object is made.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : YieldInstruction
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly string url;
        private readonly byte[] bytes = new byte[0];

        /// <summary>
        /// Null when the download worked.
        /// </summary>
        public string error { get; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get { return Texture2D.FromPng(Path.GetFileName(new Uri(url).AbsolutePath), bytes); }
        }

        public WWW(string url)
        {
            this.url = url;
            try
            {
                var uri = new Uri(url);
                bytes = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : client.GetByteArrayAsync(uri).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        internal override bool keepWaiting
        {
            get { return false; }
        }
    }
}
