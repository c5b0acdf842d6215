using System;
using System.Collections.Generic;
using System.Linq;
using HotUpdate;

namespace FrameWork.HotUpdate
{
    // Downloads the update's files (names relative to the version's folder on the asset server) into HUtils.DataPath,
    // one after another, as soon as it is made. OnDownLoading gets the overall "NN%", OnDownloadSuccess each file;
    // isAllDownloadComplete turns true when every file arrived (a failure stops it, logged by ThreadManager).
    public class MultiDownloader
    {
        public event Action<string> OnDownLoading;
        public event Action<string> OnDownloadSuccess;
        public bool isAllDownloadComplete;

        public MultiDownloader(List<string> files, long size)
        {
            string url = string.Format("{0}{1}/{2}/", HConstant.WEB_ASSETS_BUNDLE_URL, HConstant.SERVIER_GAME_VERSION, HUtils.GetPlatform());
            List<string[]> jobs = files.Select(f => new[] { url + f, HUtils.DataPath + f }).ToList();
            int done = 0;
            DownLoadManager.DownloadAll(jobs,
                p => Raise(OnDownLoading, ((done * 100 + int.Parse(p.TrimEnd('%'))) / jobs.Count) + "%"),
                f =>
                {
                    done++;
                    Raise(OnDownloadSuccess, f);
                },
                ok => isAllDownloadComplete = ok);
        }

        static void Raise(Action<string> handler, string arg)
        {
            if (handler != null)
            {
                handler(arg);
            }
        }
    }
}
