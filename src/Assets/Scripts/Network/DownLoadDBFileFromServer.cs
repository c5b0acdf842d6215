/*
 * Fetches a version number from the game server and, when it differs from the one stored in
 * PlayerPrefs, downloads the database file and writes it into a platform-specific local folder.
 * Start launches the version coroutine, which may start the download coroutine; that one writes
 * the file through CreatFile and only then records the new version. InitPath must have run before
 * a download completes, because CreatFile builds its path from localPath.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Network
{
    public class DownLoadDBFileFromServer : MonoBehaviour
    {
        private static DownLoadDBFileFromServer instance;
        private static string DB_PATH { get { return Ixvovik.CommonConstants.GameServerUrl + "DB/data.db"; } }
        private static string VERSION_PATH { get { return Ixvovik.CommonConstants.GameServerUrl + "DB/version.txt"; } }
        private const string DIR = "/DB/";
        private string localPath;
        /// <summary>
        /// Version read from the server, kept so DownLoadDB can store it once the new file has been
        /// written.
        /// </summary>
        private int serverVersion;

        /// <summary>
        /// 对mono对象进行基础化，设置为该类的成员变量
        /// </summary>
        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// 资源路径初始化
        /// </summary>
        public void InitPath()
        {
            // Platforms other than these three leave localPath as it was (null on a first call),
            // so only DIR ends up in it.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    localPath = Application.streamingAssetsPath;
                    break;
                case RuntimePlatform.IPhonePlayer:
                    localPath = Application.dataPath + "/Raw/";
                    break;
                case RuntimePlatform.WindowsEditor:
                    localPath = Application.dataPath + "/StreamingAssets/";
                    break;
            }
            localPath += DIR;
        }

        /// <summary>
        /// [mono start方式执行]获取服务器版本
        /// </summary>
        private void Start()
        {
            StartCoroutine("DownLoadDBVersion");
        }

        /// <summary>
        /// [协程方式执行]从服务器获取版本
        /// </summary>
        private IEnumerator DownLoadDBVersion()
        {
            WWW vw = new WWW(VERSION_PATH);
            yield return vw;
            if (vw.error == null)
            {
                // int.Parse throws on text that is not a plain integer, which ends the coroutine
                // before any download starts.
                serverVersion = int.Parse(vw.text);
                Debug.Log("Download the server-side database version number to complete! The version number：" + serverVersion);
                // Any difference starts a download, not only a newer server value: stored 5 with
                // server 4 also downloads, and a first run compares against the default 0.
                if (PlayerPrefs.GetInt("gameVersion", 0) != serverVersion)
                {
                    StartCoroutine("DownLoadDB");
                }
            }
            else
            {
                Debug.Log("error: " + vw.error);
            }
        }

        /// <summary>
        /// 最新数据库文件下载
        /// </summary>
        private IEnumerator DownLoadDB()
        {
            WWW dw = new WWW(DB_PATH);
            yield return dw;
            if (dw.error == null)
            {
                Debug.Log("Download the server side database version complete.");
                CreatFile(dw.bytes);
                // Saved only after the file is written, so a failed download keeps the old value
                // and is retried on the next check.
                PlayerPrefs.SetInt("gameVersion", serverVersion);
            }
            else
            {
                Debug.Log("error: " + dw.error);
            }
        }

        /// <summary>
        /// 根据二进制流生成db文件
        /// </summary>
        /// <param name="bytes">服务端下载的二进制流</param>
        private void CreatFile(byte[] bytes)
        {
            string path = localPath + "data.db";
            // An existing file is removed first so the new bytes replace it entirely rather than
            // mixing with old content.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            FileInfo file = new FileInfo(path);
            Stream sw = file.Create();
            sw.Write(bytes, 0, bytes.Length);
            sw.Close();
            sw.Dispose();
        }
    }
}
