/*
 * Drives page navigation in the UI scene. Pages are created from prefabs under the main UI root
 * and recorded as PageData on _pageStack. GoPage exits the current page through PageBase.Exit and
 * pushes the new one. Back and BackToPage pop entries and either reuse a live page or rebuild a
 * destroyed one from its name and options. Pages in notDesPages are deactivated and cached instead
 * of destroyed. GoScene marks every stacked page destroyed before a scene load, and EnterUIScene
 * rebuilds from the stack on return. Popups are instantiated separately.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//页面管理器，负责所有UI的显示和切换
public class PageManager : MonoBehaviour
{
    /// <summary>
    /// GoScene only sets this; a repeated GoScene while it is true skips the reset and the scene
    /// load.
    /// </summary>
    public static bool _inLoadingS = false;
    public class PageData
    {
        public string name;
        public object[] options;
        /// <summary>
        /// True once the page object is gone or cached inactive, so returning to this entry must go
        /// through ShowNewPage with name and options.
        /// </summary>
        public bool isDestroyed;
        public PageBase page;

        public PageData(string name, object[] op = null, bool isDestroy = true, PageBase pb = null)
        {
            this.name = name;
            this.options = op;
            this.isDestroyed = isDestroy;
            this.page = pb;
        }
    }

    public bool IsInUIScene
    {
        get
        {
            return _isInUIScene;
        }
    }
    public GameObject Scence
    {
        get
        {
            if (scence == null)
            {
                // Looked up once by object name and then cached in scence; PrestrainUIAsset may
                // already have filled it.
                scence = GameObject.Find("Hero_Animation_Animator(Clone)").transform.Find("Camera").gameObject;
            }
            return scence;
        }
    }

    public TutorialPhaseBase tutorial { get; set; }

    // The top menu of the page on top of the stack (null when it has none).
    public TopMenu topMenu
    {
        get
        {
            PageData top = _pageStack.Count > 0 ? (PageData)_pageStack.Peek() : null;
            return top != null && top.page != null ? top.page.GetComponentInChildren<TopMenu>() : null;
        }
    }

    private GameObject _mainUIRoot;
    private bool _isInUIScene; //当前是否在UI界面中

    private Stack _pageStack = new Stack(); //当前显示页面栈，后退可回到前面页面
    private List<PopPageBase> _popPageArray = new List<PopPageBase>(); //当前显示弹框页面

    private GameObject scence = null;
    private PageBase _curActivePage;
    private string _curPageName;
    private string _sceneName;
    private object[] _sceneParams;
    private Dictionary<string, PageBase> _reusePages = new Dictionary<string, PageBase>();
    /// <summary>
    /// Page names whose objects are deactivated and kept in _reusePages on exit instead of
    /// destroyed.
    /// </summary>
    private List<string> notDesPages = new List<string>();

    public static PageManager Instance
    {
        get
        {
            if (GameRoot.Instance != null)
            {
                return GameRoot.Instance.pageManager;
            }

            return null;
        }
    }

    public bool Init()
    {
        notDesPages.Add("GameMainPage");
        notDesPages.Add("SelectLevelPage");
        notDesPages.Add("StorePage");
        notDesPages.Add("StoragePage");
        notDesPages.Add("MissionPage");
        notDesPages.Add("SettingPage");
        notDesPages.Add("GameMainPage");
        notDesPages.Add("SurvivalModePage");
        notDesPages.Add("WeaponReplace");
        notDesPages.Add("WeaponInfoPage");
        notDesPages.Add("WeaponSystemPage");
        notDesPages.Add("WeaponDisplayPage");
        return true;
    }

    //预加载UI资源
    private void PrestrainUIAsset(GameObject Scenes)
    {
        {
            // Keeps the first non-null Scenes given; later calls only hide the cached object
            // again.
            if (scence == null && Scenes!=null)
            {
                scence = Scenes;
            }
            if (scence != null)
            {
                scence.gameObject.SetActive(false); //隐藏主界面相机和主角
            }
        }
    }

    public object[] GetCurSceneParams()
    {
        return _sceneParams;
    }

    public string GetLoadingSceneName()
    {
        return _sceneName;
    }

    public string GetCurSceneName()
    {
        return _sceneName;
    }

    public string GetCurPageName()
    {
        return _curPageName;
    }

     public void GoPage(string pageName, params object[] options) 
    {
        // Lock checks run before the UI-scene check, so a locked page reports through
        // Booter.OnLockClick even outside the UI scene.
        if (pageName == "StorePage" && !Booter.IsStoreUnlocked)
        {
            Booter.OnLockClick("store");
            return;
        }
        else if (pageName == "MainRolePage" && !Booter.IsPlayerUpgradeUnlocked)
        {
            Booter.OnLockClick("PlayerUpgrade");
            return;
        }

        if (_isInUIScene == false
            || string.IsNullOrEmpty(pageName))
        {
            Assert.Be(false, "[PageManager] Can't GoPage When not in UIScene or page name can't be null.");
            return;
        }

        //如果将要切换的页面和原有页面是同一个，直接返回
        if (pageName == _curPageName)
        {
            return;
        }

        // Options are saved while the current page is still alive, before its exit starts.
        SaveCurPageData();

        // The current entry stays on the stack marked destroyed and the new page is pushed above
        // it, so Back can rebuild it. ShowNewPage runs in the exit callback, or at once when no
        // page is active.
        DestroyCurPage(() =>
        {
            ShowNewPage(pageName, options);
        });

        System.GC.Collect();

      
    }

    //在目标页面后面插入新页面
    public void AddPageDataWithTargetFront(PageData targetPd,PageData pd)
    {
        // Empties the stack top-first into duplicate, putting pd just before the topmost entry
        // named like targetPd, then pushes everything back in reverse. Example: bottom-to-top [A,
        // T, C] becomes [A, T, pd, C], so Back from C reaches pd and then T. Without a match,
        // targetPd and pd go on top, and [A, B] becomes [A, B, T, pd].
        List<PageData> duplicate = new List<PageData>();
        bool isAdded = false;
        while (_pageStack.Count > 0)
        {
            PageData page = (PageData)_pageStack.Pop();
            if (isAdded == false && page.name == targetPd.name)
            {
                duplicate.Add(pd);
                isAdded = true;
            }
            duplicate.Add(page);
        }

        if (isAdded == false)
        {
            Ixvovik.Log.D("AddPageDataWithTargetFront target={0} not  new={1} error",targetPd.name,pd.name);

            duplicate.Insert(0,targetPd);
            duplicate.Insert(0, pd);
        }

        Assert.Be(_pageStack.Count == 0,"AddPageDataWithTargetFront stack is not empty");

        for (int i = duplicate.Count - 1; i >= 0; i--)
           _pageStack.Push(duplicate[i]);
    }

    /// <summary>
    /// Unlike GoPage, the current page is neither saved nor exited; the new page is created and
    /// pushed above it.
    /// </summary>
    public void AddPage(string pageName, params object[] options)
    {
        if (_isInUIScene == false
            || string.IsNullOrEmpty(pageName))
        {
            Assert.Be(false, "[PageManager] Can't AddPage When not in UIScene or page name can't be null.");
            return;
        }

        //如果将要切换的页面和原有页面是同一个，直接返回
        if (pageName == _curPageName)
        {
            return;
        }

        ShowNewPage(pageName, options);
       
    }

    public void GoScene(string sceneName,params object[] options)
    {

        if (_inLoadingS == false)
        {
            _inLoadingS = true;
            // Cached and popup references are dropped, and every stacked PageData is marked
            // destroyed with its page cleared. The stacked names survive the scene change, but
            // each page is rebuilt on return.
            _reusePages.Clear();
            _popPageArray.Clear();
            GameRoot.Instance.ResumeGame();
            _isInUIScene = false;
            _sceneName = sceneName;
            _sceneParams = options;
            foreach (var v in _pageStack)
            {
                PageData pd = (PageData)v;
                pd.isDestroyed = true;
                pd.page = null;
            }
            _curActivePage = null;
            _curPageName = null;
            // sceneName itself is only stored; the scene actually loaded is LeaveGame for a return
            // to the UI scene and Loading otherwise.
            if (sceneName == "UIScene")
            {
                EventDispatcher.SendEvent("OnLeaveGame");
                StorageManager.Instance.weaponModleController.ReleaseWeaponPartDict();
                Application.LoadLevelAsync("LeaveGame");
            }
            else
            {
                StorageManager.Instance.weaponModleController.ReleaseWeaponPartDict();
                Application.LoadLevelAsync("Loading");
            }
        }
        
        System.GC.Collect();
    }

    //返回上个页面
    public void Back()
    {
        if (IsFirstPage())
        {
            return;
        }

        // WeaponDisplayPage goes back to GameMainPage through BackToPage instead of to the
        // previous entry.
        if (Instance._curPageName == "WeaponDisplayPage")
        {
            Instance.BackToPage("GameMainPage");
        }
        else if (_pageStack.Count > 1)
        {
            DestroyCurPage(() =>
            {
                // Removes the current page's entry, which DestroyCurPage has already marked
                // destroyed.
                _pageStack.Pop();

                PageData topPageData = GetTopPageData();

                // A destroyed entry is popped too, because ShowNewPage pushes a fresh PageData.
                // Otherwise the page object in the entry, such as one stacked by AddPage and never
                // exited, becomes current again.
                if (topPageData != null && topPageData.isDestroyed)
                {
                    _pageStack.Pop();

                    ShowNewPage(topPageData.name, topPageData.options);
                }
                else
                {
                    _curActivePage = topPageData.page;
                    _curPageName = topPageData.name;
                }
            });
        }
        
    }

    //后退到指定的页面
    public void BackToPage(string pageName, params object[] options)
    {
        if (IsFirstPage())
        {
            return;
        }

        DestroyCurPage(() =>
        {
            PageData targetPageData = null;
            // Pops entries, the current one first, until one named pageName comes off, always
            // leaving the bottom two. Example: with bottom-to-top [A, B, C, D, E] and pageName C,
            // the loop pops E, D and C, leaving [A, B] with C rebuilt on top; with pageName B it
            // stops at [A, B] and falls to GoPage.
            while (_pageStack.Count > 2)
            {
                PageData tempPageData = GetTopPageData(true);

                if (tempPageData.name == pageName)
                {
                    targetPageData = tempPageData;
                    break;
                }
            }

            if (targetPageData != null)
            {
                if (targetPageData.isDestroyed)
                {
                    ShowNewPage(targetPageData.name, targetPageData.options);
                }
                else
                {
                    _curActivePage = targetPageData.page;
                    _curPageName = targetPageData.name;

                }
            }
            else
            {
                // GoPage finds no current page here, so it pushes pageName straight above the
                // remaining entries.
                GoPage(pageName, options);
            }
        });
    }

    /// <summary>
    /// 进入主场景
    /// </summary>
    /// <param name="uiRoot">主场景父UI节点</param>
    /// <param name="Scenes">Scenes的父类，主场景变色灯光，摄像机的父类</param>
    public void EnterUIScene(GameObject uiRoot,GameObject Scenes)
    {
        Debug.Log("EnterUIScene");
        // Must be set before any GoPage or AddPage, which refuse to run outside the UI scene.
        _isInUIScene = true;

        PrestrainUIAsset(Scenes);
        _mainUIRoot = uiRoot;

        // An empty stack means a first entry, which starts at EnterPage with a single false
        // option; otherwise the player is returning from another scene.
        if (_pageStack.Count == 0)
        {
            //跳转启动界面
            GoPage("EnterPage",false);
        }
        else
        {
            OtherSceneEnterUIScene();
        }

    }

    private void OtherSceneEnterUIScene()
    {
        //播放音效
        UIAudioManager.Instance.PlayBgMusic(UIAudioDefs.Bg_Game);

        // _sceneParams from GoScene is read as a target page name followed by its options.
        // Example: params ["StorePage", 3] become BackToPage("StorePage", [3]).
        if (_sceneParams != null
            && _sceneParams.Length > 0)
        {
            if (_sceneParams.Length > 1)
            {
                object[] ps = new object[_sceneParams.Length - 1];
                for (int i = 1; i < _sceneParams.Length; i++)
                {
                    ps[i - 1] = _sceneParams[i];
                }
                BackToPage((string)_sceneParams[0], ps);
            }
            else
            {
                BackToPage((string)_sceneParams[0]);
            }
        }
        else
        {
            // Without a target, the top entry is popped and rebuilt by GoPage; its name cannot
            // match _curPageName, which GoScene cleared.
            PageData pd = (PageData)_pageStack.Pop();
            GoPage(pd.name, pd.options);
        }
    }

    public float GetScaleFactor()
    {
        // _mainUIRoot is set by EnterUIScene and is null before that.
        return _mainUIRoot.GetComponent<Canvas>().scaleFactor;
    }

    public PopPageBase PopPage(string popPageName, params object[] options)
    {
        // Pop pages come from a separate prefab path and are not put on _pageStack. They are also
        // not added to _popPageArray here; PushPopPage does that.
        Object prefabAsset = ResManager.GetInstance().Load(Constant.UIPopPagesPath + popPageName);
        GameObject popPageObject = Instantiate(prefabAsset) as GameObject;
        popPageObject.transform.SetParent(_mainUIRoot.transform, false);
        //关闭弹框的时候将clone去掉，以保证弹框名称和预设名称一致
        popPageObject.name = popPageName;

        PopPageBase popPage = popPageObject.GetComponent<PopPageBase>();
        popPage.Init(options);

        //播放音效
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Popup);

        return popPage;
    }

    public PopPageBase GetTopStackPopPage()
    {
        if (_popPageArray.Count > 0)
        {
            return _popPageArray[_popPageArray.Count - 1];
        }

        return null;
    }

    public void PushPopPage(PopPageBase ppb)
    {
        _popPageArray.Add(ppb);
    }

    public void PopPopPage(PopPageBase ppb)
    {
        _popPageArray.Remove(ppb);
    }
    public bool HasPopPage()
    {
        return _popPageArray.Count > 0;
    }

    public bool CloseSignPage()
    {
        // Walks from the end so that entries removed while closing do not shift ones still to be
        // visited; the result is always true.
        for (int i = _popPageArray.Count - 1; i >= 0; i--)
        {
            if (_popPageArray[i] is SignPage)
            {
                _popPageArray[i].Close();
            }
        }
        return true;
    }


    public bool ChangeLanguageRefreshLabel()
    {
        if (_mainUIRoot != null)
        {
            System.DateTime no = System.DateTime.Now;
            // The first pass includes inactive labels and the second covers only active ones, so
            // active labels reload twice; the elapsed milliseconds are logged.
            Label[] ls = _mainUIRoot.GetComponentsInChildren<Label>(true);
            for (int i = 0; i < ls.Length; i++)
            {
                ls[i].ReLoadText();
            }
            Label[] actives = _mainUIRoot.GetComponentsInChildren<Label>(false);
            for (int i = 0; i < actives.Length; i++)
            {
                actives[i].ReLoadText();
            }

            Debug.Log((System.DateTime.Now-no).TotalMilliseconds);

            return true;
        }

        // Reached only when there is no main UI root; the result is true whether or not BattleUI
        // exists.
        GameObject BattleUI = GameObject.Find("BattleUI");
        if (BattleUI != null)
        {
            System.DateTime no = System.DateTime.Now;
            Label[] ls = BattleUI.GetComponentsInChildren<Label>(true);
            for (int i = 0; i < ls.Length; i++)
            {
                ls[i].ReLoadText();
            }
            Label[] actives = BattleUI.GetComponentsInChildren<Label>(false);
            for (int i = 0; i < actives.Length; i++)
            {
                actives[i].ReLoadText();
            }
            Debug.Log((System.DateTime.Now - no).TotalMilliseconds);
        }
        return true;

    }

    private void SaveCurPageData()
    {
        if (_curActivePage != null)
        {
            PageData curPd = GetTopPageData();
            if (curPd != null)
            {
                // Options are replaced only when the page returns some; the base GetSaveOptions
                // returns null, which keeps the options the page was opened with.
                object[] options = _curActivePage.GetSaveOptions();
                if (options != null)
                {
                    curPd.options = options;
                }

            }
        }
    }

    //显示页面逻辑 针对新手教程引导
    private void ShowNewPage(string pageName, object[] options)
    {
        if (pageName == "SelectLevelPage" && StageManager.Instance.IsNewChapterUnLocked()
            && !StageManager.Instance.IsLastChapterStoryEndShowed())
        {
            int curMap = StageManager.Instance.GetNewestChapterUnLocked() - 1;
        }
        else
        {
            CreateNewPage(pageName, options);
        }
    }

    private void CreateNewPage(string pageName,object[] options)
    {
        PageBase pageB = null;
        // A page found in _reusePages is reactivated instead of instantiated, and it stays in the
        // cache for later use.
        _reusePages.TryGetValue(pageName,out pageB);
        if (pageB == null)
        {
            Object prefabAsset = ResManager.GetInstance().Load(Constant.UIPagesPath + pageName);
            GameObject pageObject = Instantiate(prefabAsset) as GameObject;
            pageObject.transform.SetParent(_mainUIRoot.transform, false);
            pageB = pageObject.GetComponent<PageBase>();
        }
        pageB.gameObject.SetActive(true);
        pageB.transform.SetAsLastSibling();
        _curPageName = pageName;

        // Init runs before Enter, and the entry is pushed only after both, with isDestroyed false
        // and the live page.
        pageB.Init(options);
        pageB.Enter();

        _pageStack.Push(new PageData(pageName, options, false, pageB));
        _curActivePage = pageB;

        if (tutorial!=null)
        {
            tutorial.OnChangePage(pageB);
        }
    }

    //销毁当前的页面
    private void DestroyCurPage()
    {
        // Immediate variant that destroys the page without the exit animation or the reuse cache,
        // then marks the top entry destroyed.
        if (_curActivePage != null)
        {
            Destroy(_curActivePage.gameObject);
            _curActivePage = null;
            _curPageName = null;
            PageData pageData = GetTopPageData();
            if (pageData != null)
            {
                pageData.isDestroyed = true;
                pageData.page = null;
            }
        }
    }

    private void DestroyCurPage(System.Action completed)
    {
        if (_curActivePage != null)
        {
            // Everything else waits for the page's exit to finish, so the caller's completed
            // action runs in that later callback.
            _curActivePage.Exit(() =>
            {
                // Reused pages are only deactivated, yet their entry is still marked destroyed, so
                // Back or BackToPage go through ShowNewPage, which finds them in _reusePages.
                if (notDesPages.Contains(_curPageName))
                {
                    if (!_reusePages.ContainsKey(_curPageName))
                    {
                        _reusePages.Add(_curPageName, _curActivePage);
                    }
                    _curActivePage.gameObject.SetActive(false);
                }
                else
                {
                    Destroy(_curActivePage.gameObject);
                }
                _curActivePage = null;
                _curPageName = null;

                PageData pageData = GetTopPageData();
                if (pageData != null)
                {
                    pageData.isDestroyed = true;
                    pageData.page = null;
                }

                if (completed != null)
                {
                    completed();
                }

            });
        }
        else
        {
            // With no active page, completed runs synchronously.
            if (completed != null)
            {
                completed();
            }
        }
        
    }

    //获得当前页面的数据
    private PageData GetTopPageData(bool isRemove=false)
    {
        // Peeks by default, pops when isRemove is set, and returns null on an empty stack.
        if (_pageStack.Count == 0)
        {
            return null;
        }

        if (isRemove)
        {
            return (PageData)_pageStack.Pop();
        }
        else
        {
            return (PageData)_pageStack.Peek();
        }
    }

    //页面栈是否为空
    private bool IsFirstPage()
    {
        return _pageStack.Count == 0;
    }

    public bool IsRootPage()
    {
        return (_curPageName == "GameMainPage" || _curPageName == "EnterPage");
    }
}
