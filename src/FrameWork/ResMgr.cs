/*
 * Loads prefabs, asset bundles and scenes and keeps what it loads in one name-keyed cache. Each
 * entry is marked Temp or Resident from the caller's cache flag; DisposeTempCache clears only Temp
 * entries, while DisposeCache and DisposeAssetBundleMirrorMemory remove entries of either type.
 * Asset lookups try the cache, then Resources, then an asset bundle; a scene load uses a bundle in
 * DataPath when one exists and otherwise the scene built into the app. Async work runs as
 * coroutines on this singleton and reports through callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FrameWork.HotUpdate;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

namespace FrameWork
{
    public class ResMgr : Singleton<ResMgr>
    {
        /// <summary>
        /// Keys are not uniform: the synchronous LoadAsset uses the full path, while the async
        /// loader and the scene code use the short name.
        /// </summary>
        Dictionary<string, CacheBase> gameCaches = new Dictionary<string, CacheBase>();

        public Dictionary<string, CacheBase> GameCaches
        {
            get { return gameCaches; }
            set { gameCaches = value; }
        }

        #region InitRes

        public void ResInit()
        {
            ABManifestLoader.GetInstance().Init();
        }

        #endregion

        #region Cache

        /// <summary>
        /// An existing key is kept: a second add under the same name changes nothing, even with a
        /// different object or type.
        /// </summary>
        public void AddCache(string name, CacheType type, UnityEngine.Object obj)
        {
            if (!GameCaches.ContainsKey(name))
            {
                CacheBase cache = new CacheBase(name, type, obj);
                GameCaches.Add(name, cache);
            }
        }

        /// <summary>
        /// Only replaces an existing entry; an unknown name is ignored rather than added.
        /// </summary>
        public void ModifyCache(string name, CacheType type, UnityEngine.Object obj)
        {
            if (GameCaches.ContainsKey(name))
            {
                CacheBase cache = new CacheBase(name, type, obj);
                GameCaches[name] = cache;
            }
        }

        public UnityEngine.Object GetCache(string cacheName)
        {
            if (GameCaches.ContainsKey(cacheName))
            {
                // A present key can still hold a null object; LoadAsset treats that as a miss.
                return GameCaches[cacheName].obj;
            }

            return null;
        }

        public void RemoveCache(string cacheName)
        {
            if (GameCaches.ContainsKey(cacheName))
            {
                GameCaches.Remove(cacheName);
            }
        }

        public bool ContainsCache(string cacheName)
        {
            return gameCaches.ContainsKey(cacheName);
        }

        /// <summary>
        /// 清理所有临时缓存  
        /// </summary>
        public void DisposeTempCache()
        {
            Debug.Log(message:"upload temp cache!!!!");
            // Values are copied to a list first, because removing from the dictionary while
            // enumerating it would throw.
            var caches = GameCaches.Values.ToList();
            for (int i = 0; i < caches.Count; i++)
            {
                if (caches[i].type == CacheType.Temp)
                {
                    caches[i].Dispose();
                    RemoveCache(caches[i].name);
                }
            }
            
            // Unloading unused assets and then collecting releases memory that only the removed
            // entries referenced.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        public void DisposeAssetBundleMirrorMemory()
        {
            var caches = GameCaches.Values.ToList();
            for (int i = 0; i < caches.Count; i++)
            {
                // Every AssetBundle entry is dropped, Resident ones too.
                if (caches[i].obj is AssetBundle)
                {
                    caches[i].DisposeABMirrorMemory();
                    RemoveCache(caches[i].name);
                }
            }
        }
        /// <summary>
        /// 清理指定名称缓存
        /// </summary>
        /// <param name="assetName"></param>
        public void DisposeCache(string assetName)
        {
             if (ContainsCache(assetName))
             {
                 GameCaches[assetName].Dispose();
                 RemoveCache(assetName);
             }
             
             // The unload and collection run even when the name was not cached.
             Resources.UnloadUnusedAssets();
             System.GC.Collect();
        }

        #endregion

        #region LoadAsset
        public void LoadAsset(string assetPath, object[] args, System.Action<UnityEngine.Object, object[]> onAssetComplete, bool cache = false)
        {
            Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@++++++++++++++++++++++Eerror111");
            StartCoroutine(StartLoadAsset(assetPath, args, onAssetComplete, cache));
        }

        public UnityEngine.Object LoadAsset(string assetPath, bool cache = false)
        {
            // For "UI/Panel/Main" the short name is "Main"; a path without a slash is its own
            // short name, because LastIndexOf returns -1.
            string assetName = assetPath.Substring(assetPath.LastIndexOf('/')+1);
            
            // The full-path key is tried first, then the short name used by the async loader and
            // the scene code; a key holding null falls through to the next step.
            if (ContainsCache(assetPath))
            {
                Debug.Log("从缓存获取 预制体：" + assetPath);
                UnityEngine.Object obj = GetCache(assetPath);
                if (obj != null)
                {
                    Debug.Log("从缓存获取 预制体成功：" + assetPath);
                    return GetCache(assetPath);
                }
                else
                {
                    Debug.Log("从缓存获取 预制体失败：" + assetPath+"is null");
                }
            }
            
            if(ContainsCache(assetName))
            {
                Debug.Log("从缓存获取 预制体：" + assetName);
                UnityEngine.Object obj = GetCache(assetName);
                if (obj != null)
                {
                    Debug.Log("从缓存获取 预制体成功：" + assetName);
                    return GetCache(assetName);
                }
                else
                {
                    Debug.Log("从缓存获取 预制体失败：" + assetName+"is null");
                }
            }
            
            // Only Resources is tried here, with no bundle fallback; a hit is cached under the
            // full path as Resident or Temp according to the cache flag, and a miss returns null.
            UnityEngine.Object prefab = UnityEngine.Resources.Load(assetPath);
            if (prefab != null)
            {
                Debug.Log("从游戏内获取 预制体：" + assetPath);
                AddCache(assetPath, cache ? CacheType.Resident : CacheType.Temp, prefab);    

                return prefab;
            }
            
            return null;
        }
        #endregion

        #region LoadScene

        public void LoadScene(string sceneName, System.Action<string> callBack, bool cache = false)
        {
            UnityEngine.Debug.Log("LoadScene------------------------------------------1 ");
            StartCoroutine(StartLoadScene(sceneName, callBack, cache));
        }

        private IEnumerator StartLoadScene(string sceneName, System.Action<string> callBack, bool cache)
        {
            UnityEngine.Debug.Log("LoadScene------------------------------------------2 ："+sceneName);
            // A scene counts as hot-updated only when a bundle file exists at DataPath + "scene/"
            // + the lower-cased name; otherwise the scene built into the app is loaded and the
            // callback runs.
            string path = HUtils.DataPath + HConstant.PATH_SCENE + sceneName.ToLower();
            if (!HUtils.HasFile(path))
            {
                UnityEngine.Debug.Log("LoadScene------------------------------------------3");
                yield return SceneManager.LoadSceneAsync(sceneName);
                if (callBack != null)
                {
                    callBack(sceneName);
                }
                yield break;
            }

            UnityEngine.Debug.Log("LoadScene------------------------------------------4");
            string scenePath = "scene/" + sceneName.ToLower();
            // Dependency names are relative to DataPath; missing ones are logged and skipped, and
            // each loaded bundle is cached under its name without the scene/ prefix.
            string[] depends = ABManifestLoader.GetInstance().RetrivaAllAssetName(scenePath);
            for (int i = 0; i < depends.Length; i++)
            {
                if (!HUtils.HasFile(HUtils.DataPath + depends[i]))
                {
                    Debug.Log("依赖项 " + depends[i] + "不存在！！！");
                    continue;
                }

                string sceneDependName = depends[i].Replace("scene/", string.Empty);
                if (!ContainsCache(sceneDependName))
                {
                    string dependPath = string.Format("{0}{1}", HUtils.DataPath, depends[i]);
                    var request = AssetBundle.LoadFromFileAsync(dependPath);
                    yield return request;
                    AssetBundle bundle = request.assetBundle;
                    if (bundle != null)
                    {
                        Debug.Log("加载场景依赖项成功：" + depends[i]);
                        // Checked again after the yield, since another load may have cached the
                        // same bundle in the meantime.
                        if (!ContainsCache(sceneDependName))
                        {
                            AddCache(sceneDependName, cache ? CacheType.Resident : CacheType.Temp, bundle);
                        }
                    }
                }
            }

            Debug.Log("加载场景------------------------------------------3 " + sceneName);
            string abPath = string.Format("file:///{0}{1}{2}", HUtils.DataPath, HConstant.PATH_SCENE, sceneName);
            if (!PlayerPrefs.HasKey("SceneVersion"))
            {
                PlayerPrefs.SetInt("SceneVersion", 0);
            }

            // The stored counter rises on every call: with 4 saved, this load passes 5 to
            // LoadFromCacheOrDownload and saves 5.
            int version = PlayerPrefs.GetInt("SceneVersion") + 1;
            PlayerPrefs.SetInt("SceneVersion", version);

            // A scene bundle already in the cache is not loaded again; the scene is opened
            // straight away.
            if (!ContainsCache(sceneName))
            {
                Debug.Log("场景不在缓存当中------------------------------------------ " + sceneName);
                WWW www = WWW.LoadFromCacheOrDownload(abPath, version);
                yield return www;
                if (www.isDone)
                {
                    if (www.error == null)
                    {
                        AssetBundle bundle = www.assetBundle;
                        Debug.Log("开始加载场景缓存------------------------------------------ " + sceneName);
                        if (bundle != null)
                        {
                            if (!ContainsCache(sceneName))
                            {
                                Debug.Log("加载到缓存当中------------------------------------------ " + sceneName);
                                AddCache(sceneName, cache ? CacheType.Resident : CacheType.Temp, bundle);
                            }

                            if (callBack != null)
                            {
                                yield return SceneManager.LoadSceneAsync(sceneName);
                                Debug.Log("场景加载结束------------------------------------------ " + sceneName);
                                callBack(sceneName);
                                www.Dispose();
                            }
                        }
                        else
                        {
                            Debug.Log("场景AB==null！！！");
                        }
                    }
                    else
                    {
                        Debug.Log("加载场景失败: " + www.error);
                    }
                }
            }
            else
            {
                yield return SceneManager.LoadSceneAsync(sceneName);
                if (callBack != null)
                {
                    callBack(sceneName);
                }
            }
        }

        #endregion

        #region private

        private IEnumerator
            StartLoadAsset(string assetPath, object[] args, System.Action<UnityEngine.Object, object[]> onAssetComplete, bool cache)
        {
            // Cache hits and Resources hits are looked up and stored under the short name, and the
            // callback receives the args that were passed in.
            string assetName = assetPath.Substring(assetPath.LastIndexOf('/')+1);
            Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@++++++++++++++++++++++Eerror2222");

            if (ContainsCache(assetName))
            {
                UnityEngine.Object obj = GetCache(assetName);
                Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@++++++++++++++++++++++Eerror333");
                if (onAssetComplete != null)
                {
                    onAssetComplete(obj, args);
                }

                yield break;
            }

            UnityEngine.Object prefab = UnityEngine.Resources.Load(assetPath);
            if (prefab != null)
            {
                AddCache(assetName, cache ? CacheType.Resident : CacheType.Temp, prefab);
                if (onAssetComplete != null)
                {
                    onAssetComplete(prefab, args);
                }

                Debug.Log("从游戏内加载资源：" + assetPath);
                yield break;
            }

            Debug.Log("从AB包加载资源：" + assetPath);
            // The bundle path is the platform folder plus the asset path, lower-cased: "UI/Main"
            // becomes "android/ui/main", while the short name keeps its case.
            assetPath = HUtils.GetPlatform() + "/" + assetPath;
            yield return LoadAB(assetName, assetPath.ToLower(), null, args, onAssetComplete, cache);
            
        }

        /// <summary>
        /// Paths of bundles being loaded; LoadAB uses it to keep two loads of the same path from
        /// running at once.
        /// </summary>
        public List<string> loadingAbList = new List<string>();
        
        IEnumerator LoadAB( string assetName,string abPath, System.Action<string> onLoadComplete, object[] args,
            System.Action<UnityEngine.Object, object[]> onAssetLoadComplete, bool cache)
        {
            // A request for a listed path waits here, checking once per frame, until the entry is
            // removed, and then claims the path by adding it.
            while (loadingAbList.Contains(abPath))
            {
                yield return null;
            }

            if(!loadingAbList.Contains(abPath))
            {
                loadingAbList.Add(abPath);    
            }

            if (string.IsNullOrEmpty(abPath))
            {
                yield return null;
            }

            // MultiABMgr receives the short name, path, callbacks and cache flag; this coroutine
            // resumes when the LoadAssetBundle enumerator finishes.
            MultiABMgr multiABMgr =
                new MultiABMgr( assetName, abPath, onLoadComplete, args, onAssetLoadComplete, cache);
            yield return multiABMgr.LoadAssetBundle(abPath);
        }

        #endregion
    }
}
