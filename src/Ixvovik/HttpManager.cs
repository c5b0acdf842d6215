/*
 * Sends HTTP requests from a MonoBehaviour and hands the replies back through Unity's update loop.
 * Request gives each call a rising integer id and a cancellation source, starts Fetch as a task,
 * and runs the Finish coroutine, which polls every frame until the task ends. Finish goes on only
 * if it can remove the id from _pending, so AbortRequests silences a request by removing it first.
 * All requests share one static HttpClient and one cookie string, which each response's Set-Cookie
 * headers overwrite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;

namespace Ixvovik
{
    // Requests to the game's server over HTTP, at CommonConstants.GameServerUrl (the CDN is that server too). A reply is JSON {"ec", "data", "sync"...}
    // and goes through DataManager.handleData like the local services' replies (a reply without "ec" is the data
    // itself); an unreachable server or an HTTP error calls sysFail with the status (-1 without one).
    public class HttpManager : MonoBehaviour
    {
        public static HttpManager Instance
        {
            // Resolved through GameRoot on each access, so it is null before GameRoot exists.
            get { return GameRoot.Instance != null ? GameRoot.Instance.httpManager : null; }
        }

        /// <summary>
        /// Shared by all requests; a request taking over 15 seconds ends as a cancelled task and
        /// reaches sysFail with -1.
        /// </summary>
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        /// <summary>
        /// Maps a request id to its cancellation source; an entry lives from Request until Finish
        /// or AbortRequests removes it.
        /// </summary>
        readonly Dictionary<int, CancellationTokenSource> _pending = new Dictionary<int, CancellationTokenSource>();
        int _lastId;
        /// <summary>
        /// The name=value pairs from the last Set-Cookie, sent back as the Cookie header on later
        /// requests.
        /// </summary>
        string _cookie;

        public string ServerBase { get; private set; }
        public string CdnBase { get { return ServerBase; } }

        public void Init()
        {
            ServerBase = CommonConstants.GameServerUrl.TrimEnd('/');
        }

        public int Send(string url, string method, Dictionary<string, string> param, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
        {
            return Request(url, method, param, succ, fail, sysFail, false, false);
        }

        // As Send, and a failure shows its message (an error code's text, or the no-network text warn037).
        public int SendPopError(string url, string method, Dictionary<string, string> param, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
        {
            return Request(url, method, param, succ, fail, sysFail, true, false);
        }

        public int SendInBackground(string url, string method, Dictionary<string, string> param, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
        {
            return Request(url, method, param, succ, fail, sysFail, false, true);
        }

        // The requests are dropped: their callbacks never run.
        public void AbortRequests(List<int> ids)
        {
            foreach (int id in ids)
            {
                CancellationTokenSource cts;
                if (_pending.TryGetValue(id, out cts))
                {
                    cts.Cancel();
                    _pending.Remove(id);
                }
            }
        }

        public void ClearCookie()
        {
            _cookie = null;
        }

        int Request(string url, string method, Dictionary<string, string> param, Action<JsonData> succ, Action<int> fail, Action<int> sysFail, bool popError, bool background)
        {
            // Sets up the base on demand, so a Send before Init still works.
            if (ServerBase == null)
            {
                Init();
            }
            // Ids start at 1 and only rise, so 0 never names a request.
            int id = ++_lastId;
            CancellationTokenSource cts = new CancellationTokenSource();
            _pending[id] = cts;
            Task<KeyValuePair<int, string>> task = Fetch(url, method, param, cts.Token);
            // The task's outcome is read inside a coroutine, so the callbacks run from Unity's
            // update loop.
            StartCoroutine(Finish(id, task, succ, fail, sysFail, popError, background));
            return id;
        }

        async Task<KeyValuePair<int, string>> Fetch(string url, string method, Dictionary<string, string> param, CancellationToken token)
        {
            // Relative paths are appended to ServerBase and anything starting with "http" is used
            // as given; "/user/login" becomes ServerBase + "/user/login".
            string address = url.StartsWith("http") ? url : ServerBase + url;
            bool post = string.Equals(method, "post", StringComparison.OrdinalIgnoreCase);
            if (!post && param != null && param.Count > 0)
            {
                // For GET, the parameters are percent-encoded into the query and joined with & to
                // any query already present; {a:"x y"} gives ?a=x%20y.
                address += (address.Contains("?") ? "&" : "?") + string.Join("&", param.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value ?? "")));
            }
            HttpRequestMessage req = new HttpRequestMessage(post ? HttpMethod.Post : HttpMethod.Get, address);
            if (post)
            {
                // For POST, the parameters go in a form-urlencoded body, which is empty when none
                // are given.
                req.Content = new FormUrlEncodedContent(param ?? new Dictionary<string, string>());
            }
            if (_cookie != null)
            {
                req.Headers.Add("Cookie", _cookie);
            }
            using (HttpResponseMessage res = await Client.SendAsync(req, token))
            {
                IEnumerable<string> cookies;
                if (res.Headers.TryGetValues("Set-Cookie", out cookies))
                {
                    // Keeps only each cookie's name=value before its first ';' and replaces the
                    // earlier cookie string entirely; "sid=abc; Path=/" gives "sid=abc".
                    _cookie = string.Join("; ", cookies.Select(c => c.Split(';')[0]));
                }
                // Non-success statuses are returned as well; Finish decides what counts as
                // failure.
                return new KeyValuePair<int, string>((int)res.StatusCode, await res.Content.ReadAsStringAsync(token));
            }
        }

        IEnumerator Finish(int id, Task<KeyValuePair<int, string>> task, Action<JsonData> succ, Action<int> fail, Action<int> sysFail, bool popError, bool background)
        {
            // Polls once per frame; if the component is destroyed, the coroutine stops and no
            // callback runs.
            while (!task.IsCompleted)
            {
                yield return null;
            }
            // The removal both checks and claims the id, so an aborted request's callbacks never
            // run even if its task has finished.
            if (!_pending.Remove(id))
            {
                yield break;   // aborted
            }
            // A faulted or cancelled task, a timeout included, reports status -1.
            int status = task.Status == TaskStatus.RanToCompletion ? task.Result.Key : -1;
            JsonData reply = null;
            // Only a 2xx body is parsed; any other status leaves reply null and takes the failure
            // path with that status.
            if (status >= 200 && status < 300)
            {
                try
                {
                    reply = JsonMapper.ToObject(task.Result.Value);
                }
                catch (Exception e)
                {
                    Debug.LogError("[HttpManager] bad reply: " + e.Message);
                }
            }
            // A body that parses to a JSON array or a scalar also counts as failure.
            if (reply == null || !reply.IsObject)
            {
                Debug.LogWarning(string.Format("[HttpManager] request {0} failed: {1}", id, task.Exception != null ? task.Exception.GetBaseException().Message : "status " + status));
                if (popError && HudManager.Instance != null)
                {
                    HudManager.Instance.PopSimpleAlertView(Localization.Instance.GetText("warn037"));
                }
                if (sysFail != null)
                {
                    sysFail(status);
                }
                yield break;
            }
            if (!reply.ContainsKey("ec"))
            {
                // A body {"x":1} becomes {"ec":0,"data":{"x":1}}.
                JsonData wrapped = new JsonData();
                wrapped["ec"] = 0;
                wrapped["data"] = reply;
                reply = wrapped;
            }
            DataManager.Instance.handleData(reply, popError, background, succ, fail);
        }
    }
}
