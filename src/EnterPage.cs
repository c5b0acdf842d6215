/*
 * Drives the entry screen that comes before play. Start runs a coroutine that reads the store
 * listing page for the published version and pops an update warning when that version is newer
 * than Application.version. It also plays the logo sound and starts login after 1.5 seconds. Login
 * readies the DataStore, then loads user data at once when offline, or after a cloud-save
 * AutoLogin when online, and both paths end in NewLoginProcessCompleted. That method sends the
 * player into the tutorial stage when module 300 has no status or its int1 is 1, and otherwise
 * opens the main page.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using Ixvovik;
using SDK;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.Networking;
using LitJson;
using System.Collections.Generic;	
using UnityEngine.SceneManagement;
using DG.Tweening;

public class EnterPage : PageBase
{
	//2017-11-29  指导相关属性 
	public float MaxText = 1.5f;
	public float MinText = 1f;
	public float MoveTime = 0.5f;

    [Header("----- Dialog Box -----")]
    public GameObject DialogBox;

	//2017-11-29 新增的加速手游
	public GameObject heatbeating;

    // new server & player

    [Header("----- Start Animator -----")]
    public GameObject StartAnim;
    public GameObject StartBtn;
    public Transform starttext;

    [Header("----- For Select Login Methods -----")]
    public GameObject selectLoginMethodObj;
    public Label normalBtnTip;
    public Label faceBookBtnTip;
    public Button btnGameCenter;
    public Button btnGooglePlay;

    [Header("----- For Select Server & Play -----")]
    public GameObject selectServerObj;
    public Image serverStateSign;
    public Label serverStateTip;
    public Label serverName;
    public Sprite[] stateIcons;
    public string[] stateTips;

    // for role create
    [Header("----- For Create A New Actor -----")]
    public GameObject createActorObj;
    public InputField nameInput;

    // for download
    [Header("----- For Downloading Data -----")]
    public GameObject downloadingObj;
    public Label title;
    public Label percent;
    public Label sizeLabel;
    public Label curVersionLabel;
    public Label toVersionLabel;
    public ProgressBar downloadProgress;
    public DynamicResManager _drMng;

    //2018-04-26
    private string version;

    //2018/5/31
    private List<int> _requestIds = new List<int>();


    [Header("----- Debug Name -----")]
    private int _curServerId;
    private string _curVer;
    private string _toVer;

    private static string _gameCenterDataCash = null;

    //2018/7/9  兼容代码
    private void Start()
    {
        //2018-04-26
        StartCoroutine(download());

        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_LOGO, true);

        // Invoke finds the method by its name string, so renaming Showhb breaks this delayed start
        // without any compile error.
        Invoke("Showhb", 1.5f);
    }

    //2017-11-29 指导心跳
    private void Showhb()
    {
        OnNewPlayerSelected();
    }

    //2017-11-29 指导心跳
    IEnumerator StartGameText()
    {
        // Each pass scales the text up over MoveTime and back down when that tween completes; the
        // wait of MoveTime * 2 + 0.05 (1.05 s with the defaults) lets both tweens finish before
        // the next pass starts.
        while (true)
        {
            starttext.DOScale(new Vector3(MaxText, MaxText, MaxText), MoveTime).OnComplete(() =>
            {
                starttext.DOScale(new Vector3(MinText, MinText, MinText), MoveTime);
            });
            yield return new WaitForSeconds(MoveTime * 2 + 0.05f);
        }

    }

//2018-04-26 begin
    IEnumerator download()
    {
        WWW www = new WWW("https://play.google.com/store/apps/details?id=com.bravelio.omg");
        yield return www;
        // The pattern finds the "softwareVersion" key, skips non-word characters such as quotes
        // and a colon, and captures the digit-and-dot run as group 1; for "softwareVersion":
        // "1.4.2" it captures 1.4.2.
        if (Regex.IsMatch(www.text, "\"softwareVersion\"\\W*([\\d\\.]+)"))
        {
            version = Regex.Match(www.text, "\"softwareVersion\"\\W*([\\d\\.]+)").Groups[1].Value;
            // System.Version compares component by component, so 1.10 counts as newer than 1.9,
            // which a plain string comparison would get wrong.
            if (new Version(version) > new Version(Application.version))
            {
                HudManager.Instance.PopUpdateVersionWarnTip(()=> {
                    Application.OpenURL(
                    "https://play.google.com/store/apps/details?id=com.bravelio.omg");
                }, Localization.Instance.GetText("warn075"));
            }
        }
    }
//2018-04-26 end

    protected override void OnDestroy()
    {
        if (HttpManager.Instance != null)
        {
            // Pending HTTP requests listed in _requestIds are aborted when the page is destroyed;
            // the null check covers teardown after the manager is already gone.
            HttpManager.Instance.AbortRequests(_requestIds);
        }
    }

    public override void Init(params object[] options)
    {
        // options[0] must be a bool; only when it is false are the player tables initialized and
        // the background music stopped.
        bool loadingBackPage = (bool)options[0];
        if (!loadingBackPage)
        {
            DataStore.Instance.InitPlayerTables(); // 2016/7/8 必须加在这里
            UIAudioManager.Instance.StopBgMusic();
        }
    }

    private void OnNewPlayerSelected()
    {

        UIAudioManager.Instance.PlayBgMusic(UIAudioDefs.Bg_Game);
        // 缓存为 新玩家
        DataStore.Instance.Ready();

        // With no network the AutoLogin step is skipped and user data is initialized directly, so
        // both branches reach NewLoginProcessCompleted.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UserDataManager.Instance.InitAllUserData(null,  //成员列表初始化成功回调
    () =>
    {
        NewLoginProcessCompleted();
    });
            return;
        }

        // 从自动登录成功的方法里区分 
        CloudSaveService.Instance.AutoLogin(
    () =>
    {
        UserDataManager.Instance.InitAllUserData(null,  //成员列表初始化成功回调
() =>
{
    NewLoginProcessCompleted();
});
    });
    }

    private void NewLoginProcessCompleted()
    {
        int roleLevel = UserRoleManager.Instance.userRoleInfo.srvData.lv;
        PlayerModuleStatus mStatus = UserRoleManager.Instance.GetPlayerModuleStatus(300);
        // A missing status record is treated the same as int1 == 1 and leads to the tutorial path.
        if ((mStatus == null) || (mStatus.int1 == 1))
        {
            //2018/7/10
            if (PlayerPrefs.GetInt("FirstLogin")==0)
            {
                // The FirstLogin pref defaults to 0 and is set to 1 before posting, so the delayed
                // notification is posted only on the first pass through here.
                PlayerPrefs.SetInt("FirstLogin", 1);
                long SecondTime = 64800L;
                SniperSDKMgr.GetInstance().MyOneSignalSDK.PostNotification(Lan.lan_en, Localization.Instance.GetText("guide004"), SecondTime);
            }

            Dictionary<string, string> dic = new Dictionary<string, string>();

            UpdatePtimeService.Instance.upTime(dic,null,null,null);
            
            GlobalMiscData.TutorialPhase = TutorialPhase.TutorialShoot;
            GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;
            PageManager.PageData mainPageData = new PageManager.PageData("GameMainPage");
            PageManager.PageData weaponDisplayPage = new PageManager.PageData("WeaponDisplayPage");

            // The main page is queued ahead of the weapon display page, and CurLevelId is read
            // after SetSubLevelId so the stage-start request carries the id that results from that
            // sub-level.
            PageManager.Instance.AddPageDataWithTargetFront(mainPageData, weaponDisplayPage);

            SectionManager.Instance.SetSubLevelId(100001);

            int stageId = SectionManager.Instance.CurLevelId;
            Dictionary<string, string> extraParams = new Dictionary<string, string>();
            extraParams.Add("id", stageId + string.Empty);
            UserRoleInfo curUserInfo = UserRoleManager.Instance.userRoleInfo;
            extraParams.Add("pid", curUserInfo.srvData.id + string.Empty);
            // The stage-enter report and the scene change happen only in the server's success
            // callback; the background music below stops at once, before any reply arrives.
            StageStartService.Instance.stageStart(
                 extraParams,
                 delegate (LitJson.JsonData data)
                 {
                     SniperSDKMgr.GetInstance().gaManager.StageEnter(stageId);
                     PageManager.Instance.GoScene(GameRoot.TUTORIAL_02);
                 });

            UIAudioManager.Instance.StopBgMusic();
        }
        else
        {
            // The empty callback means the main page opens without waiting for the tutorial phase
            // refresh to finish.
            GlobalMiscData.Instance.RefreshTutorialPhaseAtLevelEnd(delegate
            {
            });
            PageManager.Instance.GoPage("GameMainPage");

        }

    }
}
