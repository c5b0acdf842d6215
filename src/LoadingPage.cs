/*
 * Shows a loading screen with a random tip and a promoted item while it loads the next scene.
 * Start frees memory, reads the target scene from PageManager and takes one of two paths. Without
 * hot update, or for UIScene, it starts a scene load that is held back from activation, and Update
 * releases it 1.5 seconds after progress passes 0.89. With hot update it collects the level's bot
 * and vehicle prefabs and loads their bundles one by one in coroutines. Once the loaded count
 * matches botsCount, Update starts the scene dependency bundle and then the scene bundle load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Ixvovik;
using System;
using System.Collections.Generic;
using System.IO;

public class LoadingPage : PageBase
{
	public Image bgImg;
	public Label BgTips;

    public string loadingSceneName;

    /// <summary>
    /// Held scene load; LoadEnd sets allowSceneActivation so the scene switch happens.
    /// </summary>
    private AsyncOperation _asyncOperation;
    private bool _onLoading;

    AudioSource _audio;
    public bool isLeavingGameScene;
    /// <summary>
    /// Number of distinct prefab paths to preload; Update compares it with curSceneBotsCount.
    /// </summary>
    int botsCount;

    /// <summary>
    /// Set when the scene dependency load starts, so Update starts it only once.
    /// </summary>
    bool loadScene;
    /// <summary>
    /// Set when the prefab coroutine begins; without it Update would see 0 equal to 0 before
    /// preloading and start the scene early.
    /// </summary>
    bool start;

    public GameObject[] item;
    public Text Name;
    public Image NewIcon;

    string url;
    string assetname;

    /// <summary>
    /// Static request shared across LoadingPage instances; Update logs its progress and OnDestroy
    /// nulls it.
    /// </summary>
    static AssetBundleCreateRequest async;
    int curSceneBotsCount;

    List<string> botsPrefabs = new List<string>();

    void Awake ()
    {
		//随机贴士
		string tipKey = GetRandomBgTips();
		if(BgTips!=null && tipKey!=null)
		{
			BgTips.Key = tipKey;
		}
    }

    public void Start()
    {
        // Frees unused assets and collects garbage before the next scene is loaded.
        Resources.UnloadUnusedAssets();

        GameRoot.GC();

        // Tasks are cleared and pooled objects despawned only when leaving a game scene.
        if (isLeavingGameScene)
        {
            TaskManager.Instance.Clear();
            PoolUtils.DespawnAll();
        }

        loadScene = false;
        curSceneBotsCount = 0;

        _onLoading = true;

        _audio = GetComponent<AudioSource>();

        loadingSceneName = PageManager.Instance.GetLoadingSceneName();

        if (loadingSceneName != "UIScene") { 
        
            if (CommonConstants.isHotUpdata)
            {
                PreLoadBots();
            }
            else
            {
                //非热更新版本，直接加载资源，省的还要等加载
                _asyncOperation = Application.LoadLevelAsync(loadingSceneName);
                // Unity holds such a load at 0.9 progress, which is why Update waits for progress
                // above 0.89.
                _asyncOperation.allowSceneActivation = false;
            }
        }
        else
        {
            _asyncOperation = Application.LoadLevelAsync("UIScene");
            _asyncOperation.allowSceneActivation = false;
        }

        // Random.Range with ints excludes the upper bound, so index 0, 1 or 2 is chosen; item
        // needs at least three entries.
        GameObject go = item[UnityEngine.Random.Range(0, 3)];//在3个宣传摸范种随机选择一个
        go.SetActive(true);

        // The chosen object's name must be an integer PurchaseItem id; Convert.ToInt32 throws
        // FormatException otherwise.
        PurchaseItem purcha = DAO<PurchaseItem>.GetById(Convert.ToInt32(go.name));
        Name.text = "<color=#FF0000FF>" + Localization.Instance.GetText(purcha.name) + "</color>" + ": " + Localization.Instance.GetText(purcha.desc);
    }

    void PreLoadBots()
    {
        string LevelConfig = SectionManager.Instance.LevelConfigPath;
        ResManager.GetInstance().LoadStageByID(SectionManager.Instance.stageLevel.id);
        string tmpStr = SectionManager.Instance.LevelConfigPath + string.Empty;
        // The level prefab is instantiated only to read its waves, then deactivated and destroyed.
        UnityEngine.Object obj = ResManager.GetInstance().Load(tmpStr);
        GameObject go = UnityEngine.Object.Instantiate(obj) as GameObject;
        SpawnWaveConfig[] wavesConfig = go.GetComponent<TaskLevel>()._waves;

        go.SetActive(false);
        UnityEngine.Object.Destroy(go);


        // ids skips db ids already seen and botsPrefabs skips repeated paths; example: ids 1001
        // and 1002 that share one prefab path add a single entry.
        List<int> ids = new List<int>();
        for (int i = 0; i < wavesConfig.Length; i++)
        {
            for (int j = 0; j < wavesConfig[i].spawnItems.Length; j++)
            {
                int tmpId = wavesConfig[i].spawnItems[j]._dbId;
                if (!ids.Contains(tmpId))
                {
                    BotBase botBase = DAO<BotBase>.GetById(tmpId);

                    if (!botsPrefabs.Contains(botBase.szPrefabPath))
                    {
                        botsPrefabs.Add(botBase.szPrefabPath);
                    }
                    ids.Add(tmpId);
                }
            }

            // Vehicle ids share the ids list with bot ids, so an id already seen in either list is
            // skipped.
            for (int j = 0; j < wavesConfig[i].vehicleSpawns.Length; j++)
            {
                int tmpId = wavesConfig[i].vehicleSpawns[j].dbid;
                if (!ids.Contains(tmpId))
                {
                    VehicleInfo info = DAO<VehicleInfo>.GetById(tmpId);

                    if (!botsPrefabs.Contains(info.szPrefabPath))
                    {
                        botsPrefabs.Add(info.szPrefabPath);
                    }
                    ids.Add(tmpId);
                }
            }
        }

        botsCount = botsPrefabs.Count;
        StartCoroutine(LoadBotsDepAysc(botsPrefabs));
    }

    IEnumerator LoadBotsDepAysc(List<string> botsPrefabs)
    {
        // The dependency bundle is loaded only while ResManager's flag is unset, and the flag is
        // set after the load finishes.
        if (!ResManager.GetInstance().hasLoadDepBots)
        {
            Debug.Log("开始加载怪物依赖项......");
            var abcr = AssetBundle.LoadFromFileAsync(Util.DataPath + "Bots/bots_depends.ab");
            yield return abcr;
            Debug.Log("加载怪物依赖项完毕......");
            ResManager.GetInstance().hasLoadDepBots = true;
        }

        StartCoroutine(LoadBotsPrefabsAysc(botsPrefabs));
    }

    IEnumerator LoadBotsPrefabsAysc(List<string> botsPrefabs)
    {
        Debug.Log("开始预加载怪物......");

        start = true;

		curSceneBotsCount = 0;

        for (int i = 0;i <botsPrefabs.Count ; i++)
        {
            // The lower-cased path is both the bundle file name under Bots/ and the key in
            // botsBundles.
            var botABName1 = botsPrefabs[i].ToLower();
            var botPath = Util.DataPath + "Bots/" + botABName1 + ".ab";

            async = AssetBundle.LoadFromFileAsync(botPath);//开始异步加载

			yield return async;//开始等待，等待加载完

			// Keeps only the first asset listed in each bundle.
			UnityEngine.Object abc = async.assetBundle.LoadAsset(async.assetBundle.GetAllAssetNames()[0]);

            if (!ResManager.GetInstance().botsBundles.ContainsKey(botABName1))
            {
                ResManager.GetInstance().botsBundles.Add(botABName1, abc);
            }

            // Unload(false) releases the bundle but keeps the asset already loaded from it.
            async.assetBundle.Unload(false);

			// Counted even when the key already existed, so the count still reaches botsCount.
			curSceneBotsCount++;
        }

        Debug.Log("预加载怪物完毕 卸载bundle");
    }

    AssetBundle sceneDepAB;
    AssetBundleCreateRequest sceneDepABCR;
    IEnumerator LoadScenesDepAysc()
    {
        // The same flag rule applies to the scene dependency bundle, and sceneDepAB keeps it
        // referenced.
        if (!SceneManager.hasLoadScenesDep)
        {
            Debug.Log("预加载怪物完毕，开始加载场景依赖项......");
            sceneDepABCR = AssetBundle.LoadFromFileAsync(Util.DataPath + "Scenes/scenes_depends.ab");
            yield return sceneDepABCR;
            sceneDepAB = sceneDepABCR.assetBundle;
            SceneManager.hasLoadScenesDep = true;
        }
        LoadScene();
    }

    private void LoadScene()
    {
        Debug.Log("加载场景依赖项完毕，开始加载场景...");
        if (loadingSceneName != null)
        {
            string url = string.Empty;
            url = "file://" + Util.DataPath + "Scenes/" + loadingSceneName + ".ab";
            Debug.Log("URL--->>" + url);

            if (loadingSceneName != "UIScene")
            {
                // A scene already recorded in levelsHasLoaded is loaded by name; otherwise its
                // bundle is fetched first.
                if (SceneManager.levelsHasLoaded.Contains(loadingSceneName))
                {
                    UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(loadingSceneName);
                }
                else
                {
                    StartCoroutine(Download(url, loadingSceneName));
                }
            }
            else
            {
                // UIScene goes back to the held load that Update and LoadEnd release.
                _asyncOperation = Application.LoadLevelAsync("UIScene");
                _asyncOperation.allowSceneActivation = false;
            }
        }
    }

    IEnumerator Download(string url, string loadingSceneName)
    {

        // The version is the third '|' field of the first files.txt line containing the scene
        // name, or 0 if no line matches; example: a matching line a|b|7 gives 7.
        string path = Util.DataPath + "files.txt";

        string[] files = File.ReadAllLines(path);

        int version = 0;

        foreach (string filez in files)
        {
            if (filez.Contains(loadingSceneName))
            {
                version = int.Parse(filez.Split('|')[2]);
                break;
            }
        }

        Debug.Log("Download assets bundle！！！！！！！！" + url);

		// LoadFromCacheOrDownload reuses a cached bundle whose version matches and downloads it
		// otherwise.
		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		yield return www;

        if (www.error == null)
        {
            Debug.Log("下载场景成功 ，开始加载场景！！！");
            // The loaded bundle makes the scene loadable by name, and recording the name lets
            // later visits skip the download.
            AssetBundle bundle = www.assetBundle;
            AsyncOperation asy = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(loadingSceneName);
            if (!SceneManager.levelsHasLoaded.Contains(loadingSceneName))
            {
                SceneManager.levelsHasLoaded.Add(loadingSceneName);
            }
            yield return asy;
        }
        else
        {
            Debug.Log("下载失败！--->>>" + www.error);
        }
        www.Dispose();
    }

	void Update()
	{
		if (_onLoading && _asyncOperation != null)
		{
			// Passes once progress reaches the 0.9 hold point; _onLoading is cleared so LoadEnd is
			// scheduled only once.
			if (_asyncOperation.progress > 0.89f)
			{
                if (null != _audio)
                {
                    _audio.Play();
                }
				_onLoading = false;
				Invoke("LoadEnd", 1.5f);
			}
		}

        // Logs only while bot bundles remain to be loaded.
        if (async != null)
        {
            if (curSceneBotsCount != botsCount)
            {
                Debug.Log("正在加载资源：" + (async.progress));
            }
        }


        // Starts the scene dependency load after every preload has finished.
        if (start &&curSceneBotsCount == botsCount && !loadScene)
        {
            loadScene = true;
            StartCoroutine(LoadScenesDepAysc());
        }

    }

	/// <summary>
	/// Logs progress as a whole percent; example: 0.456 prints 45%.
	/// </summary>
	void OnUpdate()
	{
		if (async != null && async.progress < 1)
		{
			Debug.Log("正在加载资源：" + (int)(async.progress * 100) + "%");
		}
	}

    void LoadEnd()
    {
        _asyncOperation.allowSceneActivation = true;
    }

    /// <summary>
    /// Clears the PageManager loading flag and the static request so the next page starts fresh.
    /// </summary>
    void OnDestroy()
    {
        PageManager._inLoadingS = false;

        if (async!=null)
        {
            async = null;
        }
    }

    /// <summary>
    /// Picks one of five resource keys and makes a sprite covering the whole texture loaded by that
    /// key, with a centred pivot.
    /// </summary>
    private Sprite GetRandomLoadingBg()
    {
        Sprite result = null;

        List<string> ids = new List<string>();
        ids.Add("loading1");
        ids.Add("loading2");
        ids.Add("loading3");
        ids.Add("loading4");
        ids.Add("loading5");

        int count = ids.Count;
        if (count == 0)
        {
            return result;
        }

        int id = UnityEngine.Random.Range(0, count);

        Texture2D texture;
        byte[] bytes = FileUtil.ReadFile(ids[id]);
        texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
        texture = null;
        texture = (Texture2D)ResManager.GetInstance().Load(ids[id]);

        result = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        ids.Clear();
        ids = null;
        return result;
    }

	/// <summary>
	/// Range(0, 10) gives 0 to 9, so the key is tips00 plus that digit; example: 4 gives tips004.
	/// </summary>
	private string GetRandomBgTips()
	{
		int id = UnityEngine.Random.Range(0, 10);
		string result = "tips005";

		if (id < 10)
		{
			result = "tips00" + id;
		}
		else
		{
			result = "tips0" + id;
		}
		return result;
	}

}
