/*
 * Keeps a lazily created singleton that tracks asset bundles in two ways: a manifest-driven map of
 * Bundle objects with asset and scene paths mapped to their bundle names, and public dictionaries
 * of assets pulled out of bundle files under Util.DataPath. InitAssetBundle reads files.txt,
 * builds the maps through InitAssetMapFileWithContent, then points each known bundle at its copy
 * under persistentDataPath. LoadScene and LoadBundle initialise manifest bundles on demand. The
 * weapon, part, stage and page loaders open a bundle file, copy its assets into a dictionary, and
 * unload the bundle with false so the copied objects stay usable. Load then searches those
 * dictionaries when CommonConstants.isHotUpdata is set, and otherwise falls back to
 * Resources.Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HotUpdate;
using Ixvovik;
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using System.IO;

public class ResManager
{
    /// <summary>
    /// Created on the first GetInstance call and never replaced afterwards.
    /// </summary>
    private static ResManager instance;

    /// <summary>
    /// Double-checked locking: the outer null test skips the lock once the instance exists, and the
    /// inner test stops two threads that both passed the outer test from each creating one. locker
    /// is a static initializer, so it is set before GetInstance can run.
    /// </summary>
    public static ResManager GetInstance()
    {
        if (instance == null)
        {
            lock (locker)
            {
                if (instance == null)
                {
                    instance = new ResManager();
                }
            }
        }

        return instance;
    }
    private static readonly object locker = new object();
    public bool hasLoadDepBots = false;
    public bool hasLoadDepUI = false;
    public bool hasLoadDepLevels = false;

    /// <summary>
    /// Bundle name from the manifest mapped to its Bundle; filled by InitAssetMapFileWithContent
    /// and emptied only by Reset.
    /// </summary>
    private Dictionary<string, Bundle> bundleMap = new Dictionary<string, Bundle>();

    /// <summary>
    /// Asset or scene path mapped to the name of the bundle that holds it. LoadScene looks paths up
    /// in lower case, so entries must be lower case to be found.
    /// </summary>
    private Dictionary<string, string> assetsMap = new Dictionary<string, string>();

    public Dictionary<string, UnityEngine.Object> botsBundles = new Dictionary<string, UnityEngine.Object>();
    public Dictionary<string, UnityEngine.Object> weaponsUIBundles = new Dictionary<string, UnityEngine.Object>();
    public Dictionary<string, UnityEngine.Object> weaponsBundles = new Dictionary<string, UnityEngine.Object>();
    public Dictionary<string, UnityEngine.Object> pagesBundles = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Stage id as a string, as stored by LoadStageByID, mapped to every asset from that stage
    /// bundle.
    /// </summary>
    public Dictionary<string, List<UnityEngine.Object>> levelsBundles = new Dictionary<string, List<UnityEngine.Object>>();
    /// <summary>
    /// Keyed by the bundle file name including ".ab", which matches the key Load builds from a path
    /// segment plus ".ab".
    /// </summary>
    public Dictionary<string, List<UnityEngine.Object>> weaponsPartBundles = new Dictionary<string, List<UnityEngine.Object>>();
    public Dictionary<string, List<UnityEngine.Object>> weaponsUiPartBundles = new Dictionary<string, List<UnityEngine.Object>>();

    public AssetBundle weaponsUIAb;

    public AssetBundle abl;

    private ResManager()
    {

    }

    /// <summary>
    /// 初始化AssetBundles相关信息，如果外部包更新了，使用外部包的文件名及路径
    /// </summary>
    /// <returns></returns>
    public void InitAssetBundle()
    {
        // Any failure while reading or parsing only logs a warning, and the maps keep whatever was
        // added before it.
        try
        {
            string fileListPath = System.IO.Path.Combine(Util.DataPath,"files.txt");
            if (FileUtil.IsExist(fileListPath))
            {
                //如果已经下载外壳，更新包存放的路径
                Log.W("[ResManager] [InitAssetBundle] Outter version file exist!");
                var content = FileUtil.GetContent(fileListPath);

                InitAssetMapFileWithContent(content);
            }

            // The manifest lives under Util.DataPath, but bundle files are looked up under
            // Application.persistentDataPath; a bundle with no file there keeps no file path.
            foreach (var key in bundleMap.Keys)
            {
                string outterBundlePath = System.IO.Path.Combine(Application.persistentDataPath, key);
                if (File.Exists(outterBundlePath))
                {
                    Log.D("[ResManager] [InitAssetBundle] bundle [{0}] from Outter",key);
                    SetBundlePath(key, outterBundlePath);
                }
                else
                {
                    Log.W("[ResManager] [InitAssetBundle] the bundle name [{0}] neither in the inner and outter path",key);
                }
            }
        }
        catch (Exception e)
        {
            Log.W("can't init internal asset bundle due to {0}",e.Message);
            return;
        }
    }

    /// <summary>
    /// 根据版本编码列表初始化AssetBundle缓存信息Map
    /// </summary>
    /// <param name="versionJsonFile"></param>
    public void InitAssetMapFile(string versionJsonFile)
    {
        var content = File.ReadAllText(versionJsonFile);
        InitAssetMapFileWithContent(content);
    }

    public void InitAssetMapFileWithContent(string content)
    {
        // The content is parsed as a JSON array of BundleConfig entries.
        List<BundleConfig> configs =  JsonMapper.ToObject<List<BundleConfig>>(content);
        string[] bundlesAsContent = content.Split(new char[]{'\n'});
        foreach (var bundleConfig in configs)
        {
            Bundle bundle = new Bundle(bundleConfig.name);
            // A bundle name that appears again is unloaded (keeping its loaded objects) and
            // replaced, so the last entry with that name wins.
            if (bundleMap.ContainsKey(bundleConfig.name))
            {
               Bundle oldBundle = bundleMap[bundleConfig.name];
               oldBundle.UnLoad(false);
               bundleMap.Remove(bundleConfig.name);
            }
            bundleMap.Add(bundleConfig.name,bundle);

            // Paths are overwritten rather than added, so a path listed by several bundles maps to
            // the last one parsed.
            foreach (var assetPath in bundleConfig.paths)
            {
                assetsMap[assetPath] = bundleConfig.name;
            }
            foreach (var scenePath in bundleConfig.scenePaths)
            {
                assetsMap[scenePath] = bundleConfig.name;
            }

            // Dependencies are attached after the bundle is registered.
            bundle.SetAllDependency(bundleConfig.allDeps);
            bundle.SetDirectDependency(bundleConfig.directDeps);
        }
    }

    public void SetBundlePath(string name, string filePath)
    {
        // Precondition: the bundle must already be registered by InitAssetMapFileWithContent.
        Assert.Be(bundleMap.ContainsKey(name), "try to set file path of bundle [{0}] which is not in the bundleMap ", name);
        Bundle bundle = bundleMap[name];
        bundle.SetFilePath(filePath);
    }

    public Bundle GetBundleByName(string name)
    {
        Bundle bundle = null;
        // Returns null for an unknown name instead of throwing.
        bundleMap.TryGetValue(name,out bundle);
        return bundle;
    }

    public string[] AllBundles()
    {
        // Returns the registered names in the dictionary's enumeration order.
        ArrayList tempBundles = new ArrayList(bundleMap.Keys);
        return (string[])tempBundles.ToArray(typeof(string));
    }
    
    /// <summary>
    /// 重置管理器，释放管理的对象资源，重置包文件信息缓存
    /// </summary>
    public void Reset()
    {
        // Bundles are unloaded before the maps are cleared; once they are cleared, the Bundle
        // objects can no longer be reached to unload them.
        UnloadAll(false);
        bundleMap.Clear();
        assetsMap.Clear();
    }

    public void UnloadAll(bool unLoadUsedObject)
    {
        // Unloads every bundle but keeps the entries, so LoadBundle can initialise them again
        // later.
        foreach (var key in bundleMap.Keys)
        {
            bundleMap[key].UnLoad(unLoadUsedObject);
        }
    }

    public Bundle LoadBundle(string name)
    {
        Assert.Be(bundleMap.ContainsKey(name), "The bundle [{0}] is not in bundle cache", name);
        Bundle bundle = bundleMap[name];
        // Init runs only for a bundle that is not loaded yet, so repeated calls reuse the loaded
        // bundle.
        if (!bundle.IsLoaded())
        {
            bundle.Init();
        }

        return bundle;
    }

    public void UnloadBundle(string name,bool unloadAllLoadedObjects = false)
    {
        Assert.Be(bundleMap.ContainsKey(name),"The bundle [{0}] is not in bundle cache", name);
        var bundle = bundleMap[name];
        bundle.UnLoad(unloadAllLoadedObjects);
    }
    
    /// <summary>
    /// 加载场景，在加载之前需要切换到加载场景
    /// </summary>
    /// <param name="scenePath">场景路径,以Assets/开始</param>
    /// <returns>返回场景名，为LoadLevel提供参数</returns>
    public string LoadScene(string scenePath)
    {
        // The scene name comes from the path as given. For example, "Scenes/Level1.unity" returns
        // "Level1", while the lookup key becomes the lower-case "assets" + separator +
        // "scenes/level1.unity".
        string sceneName = System.IO.Path.GetFileNameWithoutExtension(scenePath);

        //场景路径以Assets开头
        scenePath = System.IO.Path.Combine("Assets",scenePath);
        scenePath = scenePath.ToLower();
        if (assetsMap.ContainsKey(scenePath))
        {
            string bundleName = assetsMap[scenePath];
            Log.D("[ResManager] [LoadScene] [{0}] get the scene bundle [{1}]",scenePath, bundleName);
            LoadBundle(bundleName);
        }
        else
        {
            // On a miss no bundle is loaded and the scene name is still returned, so the scene has
            // to be available from build settings.
            Log.W("get bundle failed with the path [{0}], use in build settings", scenePath);
        }
    
        return sceneName;
    }

    public UnityEngine.Object Load(string path)
    {
        UnityEngine.Object res = null;

        // The bundle caches are searched only in hot-update mode; otherwise execution goes
        // straight to Resources.Load.
        if (CommonConstants.isHotUpdata)
        {
            string pathTip = path.ToLower();

            string[] paths = pathTip.Split('/');

            // The cache key is the last path segment in lower case, so "UI/Pages/MainPage" looks
            // up "mainpage".
            string name = paths[paths.Length - 1].ToLower();

            // Caches are tried in order: bots, weapon UI, pages, weapons. The first hit wins and
            // each later check is skipped while res is set.
            if (res == null && botsBundles.ContainsKey(name))
            {
                res = botsBundles[name];
            }

            if (res == null && weaponsUIBundles.ContainsKey(name))
            {
                res = weaponsUIBundles[name];
            }
            
            if (res == null && pagesBundles.ContainsKey(name))
            {
                res = pagesBundles[name];
            }
            
            if (res == null && weaponsBundles.ContainsKey(name))
            {
                res = weaponsBundles[name];
            }

            // Segment 3 plus ".ab" gives the part bundle key and segment 5 gives the asset name.
            // For "A/ABPath/GunsPreview/ak47/x/barrel", the key is "ak47.ab" and the name is
            // "barrel". The path needs at least six segments, and the name comparison is
            // case-sensitive.
            if (res == null && path.Contains("GunsPreview") && path.Contains("ABPath"))
            {
                string[] split = path.Split('/');
                string key = split[3] + ".ab";
                if (weaponsUiPartBundles.ContainsKey(key))
                {
                    string name1 = split[5];
                    foreach (var item in weaponsUiPartBundles[key])
                    {
                        if (item.name == name1)
                        {
                            res = item;
                            break;
                        }
                    }
                }
            }

            // "Guns" also matches paths containing "GunsPreview", so a preview miss is retried
            // here against the weapon part cache using the same segment indexes.
            if (res == null && path.Contains("Guns") && path.Contains("ABPath"))
            {
                string[] split = path.Split('/');
                string key = split[3] + ".ab";
                if (weaponsPartBundles.ContainsKey(key))
                {
                    string name2 = split[5];
                    foreach (var item in weaponsPartBundles[key])
                    {
                        if (item.name == name2)
                        {
                            res = item;
                            break;
                        }
                    }
                }
            }

            // Segment 2 is the stage id key and segment 3 the asset name. For
            // "Prefabs/Stage/3/Boss", the key is "3" and the name is "Boss".
            if (path.Contains("Stage") && res == null)
            {
                string[] split = path.Split('/');
                string key = split[2];
                string name3 = split[3];

                if (levelsBundles.ContainsKey(key))
                {
                    foreach (var item in levelsBundles[key])
                    {
                        if (item.name == name3)
                        {
                            res = item;
                            break;
                        }
                    }
                }
            }
        }

        // Reached when hot update is off or no cache held the asset.
        if (res == null)
        {
            res = Resources.Load(path);
        }

        return res;
    }

    public UnityEngine.Object LoadBotsPrefabByName(string name)
    {
        // Bot keys are lower case; a name that is not cached makes the dictionary indexer throw
        // KeyNotFoundException.
        name = name.ToLower();
        Debug.Log("LoadBotsPrefabByName--->>>"+name);
        return botsBundles[name];
    }

    public UnityEngine.Object LoadGunsUIByName(string name)
    {
        Debug.Log("load gun ui!!!");
        UnityEngine.Object obj = null;
        // The file name is lowercased but the cache key is the name as passed in, and only the
        // first asset in the bundle is kept.
        string path = Util.DataPath + "WeaponsUI/" + name.ToLower() + ".ab";
        if (File.Exists(path))
        {
            AssetBundle ab = UnityEngine.AssetBundle.LoadFromFile(path);
            weaponsUIAb = ab;
            obj = ab.LoadAllAssets()[0];
            if (!weaponsUIBundles.ContainsKey(name))
            {
                weaponsUIBundles.Add(name, obj);
            }

            // Unload(false) frees the bundle file but keeps the extracted object alive for the
            // cache.
            ab.Unload(false);
        }


        return obj;
    }

    public void LoadStageByID(int id)
    {
        Debug.Log("load stage !!!");
        // The id maps directly to "Stage/<id>.ab"; the first load of an id fills the cache and
        // later loads leave it unchanged.
        string path = Util.DataPath + "Stage/" + id + ".ab";

        AssetBundle ab = UnityEngine.AssetBundle.LoadFromFile(path);
        UnityEngine.Object[] objs = ab.LoadAllAssets();
        List<UnityEngine.Object> objlist = new List<UnityEngine.Object>();
        foreach (var item in objs)
        {
            objlist.Add(item);
        }
        
        string key = id.ToString();
        if (!levelsBundles.ContainsKey(key))
        {
            levelsBundles.Add(key, objlist);
        }

        ab.Unload(false);
    }
    /// <summary>
    /// 加载武器部位
    /// </summary>
    /// <param name="weaponID"></param>
    public void LoadWeaponPartByID(string weaponID)
    {
        Debug.Log("load weapon part !!!");
        string id = weaponID;
        // weaponID is used as the file name as is; LoadAllWeaponPart passes the full name with
        // ".ab", which also becomes the cache key.
        string path = Util.DataPath + "WeaponPart/" + id;
        AssetBundle ab = UnityEngine.AssetBundle.LoadFromFile(path);
        // A file that is not a readable bundle makes LoadFromFile return null, and such a file is
        // skipped.
        if (ab != null)
        {
            UnityEngine.Object[] objs = ab.LoadAllAssets();
            List<UnityEngine.Object> objlist = new List<UnityEngine.Object>();
            foreach (var item in objs)
            {
                objlist.Add(item);
            }

            if (!weaponsPartBundles.ContainsKey(id))
            {
                weaponsPartBundles.Add(id, objlist);
            }
            ab.Unload(false);
        }
    }

    public void LoadAllWeaponPart()
    {
        string dirPath = Util.DataPath + "WeaponPart/";
        if (!System.IO.Directory.Exists(dirPath))
        {
            return;
        }
        DirectoryInfo dir = new DirectoryInfo(dirPath);
        foreach (FileInfo item in dir.GetFiles("*.ab"))
        {
            string name = item.Name;
            // Zero-length files are skipped so that no bundle load is attempted on them.
            if (item.Length!=0)
            {
                LoadWeaponPartByID(name);
            }
        }
        Debug.Log("加载武器部位完毕！！！");
    }


    public void LoadAllWeaponUIPart()
    {
        string dirPath = Util.DataPath + "WeaponUIPart/";
        if (!System.IO.Directory.Exists(dirPath))
        {
            return;
        }
        DirectoryInfo dir = new DirectoryInfo(dirPath);
        foreach (FileInfo item in dir.GetFiles("*.ab"))
        {
            string name = item.Name;
            if (item.Length != 0)
            {
                LoadWeaponUIPartByID(name);
            }
        }
        Debug.Log("加载武器UI部位完毕！！！");
    }

    public void LoadWeaponUIPartByID(string weaponID)
    {
        Debug.Log("load weapon part !!!");
        string id = weaponID;
        string path = Util.DataPath + "WeaponUIPart/" + id;
        AssetBundle ab = UnityEngine.AssetBundle.LoadFromFile(path);
        if (ab != null)
        {
            UnityEngine.Object[] objs = ab.LoadAllAssets();
            List<UnityEngine.Object> objlist = new List<UnityEngine.Object>();
            foreach (var item in objs)
            {
                objlist.Add(item);
            }

            if (!weaponsUiPartBundles.ContainsKey(id))
            {
                weaponsUiPartBundles.Add(id, objlist);
            }

            ab.Unload(false);
        }
    }

    public IEnumerator LoadAllGuns()
    {
        // Each step waits for the one before it: weapon dependencies, then every weapon bundle,
        // then the weapon UI dependency bundle.
        yield return GameLauncher.Instance.StartCoroutine(LoadGunsDepend());
        yield return GameLauncher.Instance.StartCoroutine(LoadGuns());
        yield return GameLauncher.Instance.StartCoroutine(LoadWeaponUIDepend());
    }

    private IEnumerator LoadWeaponUIDepend()
    {
        var abcr = AssetBundle.LoadFromFileAsync(Util.DataPath + "WeaponsUI/weapons_ui_depends.ab");
        // The dependency bundle is loaded and kept open (never unloaded here), so bundles that
        // depend on it can resolve their references.
        yield return abcr;
        Debug.Log("加载武器UI依赖项完毕......");
    }

    /// <summary>
    /// 加载所有武器依赖
    /// </summary>
    private IEnumerator LoadGunsDepend()
    {
        var abcr = AssetBundle.LoadFromFileAsync(Util.DataPath + "Weapons/weapons_depends.ab");
        yield return abcr;
        Debug.Log("加载武器依赖项完毕......");
    }

    /// <summary>
    /// 加载所有武器
    /// </summary>
    private IEnumerator LoadGuns()
    {
        string path = Util.DataPath + "Weapons/";
        if (System.IO.Directory.Exists(path))
        {
            System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(path);
            System.IO.FileInfo[] files = info.GetFiles("*.ab");
            foreach (var file in files)
            {
                // Skips the dependency bundle and empty files; the name is the text before the
                // first dot, so "ak47.ab" becomes "ak47".
                if (!file.Name.Contains("weapons_depends")&&file.Length!=0)
                {
                    string name = file.Name.Split('.')[0];
                    // Yielding the IEnumerator runs LoadGunsByName as a nested coroutine, so
                    // weapons load one at a time.
                    yield return LoadGunsByName(name);
                }
            }
        }
    }

    /// <summary>
    /// 按名字加载武器
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public IEnumerator LoadGunsByName(string name)
    {
        Debug.Log("load Guns!!!");
        string path = Util.DataPath + "Weapons/" + name.ToLower() + ".ab";
        var process = AssetBundle.LoadFromFileAsync(path);
        yield return process;
        // Only the first asset in the bundle is kept, looked up by the first name GetAllAssetNames
        // returns.
        UnityEngine.Object obj = process.assetBundle.LoadAsset(process.assetBundle.GetAllAssetNames()[0]);
        // The cache key is the name as passed in, while the file path uses its lower-case form.
        if (!weaponsBundles.ContainsKey(name))
        {
            weaponsBundles.Add(name, obj);
        }
        process.assetBundle.Unload(false);

    }

    /// <summary>
    /// 武器下载完成后加载
    /// </summary>
    /// <param name="name"></param>
    public void LoadGunsByNameAfterDownload(string name)
    {
        // Synchronous counterpart of LoadGunsByName; it reads the first asset from LoadAllAssets
        // and does not overwrite an existing entry.
        string path = Util.DataPath + "Weapons/" + name.ToLower() + ".ab";
        AssetBundle assetBundle = AssetBundle.LoadFromFile(path);
        if (!weaponsBundles.ContainsKey(name))
        {
            weaponsBundles.Add(name, assetBundle.LoadAllAssets()[0]);
        }
        assetBundle.Unload(false);
    }


    public IEnumerator LoadAllPages()
    {
        // The UI dependency bundle finishes loading before any page bundle is opened.
        yield return GameLauncher.Instance.StartCoroutine(LoadUIDepend());

        yield return GameLauncher.Instance.StartCoroutine(LoadPages());

    }

    private IEnumerator LoadPages()
    {
        // One bundle per Pages enum name, opened as "Ui/<lower-case name>.ab" and cached under
        // that lower-case name.
        string[] names = System.Enum.GetNames(typeof(Pages));
        foreach (var name in names)
        {
            string tempName = name.ToLower();
            yield return LoadUIByName(tempName);
        }
    }

    private IEnumerator LoadUIDepend()
    {
        var abcr = AssetBundle.LoadFromFileAsync(Util.DataPath + "Ui/ui_depends.ab");
        yield return abcr;
        Debug.Log("加载UI依赖项完毕......");
    }

    public IEnumerator LoadUIByName(string name)
    {
        Debug.Log("load UI!!!");
        string path = Util.DataPath + "Ui/" + name.ToLower() + ".ab";
        var process = AssetBundle.LoadFromFileAsync(path);

        yield return process;
        // Like the weapon loader, keeps only the first asset and unloads the bundle with false so
        // the cached object survives.
        UnityEngine.Object obj = process.assetBundle.LoadAsset(process.assetBundle.GetAllAssetNames()[0]);
        if (!pagesBundles.ContainsKey(name))
        {
            pagesBundles.Add(name, obj);
            Debug.Log("加载UI：" + name + "成功");
        }
        process.assetBundle.Unload(false);
    }
}
