// Stand-in for UnityEngine's WWW: fetches file: paths and loopback http: addresses in the background; any other host is unreachable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient msClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        static readonly List<WWW> msPending = new List<WWW>();

        readonly string mUrl;
        readonly Task<Result> mTask;
        Result mResult;

        class Result
        {
            public byte[] Bytes = new byte[0];
            public string Error;
            public Dictionary<string, string> Headers = new Dictionary<string, string>();
        }

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, form != null ? form.headers : null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        /// <summary>Local files and unreachable hosts answer at once; loopback requests run in the background.</summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            mUrl = url ?? "";
            if (IsLocal(mUrl))
            {
                try { mResult = Fetch(mUrl, postData, headers); }
                catch (Exception e) { mResult = new Result { Error = e.Message }; }
                return;
            }
            mTask = Task.Run(() => Fetch(mUrl, postData, headers));
            lock (msPending) msPending.Add(this);
        }

        static bool IsLocal(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return true;
            return uri.IsFile || (uri.Scheme != "http" && uri.Scheme != "https") || !IsLoopback(uri);
        }

        /// <summary>Called by the frame loop: waits (up to timeout) for the background requests started so far.</summary>
        internal static void WaitPending(TimeSpan timeout)
        {
            WWW[] pending;
            lock (msPending)
            {
                pending = msPending.ToArray();
                msPending.Clear();
            }
            DateTime end = DateTime.UtcNow + timeout;
            foreach (WWW w in pending)
            {
                TimeSpan left = end - DateTime.UtcNow;
                if (left > TimeSpan.Zero) ((IAsyncResult)w.mTask).AsyncWaitHandle.WaitOne(left);
            }
        }

        internal static void ClearPending() { lock (msPending) msPending.Clear(); }

        public string url { get { return mUrl; } }

        public bool isDone
        {
            get
            {
                if (mResult != null) return true;
                if (!mTask.IsCompleted) return false;
                mResult = mTask.IsFaulted ? new Result { Error = mTask.Exception.GetBaseException().Message } : mTask.Result;
                return true;
            }
        }

        public override bool keepWaiting { get { return !isDone; } }

        /// <summary>
        /// progress, uploadProgress and bytesDownloaded jump from nothing to complete in this stub,
        /// unlike Unity, where they grow while the transfer runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public int bytesDownloaded { get { return isDone ? mResult.Bytes.Length : 0; } }

        public string error { get { return isDone ? mResult.Error : null; } }
        public byte[] bytes { get { return isDone ? mResult.Bytes : new byte[0]; } }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, start, b.Length - start);
            }
        }

        public Dictionary<string, string> responseHeaders { get { return isDone ? mResult.Headers : new Dictionary<string, string>(); } }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(4, 4);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public Texture2D textureNonReadable { get { return texture; } }

        public void LoadImageIntoTexture(Texture2D tex) { if (tex != null) tex.LoadImage(bytes); }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s ?? ""); }

        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, where it aborts a request still under
        /// way.
        /// </summary>
        public void Dispose() { }

        static Result Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                if (File.Exists(url)) return new Result { Bytes = File.ReadAllBytes(url) };
                return new Result { Error = "Invalid URL: " + url };
            }
            if (uri.IsFile)
            {
                string path = uri.LocalPath;
                if (!File.Exists(path)) return new Result { Error = "Couldn't open file " + path };
                return new Result { Bytes = File.ReadAllBytes(path) };
            }
            if ((uri.Scheme != "http" && uri.Scheme != "https") || !IsLoopback(uri))
                return new Result { Error = "Cannot resolve destination host" };

            using (HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri))
            {
                string contentType = null;
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage response = msClient.SendAsync(request).GetAwaiter().GetResult())
                {
                    Result r = new Result { Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult() };
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) r.Headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) r.Headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    int code = (int)response.StatusCode;
                    r.Headers["STATUS"] = "HTTP/1.1 " + code + " " + response.ReasonPhrase;
                    if (code >= 400) r.Error = code + " " + response.ReasonPhrase;
                    return r;
                }
            }
        }

        static bool IsLoopback(Uri uri)
        {
            if (uri.IsLoopback) return true;
            IPAddress ip;
            return IPAddress.TryParse(uri.Host, out ip) && IPAddress.IsLoopback(ip);
        }
    }
}
