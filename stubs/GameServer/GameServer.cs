// Stand-in for the game's server (not available here): answers /ServerTime from its own clock and serves files from a folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServerStandIn
{
    // An HTTP server on 127.0.0.1, on the port of the setting GAME_SERVER_URL (default http://127.0.0.1:8099/), which
    // the game's addresses follow. GET /ServerTime answers {"ec":0,"data":{"currentTime":"yyyy-MM-dd HH:mm:ss"}} (UTC
    // plus ClockOffset); any other GET path is a file under the folder given to Start (the version file version/main,
    // the hot-update lists and bundles under hotdata/, CDN pictures, the store page store/apps/details...); anything
    // else is 404.
    public static class GameServer
    {
        static HttpListener _listener;
        static string _folder;

        public static TimeSpan ClockOffset { get; set; }
        public static DateTime Now { get { return DateTime.UtcNow + ClockOffset; } }
        public static readonly List<string> Requests = new List<string>();   // "GET /path", in order

        public static string BaseUrl
        {
            get { return "http://127.0.0.1:" + new Uri(Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8099").Port + "/"; }
        }

        // Starts listening, or, when running, only takes the new folder.
        public static void Start(string filesFolder = null)
        {
            _folder = filesFolder == null ? null : Path.GetFullPath(filesFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (_listener != null)
            {
                return;
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            _listener = listener;
            Task.Run(() => Serve(listener));
        }

        public static void Stop()
        {
            HttpListener listener = _listener;
            _listener = null;
            if (listener != null)
            {
                listener.Close();
            }
        }

        static async Task Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;   // stopped
                }
                _ = Task.Run(() => Answer(ctx));
            }
        }

        static void Answer(HttpListenerContext ctx)
        {
            string method = ctx.Request.HttpMethod;
            string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
            lock (Requests)
            {
                Requests.Add(method + " " + path);
            }
            byte[] body = null;
            string type = "application/octet-stream";
            if (path == "/ServerTime")
            {
                body = Encoding.UTF8.GetBytes("{\"ec\":0,\"data\":{\"currentTime\":\"" + Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\"}}");
                type = "application/json";
            }
            else if (method == "GET" && _folder != null)
            {
                string file = Path.GetFullPath(Path.Combine(_folder, path.TrimStart('/')));
                if (file.StartsWith(_folder, StringComparison.Ordinal) && File.Exists(file))
                {
                    body = File.ReadAllBytes(file);
                }
            }
            try
            {
                ctx.Response.StatusCode = body != null ? 200 : 404;
                ctx.Response.ContentType = type;
                body = body ?? new byte[0];
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception)
            {
                // the client went away
            }
        }
    }
}
