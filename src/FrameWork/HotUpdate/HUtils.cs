/*
 * Static helpers for the update flow: where files live on each platform, how versions are read,
 * stored and compared, MD5 checks, network state, and a sweep that removes stale downloaded files.
 * Two version records exist: version.txt in DataPath, copied there during extraction, and a
 * PlayerPrefs entry under HConstant.Game_Version, written after a finished update. Download state
 * for chapters and weapons is kept as PlayerPrefs flags, which IsDownloaded reads and CheckFiles
 * clears when a local file no longer matches the packaged list.
 */
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using LitJson;
using SDK;
using UnityEngine;
using UnityEngine.Networking;
using FrameWork.HotUpdate;

namespace FrameWork.HotUpdate
{
    public static class HUtils
    {
        [DllImport("__Internal")]
        static extern string IOS_GetFreeDiskSpace();

        public static bool IsAndroidPlatform()
        {
            return Application.platform == RuntimePlatform.Android;
        }

        /// <summary>
        /// Fixed folder name used in the Resources paths built by CheckFiles.
        /// </summary>
        public static string GetGameVersionName()
        {

            return "GP";

        }

        /// <summary>
        /// Returns "android" on every platform, so every data path and download URL uses that
        /// folder.
        /// </summary>
        public static string GetPlatform()
        {
            
            return "android";
            

        }

        public static string DataPath
        {
            get
            {
                //文件存取路径
                //IOS持久化目录：Application.persistentDataPath
                //Android持久化目录：Application.persistentDataPath
                //PC持久化目录：Application.dataPath + "/"
                //IOS缓存目录：Application.temporaryCachePath
                //Android缓存目录：Application.temporaryCachePath
                //PC缓存目录： Application.dataPath + "/"
                string gameName = HConstant.GAME_NAME;
                // On phones this gives persistentDataPath + "/Sniper/android/".
                if (Application.isMobilePlatform)
                {
                    return Application.persistentDataPath + "/" + gameName + "/" + GetPlatform() + "/";
                }
                
                // In the macOS editor dataPath ends in /Assets, so cutting at its last slash gives
                // the project folder: /Users/a/Game/Assets becomes /Users/a/Game/Sniper/android/.
                if (Application.platform == RuntimePlatform.OSXEditor)
                {
                    int index = Application.dataPath.LastIndexOf('/');
                    return Application.dataPath.Substring(0, index + 1) + gameName + "/" + GetPlatform() + "/";
                }

                // Every other platform, the Windows editor included, uses a fixed folder on drive
                // C.
                return "c:/" + gameName + "/" + GetPlatform()+"/";
            }
        }

        public static string AppContentPath
        {
            get
            {
                string path = string.Empty;
                switch (Application.platform)
                {
                    // Android content sits inside the APK, so a jar:file URL is built and must be
                    // read with WWW, as OnExtractResource does; the listing below only logs, and
                    // its failure is caught and logged.
                    case RuntimePlatform.Android:
                        path = "jar:file://" + Application.streamingAssetsPath + "!/assets/";
                        try
                        {
                            var arr = Directory.GetFiles(path, ".*", SearchOption.AllDirectories);
                            for (var i = 0; i < arr.Length; i++)
                            {
                                Debug.Log("----------"+arr[i]);
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.Log(e.Message);
                        }
                        break;
                    case RuntimePlatform.IPhonePlayer:
                        path = Application.dataPath + "/Raw/";
                        break;
                    default:
                        path = Application.dataPath + "/StreamingAssets/";
                        break;
                }

                // Each path ends in a slash so callers can append relative names directly.
                return path;
            }
        }

        /// <summary>
        /// Hashes the whole file and returns 32 lowercase hex digits; any failure, such as a
        /// missing file, is rethrown as a plain Exception carrying the original message.
        /// </summary>
        public static string md5file(string file)
        {
            try
            {
                FileStream fs = new FileStream(file, FileMode.Open);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] hsah = md5.ComputeHash(fs);
                fs.Close();
                StringBuilder result = new StringBuilder();
                for (int i = 0; i < hsah.Length; i++)
                {
                    result.Append(hsah[i].ToString("x2"));
                }

                return result.ToString();
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("md5file() fail, error:" + ex.Message);
            }
        }
        /// <summary>
        /// 检查文件是否安全
        /// </summary>
        /// <param name="localFile">本地文件路径</param>
        /// <param name="serverFile">服务器文件路径</param>
        /// <returns></returns>
        public static bool IsSafe(string localFile, string serverFile)
        {
            // Both arguments are local paths; the result is true when the MD5 hashes match, and
            // md5file throws if either file cannot be read.
            return md5file(localFile).Equals(md5file(serverFile));
        }
        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool IsExit(string file)
        {
            return File.Exists(file);
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public static void CreateDirectory(string filePath)
        {
            // Takes a file path, not a folder, and creates its parent folder; null or empty input
            // does nothing.
            if (!string.IsNullOrEmpty(filePath))
            {
                string dir = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
        }

        /// <summary>
        /// 如果不存在则创建文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="bytes">数据</param>
        public static void CreatFile(string filePath, byte[] bytes)
        {
            // FileInfo.Create truncates an existing file, so the bytes replace any old content.
            FileInfo file = new FileInfo(filePath);
            Stream stream = file.Create();
            stream.Write(bytes, 0, bytes.Length);
            stream.Close();
            stream.Dispose();
        }

        /// <summary>
        /// 是否第一次启动
        /// </summary>
        /// <returns></returns>
        public static bool IsFirstRunGame()
        {
            // Keys off the PlayerPrefs version entry, which SetLocalGameVersion writes after an
            // update, not off version.txt.
            return !PlayerPrefs.HasKey(HConstant.Game_Version);
        }
        /// <summary>
        ///  是否连接网络
        /// </summary>
        public static bool isNetworking
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// 是否无线上网
        /// </summary>
        /// <returns></returns>
        public static bool IsWifi()
        {
            return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>
        /// 是否数据流量上网
        /// </summary>
        /// <returns></returns>
        public static bool IsMobileData()
        {
            return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
        }

        /// <summary>
        /// 获取本地游戏版本
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentGameVersion()
        {
            // Reads the version.txt copied by extraction; when it is absent the null result
            // differs from any server string in isVersionChanged.
            string versionfile = DataPath+"version.txt";
            if (File.Exists(versionfile))
            {
                return File.ReadAllText(versionfile);
            }

            return null;
        }

        /// <summary>
        /// 获取服务器版本
        /// </summary>
        public static IEnumerator GetServiceGameVersion()
        {
            Debug.Log("开始获取游戏服务器最新版本...");
            // An empty value means not yet fetched; once set, later calls return without a
            // request.
            if(HConstant.SERVIER_GAME_VERSION != string.Empty)
                yield break;
            
            // Yielding the returned AsyncLoadProcess holds this coroutine until the download
            // completes it; the version arrives through HConstant.SERVIER_GAME_VERSION, not as a
            // result.
            yield return Singleton<MyWWWDownloader>.Instance.StartDownLoad(HConstant.SERVICE_GAME_VERSION_URL);
        }
        /// <summary>
        /// 游戏版本是否有更新
        /// </summary>
        /// <returns></returns>
        public static bool isVersionChanged()
        {
            // A plain string comparison, so the file text must match the server text exactly,
            // including any trailing whitespace or newline.
            return GetCurrentGameVersion() != HConstant.SERVIER_GAME_VERSION;
        }

        /// <summary>
        /// 更新本地数据库游戏版本号
        /// </summary>
        /// <param name="version"></param>
        public static void SetLocalGameVersion(string version)
        {
            PlayerPrefs.SetString(HConstant.Game_Version, version);
        }

        public static string GetLocalGameVersion()
        {
            return PlayerPrefs.GetString(HConstant.Game_Version);
        }

        ///xx.xx.xx.xx.xx 版本 
        public static bool IsVersionChangeBig(string serviceVersion,string localVersion)
        {
            // Only the first two dot-separated parts are compared, as strings, so both versions
            // need at least two parts. "1.2.5" against "1.3.0" is a big change, "1.2.5" against
            // "1.2.9" is not, and "1.02" against "1.2" counts as different.
            string[] versionService = serviceVersion.Split('.');
            string[] versionLocal = localVersion.Split('.');
            if (versionService[0] != versionLocal[0]||versionService[1]!=versionLocal[1])
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool HasFile(string path)
        {
            Debug.Log("路径 文件是否存在："+path);
            return File.Exists(path);
        }

        /// <summary>
        /// 检查资源是否已经下载
        /// </summary>
        /// <param name="assetName"></param>
        /// <returns></returns>
        public static bool IsDownloaded(string assetName)
        {
            // A missing key and any value other than 1 both count as not downloaded.
            return PlayerPrefs.HasKey(assetName) && PlayerPrefs.GetInt(assetName) == 1;
        }

        public static long GetFreeDiskSpace()
        {
            try
            {
                // Calls the static Java method GetFreeDiskSpace on the current activity's class
                // through JNI; outside Android or on any failure, the exception is logged and 1024
                // is returned.
                using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject obj = up.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        return obj.CallStatic<long>("GetFreeDiskSpace");
                    }

                }
            }
            catch (System.Exception e)
            {
                Debug.Log("获取剩余空间异常：" + e.Message);
            }

            return 1024;
        }


        public static bool GetIsNewAppVersion()
        {
            // IsNewAppVersion is read only after InitIsNewVersion has run.
            SniperSDKMgr.GetInstance().InitIsNewVersion();
            return SniperSDKMgr.GetInstance().IsNewAppVersion;
        }


        public static void CheckFiles()
        {
            // Loads the packaged hotFiles list from Resources as DownloadList/android/GP/hotFiles;
            // Resources paths carry no extension, hence the removed .txt.
            string str = Resources.Load<TextAsset>("DownloadList/" + GetPlatform() + "/" + GetGameVersionName() + "/" +
                                                   HConstant.UPDATE_RESOURCE_FILE_LIST.Replace(".txt", string.Empty)).text;

            Dictionary<string, string> weaponMapDic = null;
            string[] strArray = GetStrsBySplit(str);
            if (strArray != null)
            {
                // Lines before index 2 are skipped, as are empty lines, the weaponMap.json entry
                // and manifest entries. Each remaining line's first field names another list, so
                // "chapter1.txt" becomes the Resources path DownloadList/android/GP/chapter1.
                for (int i = 2; i < strArray.Length; i++)
                {
                    if (strArray[i] == string.Empty ||strArray[i].StartsWith("weaponMap.json")||strArray[i].Contains("manifest"))
                        continue;
            
                    string[] self = strArray[i].Split('|');
                    string path = self[0].Replace(".txt", string.Empty);//单个章节的文件列表名

                    string filePath = "DownloadList/" + GetPlatform() + "/" + GetGameVersionName() + "/" + path;
                    
                    
                    Debug.Log("pa:"+filePath);
                    TextAsset setValue = Resources.Load<TextAsset>(filePath);

                    if (setValue != null)
                    {
                        Debug.Log("000000");
                        //需要检查的文件列表
                        string str2 = setValue.text;
                        string[] strArray2 = GetStrsBySplit(str2);
                        
                        if (strArray2 != null)
                        {
                            Debug.Log("111111");
                            for (int j = 0; j < strArray2.Length; j++)
                            {
                                if (strArray2[j] == string.Empty)
                                {
                                    continue;
                                }

                                // Each inner line reads "bundle|md5"; only bundles already on disk
                                // are checked, and a hash mismatch deletes the local file.
                                string[] fileInfo = strArray2[j].Split('|');
                                string abName = fileInfo[0];
                                string abMd5 = fileInfo[1];
                                string abFilePath = DataPath + abName;
                                if (File.Exists(abFilePath))
                                {
                                    Debug.Log("222222");
                                    string myMd5 = HUtils.md5file(abFilePath);
                                    if (abMd5 != myMd5)
                                    {
                                        Debug.Log("新包的md5和本地文件md5不一致  删除本地文件："+abFilePath);
                                        File.Delete(abFilePath);
                                        // The download flag is cleared so IsDownloaded reports
                                        // false; for chapter lists the PlayerPrefs key is the list
                                        // name itself.
                                        if (path.Contains("chapter"))
                                        {
                                            Debug.Log("333333");
                                            if (PlayerPrefs.HasKey(path))
                                            {
                                                PlayerPrefs.DeleteKey(path);
                                            }
                                        }
                                        else
                                        {
                                            Debug.Log("444444");
                                            // For other lists, the bundle name without its weapon/
                                            // prefix is looked up in weaponMap, a JSON object of
                                            // strings loaded once per call, and the mapped value
                                            // is the key to clear; an unknown name is only logged.
                                            string packag = abName.Replace("weapon/", string.Empty);
                                            if (weaponMapDic == null)
                                            {
                                                string str3 = Resources.Load<TextAsset>("DownloadList/" + GetPlatform() + "/" + GetGameVersionName() + "/weaponMap").text;
                                                weaponMapDic = JsonMapper.ToObject<Dictionary<string, string>>(str3);
                                            }

                                            if (weaponMapDic.ContainsKey(packag))
                                            {
                                                Debug.Log("555555");
                                                if (PlayerPrefs.HasKey(weaponMapDic[packag]))
                                                {
                                                    PlayerPrefs.DeleteKey(weaponMapDic[packag]);
                                                }
                                            }
                                            else
                                            {
                                                Debug.LogError("weaponMapDic can't contains key :" + packag);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError(filePath+"   is not exists!!!");
                    }
                }
            }
        }

        /// <summary>
        /// Both branches turn CRLF into LF and split on LF, so the result is the same on every
        /// platform; a lone CR stays in place, and a trailing newline yields a last empty entry.
        /// </summary>
        private static string[] GetStrsBySplit(string str)
        {
            string[] result = null;
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.Android:
                case RuntimePlatform.WindowsPlayer:
                    result = str.Replace("\r\n", "\n").Split('\n');
                    break;
                case RuntimePlatform.IPhonePlayer:
                default:
                    result = str.Replace("\r\n", "\n").Split('\n');
                    break;
            }
            return result;
        }
    }
}
