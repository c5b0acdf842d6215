/*
 * Runs the two file jobs of the hot update as coroutines on a singleton: copying the packaged
 * files into the writable data folder, and downloading the files the server lists as changed. Each
 * public entry point starts its coroutine and at once returns an AsyncLoadProcess for the caller
 * to yield on; the coroutine marks it complete at the end, or early when the list download fails.
 * HConstant.SERVIER_GAME_VERSION must be set before UpdateResource, as it is part of every
 * download URL and is saved as the local version afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace FrameWork.HotUpdate
{
    public class HFunctions : Singleton<HFunctions>
    {

        /// <summary>
        /// These delegates are handed to the downloader inside OnUpdateResource, so they must be
        /// assigned before UpdateResource is called; changes made later are not seen by that
        /// downloader.
        /// </summary>
        public System.Action<string> OnUpdateStart;
        public System.Action<string> OnUpdating;
        public System.Action<string> OnUpdateComplete;
        /// <summary>
        /// 检查是否需要解包,只有在本地数据库版本与服务器版本不一致的时候才需要解包
        /// </summary>
        /// <returns></returns>
        public AsyncLoadProcess CheckExtractResource()
        {
            AsyncLoadProcess process = new AsyncLoadProcess();
            StartCoroutine(OnExtractResource(process));
            return process;
        }

        /// <summary>
        /// 解包内置资源，只有本地与服务器版本不一致时解包
        /// </summary>
        /// <returns></returns>
        IEnumerator OnExtractResource(AsyncLoadProcess process)
        {
            string localeDataPath = HUtils.DataPath;
            string localeResPath = HUtils.AppContentPath;

            // The whole data folder is deleted first, so earlier downloads there are lost and
            // extraction starts from an empty folder.
            if (Directory.Exists(localeDataPath))
            {
                Directory.Delete(localeDataPath, true);
            }

            Directory.CreateDirectory(localeDataPath);

            #region copy version
            //copy version.txt
            string inFile = localeResPath + "version.txt";
            string outFile = localeDataPath + "version.txt";
            if (File.Exists(outFile))
            {
                File.Delete(outFile);
            }
            // On Android the packaged files sit inside the APK behind a jar URL that File cannot
            // open, so they are read with WWW and written out; other platforms copy them directly.
            if (HUtils.IsAndroidPlatform())
            {
                WWW www = new WWW(inFile);
                yield return www;
                if (www.isDone)
                {
                    File.WriteAllBytes(outFile, www.bytes);
                }
                yield return 0;
            }
            else
            {
                File.Copy(inFile, outFile, true);
            }

            yield return new WaitForEndOfFrame();
            #endregion

            #region copy files.txt
            //copy files.txt
            inFile = localeResPath + HConstant.FIRST_PACKAGE_FILE_LIST;//files.txt
            outFile = localeDataPath + HConstant.FIRST_PACKAGE_FILE_LIST;
            if (File.Exists(outFile))
            {
                File.Delete(outFile);
            }
            if (HUtils.IsAndroidPlatform())
            {
                WWW www = new WWW(inFile);
                yield return www;
                if (www.isDone)
                {
                    File.WriteAllBytes(outFile, www.bytes);
                }
                yield return 0;
            }
            else
            {
                File.Copy(inFile, outFile, true);
            }
            yield return new WaitForEndOfFrame();
            #endregion

            #region copy remain Resources
            //copy remain Resources
            string[] files = File.ReadAllLines(outFile);
            foreach (var file in files)
            {
                string[] fs = file.Split('|');
                inFile = localeResPath + fs[0];
                outFile = localeDataPath + fs[0];
                Debug.Log("正在解包文件：" + inFile);
                string dir = Path.GetDirectoryName(outFile);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                if (HUtils.IsAndroidPlatform())
                {
                    WWW www = new WWW(inFile);
                    yield return www;
                    if (www.isDone)
                    {
                        File.WriteAllBytes(outFile, www.bytes);
                    }
                    yield return 0;
                }
                else
                {
                    if (File.Exists(outFile))
                    {
                        File.Delete(outFile);
                    }
                    File.Copy(inFile, outFile, true);
                }
                yield return new WaitForEndOfFrame();
            }
            Debug.Log("解包资源完毕！！！");
            #endregion

            process.SetComplete();
        }


        public  AsyncLoadProcess UpdateResource()
        {
            AsyncLoadProcess process = new AsyncLoadProcess();
            StartCoroutine(OnUpdateResource(process));
            return process;
        }
        IEnumerator OnUpdateResource(AsyncLoadProcess process)
        {
            string dataPath = HUtils.DataPath;
            // With server version 0.0.2 the base URL is WEB_ASSETS_BUNDLE_URL + "0.0.2/android/",
            // and the list comes from that base plus hotFiles.txt.
            string url = string.Format("{0}{1}/{2}/",HConstant.WEB_ASSETS_BUNDLE_URL,HConstant.SERVIER_GAME_VERSION,HUtils.GetPlatform());
            string listUrl = url + HConstant.UPDATE_RESOURCE_FILE_LIST;
            
            UnityWebRequest request = UnityWebRequest.Get(listUrl);
            request.timeout = 30;
            yield return request.Send();
            // On a network error the process completes at once, and no files or stored version are
            // touched.
            if (request.isError)
            {
                Debug.Log(request.error);
                process.SetComplete();
                yield break;
            }
            if (!Directory.Exists(dataPath))
            {
                Directory.CreateDirectory(dataPath);
            }

            File.WriteAllBytes(dataPath + HConstant.UPDATE_RESOURCE_FILE_LIST, request.downloadHandler.data);

            string filesText = request.downloadHandler.text;
            // Carriage returns are stripped so Windows line endings split cleanly; empty lines,
            // such as one after a final newline, are skipped below.
            string[] files = filesText.Replace("\r", string.Empty).Split('\n');
            
            List<string> updateFileList = new List<string>();
            long size = 0;
            for (int i = 0; i < files.Length; i++)
            {
                
                if (string.IsNullOrEmpty(files[i])) continue;

                // Each line reads "path|md5|...|size": field 0 is the path relative to the data
                // folder, field 1 the expected MD5 and the last field the size.
                string[] keyValue = files[i].Split('|');
                string f = keyValue[0];
                string localfile = (dataPath + f).Trim();

                // A path that resolves outside the data folder, such as one climbing with "../",
                // is logged and skipped.
                if (!IsInsideFolder(dataPath, localfile))
                {
                    Debug.LogError("文件路径不在数据目录内：" + f);
                    continue;
                }

                string path = Path.GetDirectoryName(localfile);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                string fileUrl = url + f;

                // A missing file is always fetched; an existing one only when its MD5 differs, and
                // it is deleted first. For "scene/a|<md5>|2048" with a stale local copy, 2048 is
                // added to size and the path is listed once, even if the line repeats.
                bool canUpdate = !File.Exists(localfile);
                if (!canUpdate)
                {
                    string remoteMd5 = keyValue[1].Trim();
                    string localMd5 = HUtils.md5file(localfile);
                    canUpdate = !remoteMd5.Equals(localMd5);
                    if (canUpdate) File.Delete(localfile);
                }

                if (canUpdate && !updateFileList.Contains(f))
                {
                    size += long.Parse(keyValue[keyValue.Length - 1]); //最后一位是size
                    updateFileList.Add(f);
                }
            }
            
            
            MultiDownloader downloader = new MultiDownloader(updateFileList,size);
            downloader.OnDownLoading += OnUpdating;
            downloader.OnDownloadSuccess += OnUpdateComplete;
            // The local version is saved only after the downloader reports every file done.
            yield return new WaitUntil(()=>downloader.isAllDownloadComplete);

            if (!string.IsNullOrEmpty(HConstant.SERVIER_GAME_VERSION))
            {
                HUtils.SetLocalGameVersion(HConstant.SERVIER_GAME_VERSION);
            }
            else
            {
                Debug.LogError("版本错误！！！请检查！！！");
            }
            process.SetComplete();
        }

        /// <summary>
        /// Both paths are made absolute and the root gets exactly one trailing separator, so
        /// C:/data/ does not match C:/database/x. The comparison is ordinal, and any path error
        /// counts as outside.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string filePath)
        {
            try
            {
                string root = Path.GetFullPath(baseFolder)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(filePath);
                return full.StartsWith(root, System.StringComparison.Ordinal);
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        
    }
}
