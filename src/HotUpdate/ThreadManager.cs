/*
 * Download jobs run as thread-pool tasks, but every result comes back through one concurrent queue
 * that Update drains, so callers' callbacks run on the main thread in queue order. AddEvent checks
 * the key and starts Download. Download streams the body into a ".part" file beside the target and
 * moves it over the target only after the whole body is written, so a failed transfer never
 * replaces an existing file. Report and Post only enqueue, and one shared HttpClient serves every
 * job.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace HotUpdate
{
    // Runs the hot update's file jobs off the main thread. UPDATE_DOWNLOAD (params: url, local file) fetches the url
    // into the file, reporting UPDATE_PROGRESS ("NN%") while it reads and UPDATE_DOWNLOAD (the file) when done; a
    // failure reports UPDATE_MESSAGE (the error) and leaves no file. Callbacks run on the main thread, in Update.
    public class ThreadManager : MonoBehaviour
    {
        static ThreadManager _instance;
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        readonly ConcurrentQueue<Action> _done = new ConcurrentQueue<Action>();

        public static ThreadManager Instance
        {
            get
            {
                // Created on first use as an object kept across scene loads, so its Update keeps
                // draining the queue after a scene change; because this is Unity API, the first
                // call must come from the main thread.
                if (_instance == null)
                {
                    GameObject go = new GameObject("ThreadManager");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<ThreadManager>();
                }
                return _instance;
            }
        }

        public void AddEvent(ThreadEvent ev, Action<NotiData> func)
        {
            if (ev.Key != NotiConst.UPDATE_DOWNLOAD)
            {
                Debug.LogWarning("[ThreadManager] no job for event " + ev.Key);
                // For any other key, func is never called, so a caller waiting on it gets no
                // answer.
                return;
            }
            string url = (string)ev.evParams[0];
            string file = (string)ev.evParams[1];
            // Download catches its own exceptions, so results reach func only later, through the
            // queue.
            System.Threading.Tasks.Task.Run(() => Download(url, file, func));
        }

        // Runs an action on the main thread at the next Update.
        internal void Post(Action action)
        {
            _done.Enqueue(action);
        }

        async System.Threading.Tasks.Task Download(string url, string file, Action<NotiData> func)
        {
            string temp = file + ".part";
            try
            {
                using (HttpResponseMessage res = await Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                {
                    res.EnsureSuccessStatusCode();
                    // This is -1 when the server sends no length; then no progress is reported,
                    // only the final result.
                    long total = res.Content.Headers.ContentLength ?? -1;
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                    using (Stream input = await res.Content.ReadAsStreamAsync())
                    using (FileStream output = File.Create(temp))
                    {
                        byte[] buffer = new byte[64 * 1024];
                        long read = 0;
                        int n;
                        while ((n = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, n);
                            read += n;
                            if (total > 0)
                            {
                                // Integer percent of the bytes read so far: 32768 of 131072 bytes
                                // gives "25%". There is one report per buffer read, so several can
                                // queue up and run in a single frame.
                                Report(func, NotiConst.UPDATE_PROGRESS, (read * 100 / total) + "%");
                            }
                        }
                    }
                }
                File.Move(temp, file, true);
                Report(func, NotiConst.UPDATE_DOWNLOAD, file);
            }
            catch (Exception e)
            {
                if (File.Exists(temp)) File.Delete(temp);
                // The log also goes through the queue, so the error is printed on the main thread
                // just before the failure callback runs.
                _done.Enqueue(() => Debug.LogError("[ThreadManager] download failed: " + url + ": " + e.Message));
                Report(func, NotiConst.UPDATE_MESSAGE, e.Message);
            }
        }

        void Report(Action<NotiData> func, string name, object param)
        {
            if (func != null)
            {
                NotiData data = new NotiData(name, param);
                _done.Enqueue(() => func(data));
            }
        }

        void Update()
        {
            Action action;
            // Actions that are enqueued while the queue drains, including by these actions, run in
            // this same loop.
            while (_done.TryDequeue(out action))
            {
                action();
            }
        }
    }
}
