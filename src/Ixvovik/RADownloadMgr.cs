/*
 * Hands each download to ThreadManager as an UPDATE_DOWNLOAD event carrying the url and the joined
 * target path, and keeps the task in a dictionary by id until its result arrives. The event
 * callback drops progress reports and then removes the task. Only a task still in the dictionary
 * reaches onFinish, with NONE when the event name is UPDATE_DOWNLOAD and FAILED for any other
 * name.
 */
using System;
using System.Collections.Generic;
using HotUpdate;

namespace Ixvovik
{
    public enum DownloadError
    {
        NONE,
        FAILED,
    }

    public class DownloadResponse
    {
        public DownloadError errCode;
    }

    public class RADownloadTask
    {
        public int taskID;
        public string url;
        public string savePath;
        public string fileName;
        public object userData;
    }

    // Downloads of remote images (ad pictures, player icons) into savePath + fileName, through ThreadManager's
    // downloader. The finish callback runs on the main thread; a removed task's callback never runs.
    public class RADownloadMgr
    {
        static RADownloadMgr _instance;
        readonly Dictionary<int, RADownloadTask> _tasks = new Dictionary<int, RADownloadTask>();
        /// <summary>
        /// Ids start at 1 and grow by one per task for the manager's lifetime.
        /// </summary>
        int _lastId;

        public static RADownloadMgr Instance()
        {
            if (_instance == null)
            {
                _instance = new RADownloadMgr();
            }
            return _instance;
        }

        public int AddDownloadTask(string url, string savePath, string fileName, object userData, Action<RADownloadTask, DownloadResponse> onFinish)
        {
            RADownloadTask task = new RADownloadTask { taskID = ++_lastId, url = url, savePath = savePath, fileName = fileName, userData = userData };
            _tasks[task.taskID] = task;
            ThreadEvent ev = new ThreadEvent { Key = NotiConst.UPDATE_DOWNLOAD };
            ev.evParams.Add(url);
            // Joined without a separator, so savePath needs its own trailing slash.
            ev.evParams.Add(savePath + fileName);
            ThreadManager.Instance.AddEvent(ev, data =>
            {
                // Remove returns false once the task is gone, so after RemoveDownloadTask or an
                // earlier final event the callback stops here.
                if (data.evName == NotiConst.UPDATE_PROGRESS || !_tasks.Remove(task.taskID))
                {
                    return;
                }
                bool ok = data.evName == NotiConst.UPDATE_DOWNLOAD;
                if (onFinish != null)
                {
                    onFinish(task, new DownloadResponse { errCode = ok ? DownloadError.NONE : DownloadError.FAILED });
                }
            });
            return task.taskID;
        }

        public void RemoveDownloadTask(int taskId)
        {
            _tasks.Remove(taskId);
        }
    }
}
