// Stand-in for UnityEngine.WWW and UnityEngine.Networking.UnityWebRequest (Unity engine, not available here): real file reads and HTTP through HttpClient.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    // One fetch: local paths (file://, jar:file://...!/assets/ mapped to streamingAssetsPath, plain paths) at once; http(s) on a background task.
    internal sealed class Fetch
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        internal volatile bool done;
        internal byte[] data;
        internal string error;
        internal long code;

        internal Fetch(string url, int timeoutSeconds)
        {
            if (url == null) { Finish(null, 0, "URL is null"); return; }
            url = Redirect(url);
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Task.Run(() => Http(url, timeoutSeconds));
                return;
            }
            string path = url;
            int assets = path.IndexOf("!/assets/", StringComparison.Ordinal);
            if (path.StartsWith("jar:") && assets >= 0) path = Path.Combine(Application.streamingAssetsPath, path.Substring(assets + 9));
            else if (path.StartsWith("file://")) path = path.Substring(7);
            try { Finish(File.ReadAllBytes(path), 200, null); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                Finish(null, 0, "Couldn't open file " + path);
            }
        }

        // The setting UNITY_REDIRECT ("FROM=TO", several separated by spaces) sends an address that starts with FROM to TO
        // and the rest, e.g. an outside page to the server stand-in on this machine.
        static string Redirect(string url)
        {
            foreach (string pair in (Environment.GetEnvironmentVariable("UNITY_REDIRECT") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && url.StartsWith(pair.Substring(0, eq), StringComparison.OrdinalIgnoreCase)) return pair.Substring(eq + 1) + url.Substring(eq);
            }
            return url;
        }

        async Task Http(string url, int timeoutSeconds)
        {
            using (var cts = new CancellationTokenSource())
            {
                if (timeoutSeconds > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
                try
                {
                    // This machine reaches only itself: other hosts fail as on a device without network, unasked.
                    if (!new Uri(url).IsLoopback) { Finish(null, 0, "Cannot resolve destination host"); return; }
                    using (var resp = await client.GetAsync(url, cts.Token))
                    {
                        var bytes = await resp.Content.ReadAsByteArrayAsync(cts.Token);
                        Finish(bytes, (long)resp.StatusCode, null);
                    }
                }
                catch (OperationCanceledException) { Finish(null, 0, "Request timeout"); }
                catch (Exception e) { Finish(null, 0, e.InnerException != null ? e.InnerException.Message : e.Message); }
            }
        }

        void Finish(byte[] bytes, long status, string err) { data = bytes ?? new byte[0]; code = status; error = err; done = true; }
        internal string Text { get { return done ? System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : null; } }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Fetch fetch;
        public WWW(string url) { this.url = url; fetch = new Fetch(url, 0); }
        /// <summary>
        /// The version argument is ignored and nothing is cached: every call fetches afresh, unlike
        /// Unity, which keeps downloaded bundles in a cache keyed by version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public string url { get; private set; }
        public bool isDone { get { return fetch.done; } }
        /// <summary>
        /// Progress jumps from 0 straight to 1 when the fetch finishes, unlike Unity, which reports
        /// partial download progress in between.
        /// </summary>
        public float progress { get { return fetch.done ? 1f : 0f; } }
        public string error { get { return !fetch.done ? null : fetch.error ?? (fetch.code >= 400 ? fetch.code + " " + (System.Net.HttpStatusCode)fetch.code : null); } }
        public byte[] bytes { get { return fetch.done ? fetch.data : new byte[0]; } }
        public string text { get { return fetch.Text ?? ""; } }
        public AssetBundle assetBundle { get { return fetch.done && fetch.error == null && fetch.data.Length > 0 ? AssetBundle.From(url) : null; } }
        public override bool keepWaiting { get { return !fetch.done; } }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal Fetch fetch;
        public byte[] data { get { return fetch != null && fetch.done ? fetch.data : null; } }
        public string text { get { return fetch?.Text; } }
        public void Dispose() { }
    }
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        Fetch fetch;
        /// <summary>
        /// The method argument is ignored, so Send always does a GET or a file read, unlike Unity,
        /// which sends the given HTTP verb.
        /// </summary>
        public UnityWebRequest(string url, string method) { this.url = url; downloadHandler = new DownloadHandler(); }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }
        public string url { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get { return fetch != null && fetch.done; } }
        public string error { get { return isDone ? fetch.error : null; } }
        public bool isError { get { return error != null; } }
        public long responseCode { get { return isDone ? fetch.code : 0; } }

        public AsyncOperation Send()
        {
            fetch = new Fetch(url, timeout);
            if (downloadHandler != null) downloadHandler.fetch = fetch;
            return new UnityWebRequestAsyncOperation { fetch = fetch, webRequest = this };
        }
        public void Dispose() { }
    }
}
