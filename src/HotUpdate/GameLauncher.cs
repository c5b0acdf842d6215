/*
 * Runs the startup sequence. On a first launch it copies every file named in the bundled files.txt
 * manifest into the writable data directory. Otherwise it asks the server for a version and, when
 * that differs from the stored GameVersion preference, downloads the changed files listed in the
 * remote manifest one at a time through ThreadManager events. OnThreadCompleted records finished
 * paths and progress text, which the download loop and Update poll each frame. Every path ends in
 * ResourceInited, which loads resources through ResManager and then the UIScene scene.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.SceneManagement;
using System.Diagnostics;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;
using Ixvovik;
using UnityEngine.Networking;

namespace HotUpdate
{
    /// <summary>
    /// Kept alive across scene loads by DontDestroyOnLoad and reachable through the static
    /// Instance, which Awake sets to the most recent instance.
    /// </summary>
    public class GameLauncher : MonoBehaviour
    {
        /// <summary>
        /// 更新模式-默认热更新流程
        /// </summary>
        public bool isUpdateMode = false;


        public Slider progressBar;
        public Text progressText;
        public Text progressNum;


        /// <summary>
        /// Version written after the bundled resources are extracted, and the starting value of
        /// newVersion and currentServiceVersion until the server reports another.
        /// </summary>
        private string firstVersion = "1";

        #region 是否更新弹窗
        public GameObject selectUpdatePopPage;
        public Button yes, no;
        #endregion

        #region 下载失败提示
        public GameObject popPage;
        public Button retryBtn, quitGame;
        #endregion


        /// <summary>
        /// Latest progress text from the worker, read in Update only up to its first '%', so "45%"
        /// gives 0.45; null until the first UPDATE_PROGRESS notice.
        /// </summary>
        private string progressData = null;
        /// <summary>
        /// Times the current download: started in BeginDownload, reset when a download completes or
        /// on ReStart; Update opens the retry popup once it passes 60000 ms.
        /// </summary>
        private Stopwatch sw = new Stopwatch();
        private static AssetBundleCreateRequest async;
        /// <summary>
        /// Set by IsVersionChange when the server version differs in any way from the stored one,
        /// not only when it is higher.
        /// </summary>
        private bool versionChanged = false;
        /// <summary>
        /// Written to GameVersion only after every download finishes, so an interrupted update
        /// leaves the old version stored and is detected again on the next launch.
        /// </summary>
        private string newVersion;
        /// <summary>
        /// Version segment used to build the remote manifest URL.
        /// </summary>
        private string currentServiceVersion;
        /// <summary>
        /// Local paths the worker has reported as fully downloaded; IsDownOK and the progress math
        /// both read it.
        /// </summary>
        private List<string> downloadFiles = new List<string>();

        public static GameLauncher Instance;

        /// <summary>
        /// Line count of the bundled manifest, used as the denominator of extraction progress.
        /// </summary>
        private int extractResourceTotalCount;
        private int hasExtractResourceCount;
        private bool begainEnterGame;
        /// <summary>
        /// Seconds the placeholder bar takes to go from 0 to 1, at one step of 1/enterGameTime per
        /// second.
        /// </summary>
        private float enterGameTime = 30;
        /// <summary>
        /// True from ResourceInited until StartGame has loaded resources; enables the placeholder
        /// bar in Update.
        /// </summary>
        private bool flag = false;

        private float startEnterGame;
        private float startTime;
        /// <summary>
        /// Download URL mapped to local path; ContainsKey keeps a URL from being queued twice, and
        /// entries persist across ReStart because nothing clears them.
        /// </summary>
        private Dictionary<string, string> downloadList = new Dictionary<string, string>();
        /// <summary>
        /// Sum of the byte lengths taken from the last manifest field of each queued file.
        /// </summary>
        private long downloadTotalSize;
        /// <summary>
        /// Runs before Start, so the buttons are wired and both popups hidden before the launch
        /// flow begins; the no button skips the update and goes straight to loading.
        /// </summary>
        void Awake()
        {
            newVersion = firstVersion;
            currentServiceVersion = firstVersion;
            downloading = Ixvovik.Localization.Instance.GetText("download008");
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            yes.onClick.AddListener(UpdateGameVersion);
            no.onClick.AddListener(ResourceInited);
            quitGame.onClick.AddListener(QuitGame);
            selectUpdatePopPage.SetActive(false);
            popPage.SetActive(false);
            retryBtn.onClick.AddListener(ReStart);
        }

        void QuitGame()
        {
            Application.Quit();
        }

        /// <summary>
        /// Stops every coroutine on this behaviour, including a running download loop or StartGame,
        /// then runs the launch sequence again from the top.
        /// </summary>
        void ReStart()
        {
            popPage.SetActive(false);
            sw.Reset();
            this.StopAllCoroutines();
            StartCoroutine(Start());
        }

        /// <summary>
        /// The presence of the GameVersion preference decides between first install and update
        /// check; with no network the check is skipped and the current local files are loaded.
        /// </summary>
        IEnumerator Start()
        {
            if (IsFirstInstallGame())
            {
                UnityEngine.Debug.Log("首次安装");
                yield return ExtractResource();
                ResourceInited();
            }
            else
            {
                UnityEngine.Debug.Log("已经安装");
                if (isNetworking())
                {
                    // If the request fails, the popup is shown but versionChanged stays false, so
                    // execution continues into ResourceInited below.
                    yield return IsVersionChange();
                    if (versionChanged)
                    {
                        UpdateGameVersion();
                    }
                    else
                    {
                        ResourceInited();
                    }
                }
                else
                {
                    ResourceInited();
                }
            }
        }

        /// <summary>
        /// GameVersion is written only at the end of ExtractResource or OnUpdateResource, so a
        /// launch interrupted during the first extraction is treated as a first install again.
        /// </summary>
        bool IsFirstInstallGame()
        {
            return !PlayerPrefs.HasKey("GameVersion");
        }

        public bool isNetworking()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)

            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Expects a JSON body with a version field; a non-200 response leaves versionChanged
        /// unchanged.
        /// </summary>
        IEnumerator IsVersionChange()
        {
            progressText.text = Localization.Instance.GetText("download001");

            string versionUrl = Ixvovik.CommonConstants.RES_VERSION_URL;
            using (UnityWebRequest wr = UnityWebRequest.Get(versionUrl))
            {
                wr.timeout = 7;
              
                yield return wr.Send();
                if (wr.error != null)
                {
                    UnityEngine.Debug.Log("获取服务器版本失败：" + wr.error);
                    if (popPage != null)
                    {
                        popPage.SetActive(true);
                    }
                }
                else
                {
                    if (wr.responseCode == 200)
                    {
                        UnityEngine.Debug.Log("获取服务器版本成功：" + wr.downloadHandler.text);
                        JsonData jd = JsonMapper.ToObject(wr.downloadHandler.text);
                        string serviceVersion = jd["version"].ToString();
                        string localVersion = PlayerPrefs.GetString("GameVersion");
                        // Plain string comparison, so local "3" against server "2" still counts as
                        // a change.
                        versionChanged = !(localVersion == serviceVersion);
                        if (versionChanged)
                        {
                            newVersion = serviceVersion;
                            currentServiceVersion = serviceVersion;
                        }
                    }

                    yield break;
                }
            }
        }

        /// <summary>
        /// Copies the bundled files.txt into the data directory, then copies every file it lists,
        /// yielding between files so the bar can redraw; GameVersion is set to firstVersion only
        /// after the loop ends.
        /// </summary>
        IEnumerator ExtractResource()
        {
            UnityEngine.Debug.Log("开始解包资源");
            string dataPath = Util.DataPath;
            string resPath = Util.AppContentPath();
            // Deletes the whole data directory first, so extraction always starts from an empty
            // folder.
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
            Directory.CreateDirectory(dataPath);

            string infile = resPath + "files.txt";
            string outfile = dataPath + "files.txt";
            if (File.Exists(outfile)) File.Delete(outfile);

            string message = Ixvovik.Localization.Instance.GetText("download002");

            progressText.text = message;
            UnityEngine.Debug.Log(infile);
            UnityEngine.Debug.Log(outfile);

            // On Android and iOS the bundled files are read through WWW rather than the File APIs;
            // other platforms copy them directly.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                WWW www = new WWW(infile);
                yield return www;
                if (www.error == null)
                {
                    if (www.isDone)
                    {
                        File.WriteAllBytes(outfile, www.bytes);
                    }
                    else
                    {
                        UnityEngine.Debug.Log("WWW ERROR:---------------->>> www is not done!!!");
                    }
                }
                else
                {
                    UnityEngine.Debug.Log("WWW ERROR:---------------->>>" + www.error);
                }

                yield return new WaitForSeconds(2.5f);
            }
            else
            {
                File.Copy(infile, outfile, true);
            }

            yield return new WaitForEndOfFrame();

            //释出所有文件到数据目录
            string[] files = File.ReadAllLines(outfile);
            extractResourceTotalCount = files.Length;
            UnityEngine.Debug.Log("释放所有文件到数据目录: 文件数量：" + files.Length);
            foreach (var file in files)
            {
                // Only the path before the first '|' is used here; the other manifest fields
                // matter only during updates.
                string[] fs = file.Split('|');
                infile = resPath + fs[0];
                outfile = dataPath + fs[0];

                UnityEngine.Debug.Log("正在解包文件:>" + infile);

                string dir = Path.GetDirectoryName(outfile);
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    WWW www = new WWW(infile);
                    while (www.isDone == false)
                    {
                        // Fraction of all files, counting the current one partially: with 3 of 10
                        // done and the current at 0.5, value is (0.5 + 3) / 10 = 0.35. The bar
                        // only moves forward.
                        var value = (www.progress + hasExtractResourceCount) / extractResourceTotalCount;
                        if (progressBar.value < value)
                        {
                            progressBar.value = value;
                        }

                        progressNum.text = (progressBar.value * 100f).ToString("0") + "%";
                        yield return 1;
                    }


                    yield return www;
                    if (www.error == null)
                    {
                        if (www.isDone)
                        {
                            File.WriteAllBytes(outfile, www.bytes);
                            // Counted only after a successful write, so a failed file keeps the
                            // bar from reaching full.
                            hasExtractResourceCount++;
                        }

                        yield return 0;
                    }
                    else
                    {
                        UnityEngine.Debug.Log("www is error --------------->>>>:" + www.error);
                    }
                }
                else //PC平台
                {
                    if (File.Exists(outfile))
                    {
                        File.Delete(outfile);
                    }
                    if (File.Exists(infile))
                    {
                        File.Copy(infile, outfile, true);
                    }
                    else
                    {
                        // Manifest entries missing from the bundled folder are skipped on desktop.
                        continue;
                    }
                }
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(0.1f);
            progressNum.gameObject.SetActive(false);
            message = string.Empty;
            //释放完成，开始启动更新资源
            PlayerPrefs.SetString("GameVersion", firstVersion);
        }

        /// <summary>
        /// Shared exit of every launch path: resets the bar, starts the placeholder animation
        /// timers and launches StartGame by name.
        /// </summary>
        void ResourceInited()
        {
            flag = true;
            progressText.text = Localization.Instance.GetText("download003");
            progressBar.value = 0f;
            startEnterGame = Time.time;
            selectUpdatePopPage.SetActive(false);

            startTime = Time.time;
            progressNum.gameObject.SetActive(true);
            StartCoroutine("StartGame");
        }

        /// <summary>
        /// Loads pages and guns as coroutines, then the weapon parts synchronously, before
        /// switching scene; setting begainEnterGame stops the placeholder bar.
        /// </summary>
        IEnumerator StartGame()
        {
            yield return ResManager.GetInstance().LoadAllPages();
            yield return ResManager.GetInstance().LoadAllGuns();

            ResManager.GetInstance().LoadAllWeaponPart();
            ResManager.GetInstance().LoadAllWeaponUIPart();

            UnityEngine.Debug.Log("Resources Inited!!!");
            begainEnterGame = true;
            flag = false;

            progressNum.gameObject.SetActive(false);
            yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("UIScene");
        }

        /// <summary>
        /// 更新游戏资源
        /// </summary>
        void UpdateGameVersion()
        {
            StartCoroutine(OnUpdateResource());
        }

        bool isInit = false;

        string downloading;
        string downloadingFile;
        IEnumerator OnUpdateResource()
        {
            string dataPath = Util.DataPath;  //数据目录
            string url = CommonConstants.RES_URL;
            string message = string.Empty;
            string random = DateTime.Now.ToString("yyyymmddhhmmss");
            // The manifest URL is RES_URL + version + "/files.txt", so version 5 gives RES_URL +
            // "5/files.txt".
            string listUrl = url + currentServiceVersion + "/files.txt";
            UnityEngine.Debug.LogWarning("LoadUpdate---->>>" + listUrl);

            string tempText = string.Empty;
            using (UnityWebRequest wr = UnityWebRequest.Get(listUrl))
            {
                wr.timeout = 7;
                yield return wr.Send();
                if (wr.error != null)
                {
                    UnityEngine.Debug.Log("网络错误信息--->>>：" + wr.error);
                    // A failed manifest request falls back to loading the current local files.
                    ResourceInited();
                    yield break;
                }
                else
                {
                    if (wr.responseCode == 200)
                    {
                        if (!Directory.Exists(dataPath))
                        {
                            Directory.CreateDirectory(dataPath);
                        }
                      
                        // The remote manifest replaces the local files.txt before any file is
                        // downloaded.
                        File.WriteAllBytes(dataPath + "files.txt", wr.downloadHandler.data);
                        tempText = wr.downloadHandler.text;
                        
                    }
                    else
                    {
                        UnityEngine.Debug.Log("网络错误信息--->>>：" + wr.responseCode);
                        ResourceInited();
                        yield break;
                    }
                }
            }

            string filesText = tempText;
            // Each non-empty line holds path|md5|folder|...|length: index 0 is the relative path,
            // 1 the MD5, 2 the remote folder, and the last field the byte size.
            string[] files = filesText.Split('\n');

            for (int i = 0; i < files.Length; i++)
            {
                if (string.IsNullOrEmpty(files[i])) continue;
                string[] keyValue = files[i].Split('|');
                string f = keyValue[0];
                string folder = keyValue[2].Trim() + "/";
                string localfile = (dataPath + f).Trim();
                // Entries whose resolved path leaves the data directory, such as "../x", are
                // ignored.
                if (!IsInsideFolder(dataPath, localfile))
                {
                    UnityEngine.Debug.LogWarning("忽略数据目录之外的文件--->>>" + f);
                    continue;
                }


                string path = Path.GetDirectoryName(localfile);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // Files are fetched from RES_URL + folder + "/" + path, so each entry can point at
                // a different version folder.
                string fileUrl = url + folder + f;
                // A file is queued when it is missing or when its MD5 differs from the manifest;
                // the stale copy is deleted first.
                bool canUpdate = !File.Exists(localfile);
                if (!canUpdate)
                {
                    string remoteMd5 = keyValue[1].Trim();
                    string localMd5 = Util.md5file(localfile);
                    canUpdate = !remoteMd5.Equals(localMd5);
                    if (canUpdate) File.Delete(localfile);
                }

                if (canUpdate && !downloadList.ContainsKey(fileUrl))
                {
                    string _length = keyValue[keyValue.Length - 1];  //读取长度

                    long length = long.Parse(_length);  //字符串转换成long

                    downloadTotalSize += length;

                    downloadList.Add(fileUrl, localfile);
                }
            }

            progressNum.gameObject.SetActive(true);
            // Downloads run in sequence: each one is queued, and the loop waits frame by frame
            // until the worker reports that local path done before starting the next.
            foreach (string key in downloadList.Keys)
            {
                BeginDownload(key, downloadList[key]);
                while (!(IsDownOK(downloadList[key])))
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            yield return new WaitForEndOfFrame();

            // Stops Update from overwriting the bar with download progress.
            isInit = true;
            progressNum.gameObject.SetActive(false);

            //全部下载完成
            UnityEngine.Debug.Log("更新完成--->>>");
            
            PlayerPrefs.SetString("GameVersion", newVersion);
            ResourceInited();
        }


        /// <summary>
        /// Resolves both paths to absolute form and requires a prefix match on the base plus a
        /// trailing separator, so /data/ does not accept /database/x; any exception during
        /// resolution counts as outside.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string file)
        {
            try
            {
                string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                string full = Path.GetFullPath(file);
                return full.StartsWith(root, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Hands the URL and target path to ThreadManager as an UPDATE_DOWNLOAD event; completion
        /// and progress come back through OnThreadCompleted.
        /// </summary>
        void BeginDownload(string url, string file)
        {
            //开始下载
            downloadingFile = file;
            object[] param = new object[] { url, file }; //线程参数

            ThreadEvent ev = new ThreadEvent();
            ev.Key = NotiConst.UPDATE_DOWNLOAD;
            ev.evParams.AddRange(param);
            ThreadManager.Instance.AddEvent(ev, OnThreadCompleted);    //线程事件

            sw.Start();
        }

        /// <summary>
        /// Matches exact strings, so the path reported by the worker must equal the local path
        /// passed to BeginDownload.
        /// </summary>
        bool IsDownOK(string file)
        {
            return downloadFiles.Contains(file);
        }

        /// <summary>
        /// 线程完成
        /// </summary>
        /// <param name="data"></param>
        void OnThreadCompleted(NotiData data)
        {
            // UPDATE_DOWNLOAD adds the finished path and resets the timeout stopwatch;
            // UPDATE_PROGRESS stores the text for Update; UPDATE_EXTRACT is accepted and ignored.
            switch (data.evName)
            {
                case NotiConst.UPDATE_EXTRACT://解压完成
                    break;
                case NotiConst.UPDATE_DOWNLOAD://下载完成
                    downloadFiles.Add(data.evParam.ToString());
                    sw.Reset();
                    break;
                case NotiConst.UPDATE_PROGRESS://下载中...
                    progressData = data.evParam.ToString();
                    break;
            }
        }

        /// <summary>
        /// 进度更新
        /// </summary>
        void Update()
        {
            #region 伪进度条

            // Adds 1/30 every full second and wraps back to 0 at full, so the bar loops about
            // every 30 seconds until StartGame sets begainEnterGame.
            if (!begainEnterGame && flag)
            {
                if (Time.time - startTime >= 1)
                {
                    startTime = Time.time;
                    progressBar.value += (1 / enterGameTime);
                    if (progressBar.value >= 1)
                    {
                        progressBar.value = 0;
                    }
                    progressNum.text = ((int)(progressBar.value * 100)) + "%";
                }
            }
            #endregion

            #region 进度弹窗
            // The popup opens only once per stall because it checks activeSelf; the stopwatch
            // keeps running until the download completes or ReStart resets it.
            if (sw.ElapsedMilliseconds > 60 * 1000)
            {
                //下载链接超时
                if (!IsDownOK(downloadingFile) && !popPage.activeSelf)
                {
                    UnityEngine.Debug.Log("下载超时：--->>>" + downloadingFile);
                    if (popPage != null)
                    {
                        popPage.SetActive(true);
                    }
                }
            }
            if (progressData != null && !isInit)
            {
                float _progress = float.Parse(progressData.Split('%')[0]) / 100.0f;

                if (_progress <= 1)
                {
                    // Overall percent counts finished files plus the current file's fraction: 2
                    // done of 4 with the current at 0.5 gives (2 + 0.5) / 4 * 100 = 62.5, so the
                    // bar reads 0.625. The value is capped at 100 and never decreased.
                    float p = (downloadFiles.Count + _progress) / downloadList.Count * 100;
                    if (p >= 100) p = 100;
                    if (progressBar.value < p / 100)
                    {
                        progressBar.value = p / 100;
                    }
                    // Total size in megabytes; the first figure scales it by the bar fraction to
                    // estimate how much has been downloaded.
                    float tempValue = (downloadTotalSize / 1024 / 1024);
                    progressText.text = downloading;
                    progressNum.text = (progressBar.value * tempValue).ToString("0.0") + "/ " + tempValue.ToString("0.0") + "M";
                }
            }
            if (GameLauncher.async != null)
            {
                progressText.text = Localization.Instance.GetText("download002") + (GameLauncher.async.progress * 100) + "%";
                progressBar.value = GameLauncher.async.progress;
            }

            #endregion

        }
    }
}
