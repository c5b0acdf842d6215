/*
 * Runs the main lobby page. Init and OnEnter choose which promotion, sign-in and holiday buttons
 * to show, refresh the ad-reward button, and start the looping tweens and coroutines: city
 * background, side icons, rotating transforms, hero idle animation and countdown texts. OnExit
 * stops them again. Awake and OnDestroy pair the EventDispatcher registrations, and OnEnable and
 * OnExit pair the language-change callback. Store, billing and cloud-save actions hand work to
 * singleton managers and update the UI in their callbacks.
 */
using GameDefine;
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;

public class GameMainPage : PageBase
{
    /// <summary>
    /// Survival starts at 1, so the other modes follow as 2, 3 and 4.
    /// </summary>
    public enum GameMode
    {
        Survival = 1,
        Search,
        Cooperation,
        PvP
    }

    /// <summary>
    /// Values start at 1 and match the int that PageBtnClicked receives from the buttons: Commando
    /// is 1, Mission is 3, Store is 5, StoreBox is 6.
    /// </summary>
    public enum ButtonTag
    {
        Commando = 1,
        Debop,
        Mission,
        Friends,
        Store,
        StoreBox
    }

    private IEnumerator _moveAni;
    private IEnumerator _RankAni;

    private bool chattingAni = true;
    public float WaitTime=1f;
    public float MoveTime=0.5f;
    public Vector2 OutPsition;
    public Vector2 InPsition;

    private float _elapse;
    public float duration;

    public GameMainPage UserPage;

    private bool firstlogin = true;

    public bool _isCampaignLight;

    public Image DailyTaskRed;


    public GameObject button;
    public Material material;
    public Animator _Hero;
    public Text LimitText;

    public Transform LeftIcon;

    public Transform RightIcon;

    public GameObject _CityBg;

    public GameObject _RedIcon;

    public GameObject Libaobtn;
    public GameObject TimeLibao;

    public GameObject Qiandaobtn;

    public GameObject JieRiObj;
    public GameObject jierilibao;

    public Vector3 _postation = new Vector3(0, -0.354f, 0);
    public Vector3 _Rotation = new Vector3(85.6f, -166.9f, -166.54f);
    public Vector3 _Sclce = Vector3.one;

    public RectTransform Xueshader;
    /// <summary>
    /// True until the first Init, so the cloud-sync prompt appears only once per page instance;
    /// later Inits take the sign-in or first-login branch instead.
    /// </summary>
    private bool IsPopLoign=true;
    private float HeroAnitime = 0.1f;

    public float IconMoveTime=1f;

    /// <summary>
    /// 当前选择的关卡，考虑到切换时可能需要转换
    /// </summary>
    private StageSelect _stageSelected = StageSelect.Default;

    public Transform pos;
    public Transform pos1;
    /// <summary>
    /// Set by PopQiandao during Init, before Init reads it to choose between the Sign7PopPage popup
    /// and PushgitManager.FirstLogin.
    /// </summary>
    bool IsQianDao=false;

    public Image _dimIcon;
    public Text _Value;

    public Sprite dim, coin;

    public void PageBtnClicked(int index)
    {

        // The int is cast straight to ButtonTag. For example, 3 opens NewMissionPage. Only
        // Mission, Friends and Store navigate; any other value, including the defined Commando,
        // Debop and StoreBox tags, falls to the assert.
        switch ((ButtonTag)index)
        {
            
            case ButtonTag.Mission:
                PageManager.Instance.GoPage("NewMissionPage"); 
                break;
           
            case ButtonTag.Friends:
                PageManager.Instance.GoPage("FriendPage");
                break;
            case ButtonTag.Store:
                PageManager.Instance.GoPage("StorePageLS",1);
                break;
            default:
                Assert.Be(false, "[MainPage] Select a unknowed game mode");
                break;
        }

        // Runs whatever the tag was, moving Xueshader to pos1; OnEnable moves it back to pos.
        Xueshader.transform.position = pos1.transform.position;
    }

    /// <summary>
    /// Returns true as soon as one daily task has COMPLETE status, and false for an empty list.
    /// Init uses the result to toggle _RedIcon.
    /// </summary>
    bool RefreshTaskRed()
    {
        List<SysDailyTask> tasks = SystemTaskManager.Instance.GetDailyTask();
        for (int i = 0; i < tasks.Count; i++)
        {
            if (tasks[i].serverData.status == (int)TaskStatus.COMPLETE)
            {
                return true;
            }
        }
        return false;
    }

    public override void Init(params object[] options)
    {
        // Id 2 drives Libaobtn and id 5 drives TimeLibao. OnRefreshAchievementRed repeats the same
        // pair when that event fires.
        Libaobtn.SetActive(ShowLibaobtn(2));
        TimeLibao.SetActive(ShowLibaobtn(5));
        base.Init();
        if (UserPage != null)
        {

        }
        // If player 39 has no module-status row of type 100, a pref key is cleared and a row is
        // written with the epoch date and day count 0.
        if (DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status, "player_id", 39, "type", 100) == null)
        {
                PlayerPrefs.DeleteKey("FirseWin100103");
                Write(new DateTime(1970, 1, 1), 0);
        }
        // The epoch value serves as a sentinel for an unset date. Any other date shows the sign-in
        // button, and PopQiandao then sets IsQianDao, which the branch below reads.
        if (PushgitManager.Instance._dateTime != new DateTime(1970, 1, 1, 0, 0, 0))
        {
            Qiandaobtn.SetActive(true);
            PopQiandao();
        }
        else {
            Qiandaobtn.SetActive(false);
        }
        // The first Init offers cloud sync. Later Inits act only once the tutorial phase is past
        // Phase8_Finsih, popping the sign-in page or else calling FirstLogin.
        if (IsPopLoign) {
            SyncData();
            IsPopLoign = false;
        }
        else if (GlobalMiscData.TutorialPhase > TutorialPhase.Phase8_Finsih)
        {
            if (IsQianDao)
            {
                PageManager.Instance.PopPage("Sign7PopPage", 0);
            }
            else {
                PushgitManager.Instance.FirstLogin();
            }
        }

        CityMove();
        ReFashShengDanInfo();
        StartCoroutine(HeroAni());
        GetLibaoTime();
        if (RefreshTaskRed())
        {
            _RedIcon.gameObject.SetActive(true);
        }
        else
        {
            _RedIcon.gameObject.SetActive(false);
        }
        IsShowFreeVideo();
        // JieRiObj stays visible only while the player does not own weapon 103024, the same weapon
        // that BuyShengDan grants.
        WeaponData weapondata = StorageManager.Instance.GetWeaponData(103024);
        if (weapondata != null)
        {
            JieRiObj.SetActive(false);
        }
        else
        {
            JieRiObj.SetActive(true);
        }
    }

    public void OpenJieRilibao()
    {
        jierilibao.SetActive(true);
        // Moving the panel to the last sibling draws it above the other children of its parent.
        jierilibao.transform.SetAsLastSibling();
    }

    public void CloseJierilibao()
    {
        jierilibao.SetActive(false);
    }

    //控制城市背景的运动

    void CityMove() {
        // X moves to 100 over 15 s and then to -100 over 30 s. The Y chain takes the same 45 s and
        // restarts CityMove when it finishes, so the loop goes on until OnExit kills the tweens on
        // _CityBg.
        _CityBg.transform.DOLocalMoveX(100,15).
        OnComplete(()=> {
            _CityBg.transform.DOLocalMoveX(-100, 30);
        });
        _CityBg.transform.DOLocalMoveY(0, 15).
        OnComplete(()=> {
            _CityBg.transform.DOLocalMoveY(0, 30).
            OnComplete(()=> {
                CityMove();
            });
        });
    }


    //角色动画处理
    IEnumerator HeroAni() {
        // Runs once per frame until a hero Animator is bound. If no clone exists it instantiates
        // the prefab, so the next frame's Find locates the "(Clone)" object. Binding also waits
        // for PageManager.Scence to be non-null.
        while (_Hero == null)
        {
            GameObject obj = GameObject.Find("Hero_Animation_Animator(Clone)");
            if (obj != null)
            {
                if (PageManager.Instance.Scence != null && _Hero == null &&obj!=null )
                {
                    _Hero = obj.GetComponent<Animator>();
                    // Equips the role's primary weapon through LoadWeapon only when StorageManager
                    // holds data for that weapon id.
                    WeaponData Weapondata = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
                    if (Weapondata != null)
                    {
                        LoadWeapon(Weapondata.weaponInfo.id);
                    }
                    HeroAnitime = 5f;
                    break;
                }
            }
            else
            {
                string path = Constant.UIWidgetsPath + "Hero_Animation_Animator";
                UnityEngine.Object ob = ResManager.GetInstance().Load(path);
                GameObject monster = Instantiate(ob) as GameObject;
                monster.transform.localPosition = new Vector3(-1.05f, 0, -18.09f);
                monster.transform.localEulerAngles = new Vector3(0, -180.625f, 0);
                monster.transform.localScale = Vector3.one;
            }
            yield return new WaitForEndOfFrame();
        }
        // Random.Range with ints excludes the upper bound, so a is between 1 and 5. The loop
        // redraws until a differs from m, the previous pick, so the same idle never plays twice in
        // a row. On the first run m is 0, so any value is accepted.
        int a = UnityEngine.Random.Range(1, 6);
        while (true)
        {
            if (m != a && a != 6)
            {
                break;
            }
            else
            {
                a = UnityEngine.Random.Range(1, 6);
            }
        }
        m = a;
        // Exactly one of the bools idle1 to idle5 is left true, because every other index is
        // cleared in the loop below.
        _Hero.SetBool("idle" + a, true);
        for (int i = 1; i <= 5; i++)
        {
            if (a == i)
            {
                continue;
            }
            else
            {
                _Hero.SetBool("idle" + i, false);
            }
        }
        float ti = 10f;
        yield return new WaitForSeconds(ti);
        // Each cycle starts a fresh coroutine after 10 s instead of looping. OnDisable nulls
        // _Hero, so after re-enabling the search phase runs again.
        StartCoroutine(HeroAni());
    }

    /// <summary>
    /// Holds the last idle index chosen by HeroAni, which keeps the next pick from repeating it.
    /// </summary>
    int m = 0;

    GameObject Weaponobj;



    //角色加载武器
    public void LoadWeapon(int id, int wtype = 0)
    {
        // Tries the preview path first. If Load returns null it retries through LoadGunsUIByName
        // with the lower-cased name "weapon_<prefab_name>_ui".
        WeaponInfo weaponInfo = DAO<WeaponInfo>.GetById(id);
        string path = string.Format(Constant.UIGunPreViewPath + "weapon_{0}", weaponInfo.prefab_name + "_UI");
        GameObject go = ResManager.GetInstance().Load(path) as GameObject;
        if (go == null)
        {
            string str = "weapon_" + weaponInfo.prefab_name + "_UI";
            go = ResManager.GetInstance().LoadGunsUIByName(str.ToLower()) as GameObject;
        }
        if (go != null)
        {
            GameObject recoilGo = GameObject.Instantiate(go);
            Weaponobj = recoilGo;
            // The bone path must exist on the hero rig, because the instance is parented there
            // with worldPositionStays false, so _Rotation and _postation become offsets from the
            // hand spot.
            Transform ParentTransform = _Hero.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Right_hand_spot/GameObject");
            recoilGo.transform.SetParent(ParentTransform, false);
            // The instance's own Animator is destroyed so it does not animate separately once it
            // rides on the hero's hand.
            GameObject.Destroy(recoilGo.GetComponent<Animator>());
            recoilGo.transform.localEulerAngles = _Rotation;
            recoilGo.transform.localPosition = _postation;
            // Hides the child named gun_YY if present, then attaches the part models for this id
            // and wtype before _Sclce is applied.
            Transform shadowTransform = Weaponobj.transform.Find("gun_YY");
            GameObject obj = shadowTransform != null ? shadowTransform.gameObject : null;
            if (obj != null)
            {
                obj.SetActive(false);
            }
            StorageManager.Instance.weaponModleController.LoadWaponPartModel(id, recoilGo, wtype);
            recoilGo.transform.localScale = _Sclce;
        }
    }

    protected override void OnExit()
    {
        // Kills tweens whose target is this page, which stops the StartRotate chain since it calls
        // SetTarget(this). The background and icon loops are killed by transform separately.
        DOTween.Kill(this);
        _CityBg.transform.DOKill();
        if (LeftIcon != null && RightIcon != null)
        {
            LeftIcon.DOKill();
            RightIcon.DOKill();
        }
        if (Weaponobj != null)
        {
            // Resets the attached weapon's scale before the controller's DeletModel runs.
            Weaponobj.transform.localScale = Vector3.one;
        }
        if (StorageManager.Instance.weaponModleController!=null) {
            StorageManager.Instance.weaponModleController.DeletModel();
        }
        if (PageManager.Instance.Scence != null)
        {
            PageManager.Instance.Scence.SetActive(false);
        }
        base.OnExit();
        // Removes the RefreshUI handler that OnEnable added, so repeated enter and exit cycles do
        // not stack callbacks.
        Localization.Instance.ChangeLanguageCallBack -= RefreshUI;
        base.OnExit();
    }

    private void OnDisable()
    {
        // Clearing the cached Animator forces HeroAni to find or create the hero again on the next
        // Init.
        _Hero = null;
    }

    /// <summary>
    /// Writes the module-state row for pid 39, type 100. The date is split into year, month and day
    /// strings using the yyyy, MM and dd formats, daynum goes to Int_4, and Int_5 and Int_6 are
    /// zero. The server reply is ignored.
    /// </summary>
    public static void Write(System.DateTime dt, int daynum)
	{ 
		Dictionary<string,string> para = new Dictionary<string, string>(); 
		para.Add ("pid","39"); 
		para.Add ("type","100"); 
		para.Add ("Int_1",dt.ToString("yyyy")); 
		para.Add ("Int_2",dt.ToString("MM")); 
		para.Add ("Int_3",dt.ToString("dd")); 
		para.Add ("Int_4",daynum.ToString()); 
		para.Add ("Int_5","0"); 
		para.Add ("Int_6","0"); 
		module_state.Instance.UpdateModule_State (para, (JsonData data) => {

		});
	}

    private void PopQiandao() {
        // Does nothing when Sign7PopPage.Read returns null; otherwise the stored value must have
        // at least three '/'-separated integer parts, or Convert and the indexing will throw.
        string str=Sign7PopPage.Read();
         if(str!=null) {
        string[] timestr = str.Split('/');

        DateTime _dateTime = PushgitManager.Instance._dateTime;
        int year = Convert.ToInt32(_dateTime.ToString("yyyy"));
        int month = Convert.ToInt32(_dateTime.ToString("MM"));
        int day = Convert.ToInt32(_dateTime.ToString("dd"));
            int year1 = Convert.ToInt32(timestr[0]);
            int month1 = Convert.ToInt32(timestr[1]);
            int day1 = Convert.ToInt32(timestr[2]);
            // Compares year, month and day separately. IsQianDao becomes true if any single part
            // of the PushgitManager date is larger than the stored part.
            if (year - year1 > 0 || month - month1 > 0 || day - day1 > 0)
            {
                IsQianDao = true;
            }
            else
            {
                IsQianDao = false;
            }
        }
    }


    private void Awake()
    {
        base.OnAwake();
        // Both handlers are registered here and removed in OnDestroy, so they stay subscribed
        // while the page is only disabled.
        EventDispatcher.RegEvent("OnRefreshAchievementRed", OnRefreshAchievementRed);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI, OnRefreshUI);
    }

    private void Start()
    {
        // Reads the previous reward level id (0 if none), deletes the key, and then stores a newly
        // picked unlocked stage under the same key.
        int levelID = PlayerPrefs.GetInt("RewardModelLevel", 0);
        if (levelID != 0)
        {
            StageLevel lastReward = DAO<StageLevel>.GetById(levelID);
        }
        PlayerPrefs.DeleteKey("RewardModelLevel");

        List<StageLevel> nolockstage = StageManager.Instance.GetAllNoLockStage();
        //随机
        StageLevel reward = nolockstage[UnityEngine.Random.Range(0, nolockstage.Count - 1)];
        // Redraws while the pick equals the previous id, but stops after the second redraw, so the
        // stored level can still repeat the last one.
        int whilecount = 0;
        while (true)
        {
            whilecount++;
            if (reward.id == levelID)
            {
                reward = nolockstage[UnityEngine.Random.Range(0, nolockstage.Count - 1)];
                if (whilecount == 2)
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }
        PlayerPrefs.SetInt("RewardModelLevel", reward.id);
    }

    private void OnEnable()
    {
        Localization.Instance.ChangeLanguageCallBack += RefreshUI;
        Xueshader.transform.position = pos.transform.position;
    }

    private void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI, OnRefreshUI);
        EventDispatcher.UnRegEvent("OnRefreshAchievementRed", OnRefreshAchievementRed);
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        // RefreshData runs before RefreshUI, and the scene object is shown before the rotation and
        // icon loops start.
        RefreshData();
        RefreshUI();
        if (PageManager.Instance.Scence != null)
        {
            PageManager.Instance.Scence.SetActive(true);
        }
        StartRotate();
        IconMove();
    }

    public void IconMove()
    {
        // Left moves to 200 and back to 150, while right moves to 600 and back to 650, each step
        // lasting IconMoveTime. Only the right chain restarts IconMove, so one cycle takes twice
        // IconMoveTime.
        if (LeftIcon != null && RightIcon != null)
        {
            LeftIcon.DOLocalMoveX(200, IconMoveTime).
            OnComplete(() =>
            {
                LeftIcon.DOLocalMoveX(150, IconMoveTime);
            });

            RightIcon.DOLocalMoveX(600, IconMoveTime).
            OnComplete(() =>
            {
                RightIcon.DOLocalMoveX(650, IconMoveTime).
                OnComplete(() =>
                {
                    IconMove();
                });
            });

        }
    }

    private void PopAchievePopPage()
    {
        // Rows come ordered by status, highest first, and the whole list is passed to the popup
        // once any row has COMPLETE status.
        List<Dictionary<string, object>> lists = DataStore.Instance.Query(
        "select * from player_achivement where player_id=?" +
        "and (status=1 or status=2) order by status desc", UserRoleManager.Instance.userRoleInfo.srvData.id);

        for (int i = 0; i < lists.Count; i++)
        {
            Dictionary<string, object> maps = lists[i];
            var codes = (int)maps["status"];
            if (codes == (int)TaskStatus.COMPLETE)
            {
                PageManager.Instance.PopPage("AchievementPopPage", lists);
                break;
            }
        }
    }

    object[] OnEnterAni(bool hasCallback, params object[] options)
    {
        EnterPlay();
        return null;
    }

    private void EnterPlay()
    {
        // Stops any running move coroutine and resets _elapse, so that StartMoveAni counts up from
        // zero toward duration.
        if (_moveAni != null)
        {
            StopCoroutine(_moveAni);
        }
        _elapse = 0;
    }

    IEnumerator StartMoveAni()
    {
        while (_elapse < duration)
        {
            // Adds each frame's deltaTime until _elapse reaches duration, ending the coroutine one
            // frame after the threshold is crossed.
            _elapse += Time.deltaTime;

            yield return null;
        }
    }

    public void PopMissionPage()
    {
        PageManager.Instance.PopPage("MissionPage");
    }

    public void PopSign7PopPage()
    {
            PageManager.Instance.PopPage("Sign7PopPage");
    }

    public void StarBoxBtnClicked()
    {
    }

    protected override void OnEnterAnimationEnd()
    {
        base.OnEnterAnimationEnd();
    }

    private void RefreshData()
    {
        _isCampaignLight = false;
    }

    private void RefreshUI()
    {

        // Advertising row 6 sets the reward label: the gem amount with the dim sprite when gem is
        // above 0, otherwise the gold amount with the coin sprite.
        Advertising ad = DAO<Advertising>.GetById(6);
        if (ad.gem > 0)
        {
            _dimIcon.sprite = dim;
            _Value.text = "+ " + ad.gem;
        }
        else
        {
            _dimIcon.sprite = coin;
            _Value.text = "+ "+ad.gold;
        }
        // When the video ad is ready, materials are cleared. Otherwise the countdown starts and
        // the shared material is applied to the button and icon.
        if (AdvertisingManager.Instance.IsRefreshVideoAdvertisiment(AdvertisementType.MainPageExcitation))
        {
            button.GetComponent<Image>().material = null;
            _dimIcon.GetComponent<Image>().material = null;
        }
        else
        {
            ShowVideoTime();
            button.GetComponent<Image>().material = material;
            _dimIcon.GetComponent<Image>().material = material;
        }
    }

    /// <summary>
    /// Event callback wrapper registered in Awake; it returns null because no result is sent back.
    /// </summary>
    private object[] OnRefreshUI(bool hasCallback, params object[] options)
    {
        RefreshUI();
        return null;
    }
    private object[] OnRefreshAchievementRed(bool hasCallback, params object[] options)
    {
        Libaobtn.SetActive(ShowLibaobtn(2));
        TimeLibao.SetActive(ShowLibaobtn(5));
        return null;
    }

    public void TempAchieveBtnClick()
    {
        // Unlike PopAchievePopPage, this opens the popup with the query result whatever the row
        // statuses are.
        List<Dictionary<string, object>> lists = DataStore.Instance.Query(
        "select * from player_achivement where player_id=?" +
        "and (status=1 or status=2) order by status desc", UserRoleManager.Instance.userRoleInfo.srvData.id);

        PageManager.Instance.PopPage("AchievementPopPage", lists);
    }

    public void addDiamond()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("playerId", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        dic.Add("Money", "30");
        dic.Add("MoneyType", "diamond");
        // Asks the server to add 30 diamond for the current player; the reply callback is empty.
        CustomAddG.Instance.CustomAdd(dic,(JsonData data) =>
        {
        });

    }
    public void Sign7Preview()
    {
        PageManager.Instance.PopPage("Sign7PopPage",Sign7Mode.show);
    }

    public void OnEnterWeaponInfoPage()
    {
        PageManager.Instance.GoPage("WeaponInfoPage");
    }

    public void OnEnterDisCountInfoPage()
    {
      PageManager.Instance.GoPage("DisCountWeaponPopPage");
    }

    public void AttackBtnClicked()
    {
        // The selected stage is logged and turned into a sub-level id before the global buffs are
        // cleared and the next page opens.
        int chapter = _stageSelected.cIndex;
        int levelInChapter = _stageSelected.lIndex;
        LevelType type = _stageSelected.lType;
        ChapterType diffculty = _stageSelected.cType;
        Log.D("[SelectLevelPage]StageId: Chapter:{0}, Level:{1}, LevelType:{2}, Diffculty:{3}",
                chapter, levelInChapter, type, diffculty);
        SectionManager.Instance.SetSubLevelId(StageManager.Instance.GetStageLevelIdWithStageSelect(_stageSelected));
        PVEGameManager.Instance.ClearGlobalBuff();
        SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIEnter;
        StageSelect _stageSelect1 = new StageSelect(1, ChapterType.Normal, 1, LevelType.Normal);
        StageLevel _pveStageLevel = DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where chapter_id={0} and stage_no={1}", _stageSelect1.cIndex, _stageSelect1.lIndex));

        PageManager.Instance.GoPage("WeaponDisplayPage");
        Xueshader.transform.position = pos1.transform.position;
    }

    public void ShopCoinPage()
    {
        PageManager.Instance.GoPage("StorePageLS",0);

    }
    public void ShopJewelPage()
    {
        PageManager.Instance.GoPage("StorePageLS", 1);
    }


    //弹出礼包    
    Vector3 v3 = new Vector3(-800, -130, 0);
    /// <summary>
    /// Sends the close event first, so any open PackagePopPage is closed before the new one opens
    /// at v3 with this promotion id. SetTime then records the id with PushgitManager.
    /// </summary>
    public void poplibao(int id) {
        EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");
        PageManager.Instance.PopPage("PackagePopPage", id, v3,false);
        PushgitManager.Instance.SetTime(id);
       
    }

    public float time = 0.5f;
    public float WaiteTime=0.5f;
    public void StartRotate() {
        // Tweens the current _rotate entry to angles around Y over time, snaps it to zero, and
        // holds it there for WaiteTime with a zero-to-zero tween. It then moves to the next index,
        // wrapping to 0 at the end, so _rotate must not be empty.
        DOTween.To(() => _rotate[index].eulerAngles, temp => _rotate[index].eulerAngles = temp, new Vector3(0, angles, 0), time).SetTarget(this).OnComplete(() =>
        {
            _rotate[index].eulerAngles = new Vector3(0, 0, 0);
            DOTween.To(() => _rotate[index].eulerAngles, temp => _rotate[index].eulerAngles = temp, new Vector3(0, 0, 0), WaiteTime).SetTarget(this).OnComplete(() =>
            {
                index++;
                if (index == _rotate.Length)
                {
                    index = 0;
                }
                StartRotate();
            });
        });
    }

    public void DailTaskRedCtrl()
    {
        // Hidden first, then shown only if some daily task has COMPLETE status, so an empty task
        // list leaves it hidden.
        DailyTaskRed.gameObject.SetActive(false);
        List<SysDailyTask> tasks = SystemTaskManager.Instance.GetDailyTask();
        for (int i = 0; i < tasks.Count; i++)
        {
            if (tasks[i].serverData.status == (int)TaskStatus.COMPLETE)
            {
                DailyTaskRed.gameObject.SetActive(true);
                break;
            }
        }
    }

    public void PopAtm() {
        ATMManager.Instance.PopATM();
    }

    public void PlayVideo() {
        if (AdvertisingManager.Instance.IsRefreshVideoAdvertisiment(AdvertisementType.MainPageExcitation))
        {
            // The reward callback shows the gold and gem amounts and restarts the countdown. The
            // material is applied straight away, before the callback runs.
            AdvertisingManager.Instance.PlayRefreshVideoAdvertisiment(AdvertisementType.MainPageExcitation, (AddMoney money) => {
                AddMoney _money = money;
                PageManager.Instance.PopPage("NewAchievementsPopPage", _money.Gold, _money.Gem);
                ShowVideoTime();
            });
            button.GetComponent<Image>().material = material;
            _dimIcon.GetComponent<Image>().material = material;
        }
        else
        {
            SimplePopPage.Options op = new SimplePopPage.Options();
            op.style = SimplePopPage.Style.OneBtn;
            op.title = string.Empty;
            op.content = Localization.Instance.GetText("download009");
            op.tipMBtn = Localization.Instance.GetText("Equip014");
            op.actionMBtn = () =>
            {

            };
            HudManager.Instance.PopSimplePopView(op);
        }
    }

    public GameObject _FreeVideoIcon;

    public Text _VideoTime;

    private float videotime;

    private Coroutine IEVideoTime;

    public void ShowVideoTime()
    {
        // Stops the previous countdown before starting a new one from the ad's current delay.
        if (IEVideoTime != null)
        {
            StopCoroutine(IEVideoTime);
        }
        videotime = AdvertisingManager.Instance.getAdvertisingDelayTime(AdvertisementType.MainPageExcitation);
        IEVideoTime = StartCoroutine(ShowVideoTimeIE(videotime));
    }

    IEnumerator ShowVideoTimeIE(float t) {
        // While the delay is positive, the label is updated every second by a chained coroutine.
        // Once it reaches zero, the label waits one more second, refreshes the UI, and shows the
        // task4 text.
        if (AdvertisingManager.Instance.getAdvertisingDelayTime(AdvertisementType.MainPageExcitation) > 0)
        {
            _VideoTime.text = GetTime(AdvertisingManager.Instance.getAdvertisingDelayTime(AdvertisementType.MainPageExcitation));
            yield return new WaitForSeconds(1);
            StartCoroutine(ShowVideoTimeIE(AdvertisingManager.Instance.getAdvertisingDelayTime(AdvertisementType.MainPageExcitation)));
        }
        else {
            yield return new WaitForSeconds(1);
            RefreshUI();
            _VideoTime.text = Localization.Instance.GetText("task4");
        }
    }

    public void IsShowFreeVideo() {
        if (AdvertisingManager.Instance.IsHaveFreeStoreVideo())
        {
            _FreeVideoIcon.SetActive(true);
        }
        else {
            _FreeVideoIcon.SetActive(false);
        }
    }

    public bool ShowLibaobtn(int ID) {
        // For id 5, the presence of the key "pt.id==5" alone hides the button, without any
        // database lookup.
        if (ID == 5)
        {
            if (PlayerPrefs.HasKey("pt.id==5"))
            {
                return false;
            }
        }
        
        int id = ID;
        promotion pt = DAO<promotion>.GetById(id);
        int weaponid = 0;
        List<WeaponInfo> weaponinfos = new List<WeaponInfo>();
        weaponinfos = DAO<WeaponInfo>.GetInfosWithSql(string.Format("select * from WeaponInfo where type_desc={0}", 0));
        List<PurchaseItem> PurchaseItems = new List<PurchaseItem>();
        PurchaseItems = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
        //去除掉不在商店出现的枪
        PurchaseItems.RemoveAll(p => p.shop_type!=1);
        // Keeps only the first N weapons, where N is the number of purchase items with shop_type
        // 1, so the weapon list must have at least N entries.
        weaponinfos.RemoveRange(PurchaseItems.Count,weaponinfos.Count- PurchaseItems.Count);
        if (pt.weapon == 1)
        {
            int newchapterint=StageManager.Instance.GetNewestChapterUnLocked();
            weaponinfos.RemoveAll(p => DAO<PurchaseItem>.GetById(p.id).price_type == 1);
            // The thousands digit of the purchase id must equal the newest unlocked chapter. For
            // example, id 103024 gives 3024 / 1000 = 3, matching chapter 3.
            weaponinfos.RemoveAll(p => DAO<PurchaseItem>.GetById(p.id).id % 10000 / 1000 != newchapterint);
            weaponinfos.RemoveAll(p => p.s_type == 3);
            weaponinfos.RemoveAll(p =>p.id==102522);
            weaponinfos.RemoveAll(p => p.id==103024);
        }
        else if (pt.weapon == 2)
        {
            // Removes weapons that are unlocked and have an unlock type other than NoType.
            weaponinfos.RemoveAll(p => StoreManager.Instance.IsLockPurchase(p.id).islock == false && StoreManager.Instance.IsLockPurchase(p.id).UnlockType!= UnLockType.NoType);
            weaponinfos.RemoveAll(p => p.id==103024);
        }
        // Bubble sort by fire in ascending order. The >= comparison swaps equal neighbours too,
        // and the last element ends up holding the highest fire value.
        for (int i = 0; i < weaponinfos.Count; i++)
        {
            for (int j = 0; j < weaponinfos.Count - i - 1; j++)
            {
                if (weaponinfos[j].fire >= weaponinfos[j + 1].fire)
                {
                    WeaponInfo weapontemp = weaponinfos[j + 1];
                    weaponinfos[j + 1] = weaponinfos[j];
                    weaponinfos[j] = weapontemp;
                }
            }
        }
        if (weaponinfos.Count != 0)
        {
            weaponid = weaponinfos[weaponinfos.Count - 1].id;
        }
        else {
            weaponid = 0;
        }

        // Returns true, so the button shows, only when the player does not own the chosen weapon.
        // With no candidates, weaponid 0 is checked.
        WeaponData weapondata = StorageManager.Instance.GetWeaponData(weaponid);
        if (weapondata != null)
        {
            return false;
        }
        else {
            return true;
        }

    }

    public void GetLibaoTime() {
        StartCoroutine(ChangeLimitTime());
    }

    IEnumerator ChangeLimitTime() {
        // Covers a 172800 s (two-day) window. Above it the countdown parent is hidden. Otherwise
        // it shows the rest and ticks every second. For example, TimeLimit 100000 leaves 72800 s,
        // shown as "20: 13: 20".
        if (AdvertisingManager.Instance.TimeLimit > 60*60*24*2)
        {
            LimitText.transform.parent.gameObject.SetActive(false);
        }
        else {
            LimitText.text = GetTime(60 * 60 * 24*2 - AdvertisingManager.Instance.TimeLimit);
            yield return new WaitForSeconds(1);
            StartCoroutine(ChangeLimitTime());
        }
    }

    public static string GetTime(float time)
    {
        // Convert.ToInt32 rounds the float to an int number of seconds. Days end up in
        // TimeSpan.Days, while hour holds only the hour part.
        TimeSpan timespan = new TimeSpan(0, 0, Convert.ToInt32(time));
        string timestr = string.Empty;
        int hour = timespan.Hours;
        int minute = timespan.Minutes;
        int second = timespan.Seconds;
        // For more than 86400 s, 24 is added to the hours. For example, 90000 s gives 1 day and 1
        // hour, shown as "25: 00: 00".
        if (time > 60 * 60 * 24) {
            hour += 24;
        }

        if (hour > 0)
        {
            string ghour = hour.ToString().Length == 1 ? "0" + hour : hour.ToString();
            string gminute = minute.ToString().Length == 1 ? "0" + minute : minute.ToString();
            string gsecond = second.ToString().Length == 1 ? "0" + second : second.ToString();
            timestr = ghour + ": " + gminute + ": " + gsecond;
        }
        // Under an hour the result has a fixed "00:" prefix. For example, 125 s gives "00:02: 05"
        // and 7 s gives "00:00:07".
        if (hour == 0 && minute > 0)
        {
            string gminute = minute.ToString().Length == 1 ? "0" + minute : timespan.Minutes.ToString();
            string gsecond = second.ToString().Length == 1 ? "0" + second : timespan.Seconds.ToString();
            timestr = "00:" + gminute + ": " + gsecond;
        }
        if (hour == 0 && minute == 0)
        {
            string gsecond = timespan.Seconds.ToString().Length == 1 ? "0" + timespan.Seconds : timespan.Seconds.ToString();
            timestr = "00:00:" + gsecond;
        }
        return timestr;
    }

    public float angles;
    public Transform[] _rotate;
    int index = 0;

    public void BuyShengDan() {
        promotion pt = DAO<promotion>.GetById(9);

        // After a successful purchase, the promotion's diamond and gold amounts and weapon 103024
        // are reported to PromotionService. The server reply then updates the holiday button,
        // closes the panel, and sends refresh events.
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(pt.google_play, () => {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("playerId", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
                dic.Add("diamond", pt.diamond.ToString());
                dic.Add("gold", pt.gold.ToString());
                dic.Add("weapon", 103024.ToString());
                PromotionService.Instance.PromotionPurchase(dic, (JsonData data) =>
                {
                    WeaponData _weapondata = StorageManager.Instance.GetWeaponData(103024);
                    if (_weapondata != null)
                    {
                        JieRiObj.SetActive(false);
                    }
                    else
                    {
                        JieRiObj.SetActive(true);
                    }
                    jierilibao.SetActive(false);
                    EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                    EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                    EventDispatcher.SendEvent(DataEventDef.Data_GoldChanged);
                    PageManager.Instance.PopPage("NewAchievementsPopPage", true, pt.diamond, pt.gold, 103024);
                    EventDispatcher.SendEvent("OnRefreshAchievementRed");
                });
            });
        // The analytics click is logged with the promotion name as soon as Buy is called, before
        // the purchase result arrives.
        SDK.SniperSDKMgr.GetInstance().gaManager.GiftClick(pt.name);                
    }

    public Text YuanJia;

    public Text Xianjia;

    public Text ZheKou;

    public Text zhekou2;

    public void ReFashShengDanInfo() {
        promotion pt = DAO<promotion>.GetById(9);

        CurlanguageS lanuage = Localization.Instance._curl;
        float Xianjianum = 0;
        float yuanjiannum = 0;
        float usdnum=0;
        // Simplified Chinese shows ¥ with the CNY and initialprice fields. The other listed
        // languages show $ with USD and Initial. Any other language only appends Initial to
        // YuanJia's existing text.
        switch (lanuage)
        {
            case CurlanguageS.ch_s:
                string cny = pt.CNY.ToString();
                Xianjia.text = "¥";
                string Initial = pt.initialprice.ToString();
                YuanJia.text = "¥";
                Xianjianum = pt.CNY;
                YuanJia.text += pt.initialprice;
                Xianjia.text += pt.CNY;
                yuanjiannum = pt.initialprice;
                usdnum = pt.CNY;
                break;
            case CurlanguageS.ch_t:
            case CurlanguageS.en:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.jp:
            case CurlanguageS.es:
            case CurlanguageS.pt:
            case CurlanguageS.be:
                string usd = pt.CNY.ToString();
                Xianjia.text = "$";
                string initial = pt.initialprice.ToString();
                YuanJia.text = "$";
                Xianjianum = pt.USD;
                YuanJia.text += pt.Initial;
                Xianjia.text += pt.USD;
                yuanjiannum = pt.Initial;
                usdnum = pt.USD;
                break;
            default:
                YuanJia.text += pt.Initial;
                break;
        }
        if (pt.discount > 0)
        {
            // The percent off is 100 minus the truncated price ratio. For example, 4.99 / 9.99 =
            // 0.4995, which gives 49 and a label showing 51%.
            float chugenumber = usdnum / yuanjiannum;
            int number = 100 - (int)(chugenumber * 100);
            ZheKou.text = string.Format(Localization.Instance.GetText("Equip024"), number + "%");
            zhekou2.text = string.Format(Localization.Instance.GetText("Equip024"), number + "%");
        }
        
    }

    private void LoadData()
    {
        // The confirm action starts the cloud load and hides the wait view after a 30 s delay; the
        // cancel action is empty.
        HudManager.Instance.PopTwoBtnCustom(() =>
        {
            CloudSaveService.Instance.LoadDate();
            HudManager.Instance.HideWaitViewDelay(30);
        }, () => {

        }, "warn001", "set020", "energy4", "Equip014");

    }

    public void SyncData()
    {
        // The prompt appears only when the network is reachable, the SDK is logged in and
        // auto-save is off. Its first button leads to LoadData and its second to SaveData, each
        // with its own confirmation.
        if (Application.internetReachability != NetworkReachability.NotReachable&&SDK.SniperSDKMgr.GetInstance().IsLogin&& !CloudSaveService.Instance._IsAutoSave)
        {
            HudManager.Instance.PopTwoBtnCustom(() =>
            {
                LoadData();
                }, () => {
                    SaveData();
            }, "warn001", "set019", "set021", "set018");
        }

    }

    private void SaveData()
    {
        // The confirm action starts a manual cloud save and hides the wait view after a 30 s
        // delay; the cancel action is empty.
        HudManager.Instance.PopTwoBtnCustom(() =>
        {
            CloudSaveService.Instance.ManualSaveDate();
            HudManager.Instance.HideWaitViewDelay(30);
        }, () => {
        }, "warn001", "set022", "energy4", "Equip014");
    }
}
