using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixvovik;
using UnityEngine;

namespace HotUpdate
{
    // Later downloads of a hot-update build: a chapter's section (its list "Section<chapter>.txt" in the server's
    // folder of the current version) and a weapon's bundles (the entries of the files list GameLauncher saved).
    // Lists have the files.txt lines "file|md5|folder|size"; a file comes from RES_URL + folder + "/" + file into
    // Util.DataPath, one at a time through ThreadManager.
    public class DownLoadManager
    {
        static DownLoadManager _instance;

        public static DownLoadManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DownLoadManager();
                }
                return _instance;
            }
        }

        public Dictionary<string, WeaponDownloadObject> weaponDownloadList = new Dictionary<string, WeaponDownloadObject>();
        public bool isDownloadingSection;
        public float SectionTotalCount;
        public float sectionSize;   // MB
        public Action<string> downLoadingProgress;
        public Action<string> downLoadComplete;
        public Action<string> oneFileDownloadComplete;
        public Action allFilesDownloadComplete;

        public void StartDownLoadSection(string chapter, Action<string> onProgress, Action<string> onFileComplete, Action onAllComplete)
        {
            if (isDownloadingSection)
            {
                return;
            }
            isDownloadingSection = true;
            downLoadingProgress = onProgress;
            oneFileDownloadComplete = onFileComplete;
            allFilesDownloadComplete = onAllComplete;
            string listUrl = CommonConstants.RES_URL + PlayerPrefs.GetString("GameVersion") + "/Section" + chapter + ".txt";
            string listFile = Util.DataPath + "Section" + chapter + ".txt";
            DownloadAll(new List<string[]> { new[] { listUrl, listFile } }, p => { }, f => { }, ok =>
            {
                List<string[]> entries = ok ? Entries(File.ReadAllText(listFile)) : new List<string[]>();
                SectionTotalCount = entries.Count;
                sectionSize = entries.Sum(e => long.Parse(e[e.Length - 1])) / 1024f / 1024f;
                DownloadAll(Jobs(entries), p => Call(downLoadingProgress, p), f => Call(oneFileDownloadComplete, Path.GetFileName(f)), done =>
                {
                    isDownloadingSection = false;
                    Action all = allFilesDownloadComplete;
                    downLoadingProgress = oneFileDownloadComplete = null;
                    allFilesDownloadComplete = null;
                    if (done && ok && all != null)
                    {
                        all();
                    }
                });
            });
        }

        static void Call(Action<string> action, string arg)
        {
            if (action != null)
            {
                action(arg);
            }
        }

        // The lines of a files list, each split at '|' (file, md5, folder, ..., size).
        internal static List<string[]> Entries(string text)
        {
            return text.Replace("\r", "").Split('\n').Where(l => l.Trim().Length > 0).Select(l => l.Split('|')).Where(e => e.Length >= 4).ToList();
        }

        // The (url, local file) jobs of files-list entries.
        internal static List<string[]> Jobs(List<string[]> entries)
        {
            return entries.Select(e => new[] { CommonConstants.RES_URL + e[2].Trim() + "/" + e[0].Trim(), Util.DataPath + e[0].Trim() }).ToList();
        }

        // Downloads the (url, file) jobs in turn; progress gets the current file's "NN%", fileDone its file, allDone
        // whether every file arrived (it stops at the first failure). Always finishes on a later frame.
        internal static void DownloadAll(List<string[]> jobs, Action<string> progress, Action<string> fileDone, Action<bool> allDone)
        {
            int i = 0;
            Action next = null;
            next = () =>
            {
                if (i >= jobs.Count)
                {
                    allDone(true);
                    return;
                }
                string[] job = jobs[i++];
                ThreadEvent ev = new ThreadEvent { Key = NotiConst.UPDATE_DOWNLOAD };
                ev.evParams.Add(job[0]);
                ev.evParams.Add(job[1]);
                ThreadManager.Instance.AddEvent(ev, d =>
                {
                    if (d.evName == NotiConst.UPDATE_PROGRESS)
                    {
                        progress((string)d.evParam);
                    }
                    else if (d.evName == NotiConst.UPDATE_DOWNLOAD)
                    {
                        fileDone(job[1]);
                        next();
                    }
                    else
                    {
                        allDone(false);
                    }
                });
            };
            ThreadManager.Instance.Post(next);
        }
    }

    // One weapon's download: its bundles WeaponsUI/<name>.ab, Weapons/<name>.ab, WeaponPart/<id>.ab and
    // WeaponUIPart/<id>.ab, as listed in the saved files list. Listed in DownLoadManager.weaponDownloadList while it
    // runs (a failed one is taken off it, so it can be asked again); OnComplete(id, lower-case name) when all arrived.
    public class WeaponDownloadObject
    {
        public float progress;
        public event Action<string, string> OnComplete;

        public WeaponDownloadObject(string id, string fileName)
        {
            DownLoadManager.Instance.weaponDownloadList[id] = this;
            string name = fileName.ToLower();
            string[] wanted = { "WeaponsUI/" + name + ".ab", "Weapons/" + name + ".ab", "WeaponPart/" + id + ".ab", "WeaponUIPart/" + id + ".ab" };
            string list = Util.DataPath + "files.txt";
            List<string[]> entries = File.Exists(list) ? DownLoadManager.Entries(File.ReadAllText(list)).Where(e => wanted.Contains(e[0].Trim())).ToList() : new List<string[]>();
            int done = 0;
            DownLoadManager.DownloadAll(DownLoadManager.Jobs(entries),
                p => progress = (done + float.Parse(p.TrimEnd('%')) / 100f) / entries.Count,
                f => progress = (float)++done / entries.Count,
                ok =>
                {
                    if (!ok || entries.Count == 0)
                    {
                        DownLoadManager.Instance.weaponDownloadList.Remove(id);
                        Debug.LogWarning("[WeaponDownloadObject] weapon " + id + " (" + name + "): download failed or nothing listed");
                        return;
                    }
                    if (OnComplete != null)
                    {
                        OnComplete(id, name);
                    }
                });
        }
    }
}
