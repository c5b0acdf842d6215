/*
 * Drives the level-selection screen: it chooses which stage is selected, shows one of four mode
 * panels, and starts a battle through the stage-start services. Init runs first and may fix the
 * stage selection or flag a newly unlocked chapter. OnEnter then resolves `_stageSelected` and
 * `_stageLevel`, registers the page's event handlers, and uses EnterModel to pick ClickThread,
 * ClickRewardModel or ClickBlackListModel. Other widgets talk to the page through string-keyed
 * EventDispatcher events, and their handlers read or overwrite the shared selection fields. A
 * battle button leads through the fire-power check in OnAttackClickWithPowerCacle to
 * AttackBtnClicked and EnterBattle, which fades `_Mask` in and then loads the stage's scene.
 */
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
using LitJson;
using FrameWork.Commercialization;

public class SurvivalModePage : PageBase
{
    /// <summary>
    /// Entry reason passed to StageManager.GetLastStageSelectedWithEnterMode when OnEnter
    /// recomputes the selection. Init sets it to NewChapterUnLocked, and AttackBtnClicked sets it
    /// to UIBack before leaving for battle.
    /// </summary>
    public enum EnterMode
    {
        None = 0,
        UIEnter = 1,
        UIBack = 2,
        BattleBackFail = 3,
        BattleBackWinNoNewUnlock = 4,
        BattleBackWinNewUnlock = 5,
        RaidBack = 6,
        NewChapterUnLocked = 7,
    }

    public Button raidButton;
    [SerializeField]
    public SurvivalModePageWidget _levelChapterWidget; // 中间章节widget
    private List<Chapter> _chapterList;
    public Text BattleDes;
    private StageLevel _stageLevel;
    public GameObject _content;
    public GameObject LevelSelection;
    int skillweight;
    int stageweight;
    public StageSelect _stageSelected = StageSelect.Default;
    /// <summary>
    /// Static, so the value outlives this page instance and is still set when the page is built
    /// again after a battle scene.
    /// </summary>
    public static EnterMode enterMode = EnterMode.UIEnter;
    public static bool IsFirstEnter = true;
    private int Battle_cost = 6;
    public float MoveTime = 0.5f;
    public float MoveX = -650f;
    bool IsEnterStage;
    public LevelInfoWidget infowidget;
    public MSClicked[] Msc;
    public GameObject jiaoxue;

    public UnityEngine.UI.Image _Mask;

    /// <summary>
    /// Written by the LogIndex event and read by RightBtn; 0–2 call the propbtn methods and 3 calls
    /// StageBtn, which puts it back to 3.
    /// </summary>
    public static int pos = 3;

    /// <summary>
    /// Mode chosen on entry: 0 ClickThread, 1 ClickRewardModel, any other value
    /// ClickBlackListModel. Each of those methods writes it again, and ClickDaliyTaskModel writes
    /// 0.
    /// </summary>
    public static int EnterModel = 0;
    /// <summary>
    /// Filled one entry at a time by the "SurvivalModePage_AddList" event and emptied by
    /// "SurvivalModePage_ClierList". Whichever entry is active last supplies the chapter id in
    /// ReturnChapterid and ClickBlackListModel.
    /// </summary>
    public List<StageMSChangeCtrl> SMSC = new List<StageMSChangeCtrl>();

    //视频
    public Button _Video;
    public Material blackorwhite;
    /// <summary>
    /// Cleared by Init when the caller passes an explicit StageSelect, so OnEnter keeps that
    /// selection instead of asking StageManager for the last one.
    /// </summary>
    private bool IsNeedRefashStageselect = true;
    /// <summary>
    /// True while `_Video` shows its normal colours; PlayVideo uses it to decide between playing an
    /// ad and showing the unavailable popup.
    /// </summary>
    private bool isVideoButton = true;

    //动画
    public Animator animator;
    /// <summary>
    /// StartRotate spins the current transform to 720 degrees on Y (two full turns) over `time`
    /// seconds, then waits `WaiteTime` seconds before moving to the next.
    /// </summary>
    private float angles = 720f;
    private float time = 0.5f;
    private float WaiteTime = 0.5f;
    private int initima = 0;
    /// <summary>
    /// Index into `_rotate` of the transform StartRotate is animating; it wraps back to 0 after the
    /// last one.
    /// </summary>
    private int a = 0;
    public Transform[] _rotate;
    private bool IsFirst = true;
    private bool IsEnterCan = true;

    //奖励
    public Text VideoAwrd;
    public Image VideoIcon;
    public Sprite coin;
    public Sprite jewel;

    //三种模式的状态
    private int IsZhuXian = 0;
    public GameObject ZhuXianObj;
    public GameObject ShangJinObj;
    public GameObject BlackList;

    //控制Model
    public RewardModel Rm;
    public StageAniCtrl Sac;
    public BlacklistModel blacklistmodel;
    private bool PropIsMove = true;
    /// <summary>
    /// Used as the DOTween duration in seconds for panel slides, so a larger value means a slower
    /// slide.
    /// </summary>
    public float StageMoveSpeed = 0.5f;
    /// <summary>
    /// Its local x is where every mode panel slides to when shown; hidden panels are parked at x
    /// 1260.
    /// </summary>
    public Transform ModelPos;
    public DaliyTaskLevelInfo taskLevelInfo;
    public GameObject[] gameObjects;

    private bool IsCanRefush = true;

    /// <summary>
    /// Only when the tutorial phase is TutorialBlackListMode, TutorialReMode or TutorialBattle does
    /// it ask GlobalMiscData to move the phase on. The callback opens the UI tutorial unless the
    /// new phase is TutorialSkillThird.
    /// </summary>
    void Start()
	{
        if (GlobalMiscData.TutorialPhase == TutorialPhase.TutorialBlackListMode || GlobalMiscData.TutorialPhase == TutorialPhase.TutorialReMode || GlobalMiscData.TutorialPhase == TutorialPhase.TutorialBattle)
        {
            GlobalMiscData.Instance.RefreshTutorialPhaseAtLevelEnd(() =>
            {
                if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillThird)
                {
                    TutorialManager.CreateUITutorial();
                }
            });
        }
    }

    /// <summary>
    /// Handler for "SurvivalModePage_OpenOrCloseEnable": the first argument must be a bool, and it
    /// is copied to Sac.IsDrag; returns null.
    /// </summary>
    object[] OpenOrCloseTuodong(bool b, params object[] obj)
    {
        Sac.IsDrag = (bool)obj[0];
        return null;
    }

    /// <summary>
    /// Must run before OnEnter. A StageSelect given as `options[0]` is kept for OnEnter; with no
    /// options it checks whether a new chapter story should be shown automatically.
    /// </summary>
    public override void Init(params object[] options)
	{
        base.Init();
        Sac.IsDrag = true;
        if (initima==0)
        {
            initimage();
        }
        // The cast throws if `options[0]` is not a StageSelect.
        if (options != null && options.Length >= 1)
        {
            _stageSelected = (StageSelect)options[0];
            IsNeedRefashStageselect = false;
        }
        else
        {
            if (StageManager.Instance.IsNewChapterUnLocked() && (!StageManager.Instance.IsNewestChapterStoryStartShowed()))
            {
                int newestChapterID = StageManager.Instance.GetNewestChapterUnLocked();
                // Only chapters after the first qualify. The saved sign makes this fire once per
                // chapter, so a second visit with chapter 2 already signed leaves enterMode
                // unchanged.
                if (newestChapterID > 1 && (!LocalDataManager.Instance.GetStoryAutoNewChapterSign(newestChapterID)))
                {
                    enterMode = EnterMode.NewChapterUnLocked;
                    LocalDataManager.Instance.SaveStoryAutoNewChapterSign(newestChapterID, true);
                }
            }
        }
        // Loads every Chapter row whose id is below 7.
        _chapterList = DAO<Ixvovik.Chapter>.GetInfosWithSql("select * from Chapter where id<7");
        StartRotate();
        // Starts `_Mask` fully transparent and hidden, so the fade in EnterBattle begins from
        // alpha 0.
        Color c = _Mask.color;
        c.a = 0;
        _Mask.color = c;
        _Mask.gameObject.SetActive(false);
        // Keeps an open PackagePopPage drawn above this page by moving it to the end of its
        // parent's children.
        GameObject go = GameObject.Find("PackagePopPage");
        if (go != null)
        {
            go.transform.SetAsLastSibling();
        }
        ReafashVideo();
    }

    /// <summary>
    /// Ad id 7 sets the button's look: a null material gives the normal image, and `blackorwhite`
    /// greys out the button and its first child; `isVideoButton` follows the result.
    /// </summary>
    private void ReafashVideo()
    {
        if (AdvertisingManager.Instance.IsPlayVideo(DAO<Advertising>.GetById(7)))
        {
            _Video.transform.GetComponent<Image>().material = null;
            _Video.transform.GetChild(0).transform.GetComponent<Image>().material = null;
            isVideoButton = true;
        }
        else
        {
            _Video.transform.GetComponent<Image>().material = blackorwhite;
            _Video.transform.GetChild(0).transform.GetComponent<Image>().material = blackorwhite;
            isVideoButton = false;
        }
    }

    //视频按妞
    public void PlayVideo()
    {
        // Greys the button before the ad plays, so a second tap meanwhile gets the popup. The ad
        // callback then restores the state through ReafashVideo and shows the gold and gem from
        // the returned AddMoney.
        if (isVideoButton)
        {
            _Video.transform.GetComponent<Image>().material = blackorwhite;
            _Video.transform.GetChild(0).transform.GetComponent<Image>().material = blackorwhite;
            isVideoButton = false;
            AdvertisingManager.Instance.PlayVideoAdvertisiment(AdvertisementType.TaskPageExcitation, (money) =>
            {
                ReafashVideo();
                AddMoney backWindow = money;
                PageManager.Instance.PopPage("NewAchievementsPopPage", new object[] { backWindow.Gold, backWindow.Gem });
                EventDispatcher.SendEvent(DataEventDef.Data_DiamondChanged);
            });
        }
        else
        {
            // One-button notice using localized text; the button's action is empty, so it only
            // closes the notice.
            SimplePopPage.Options verify = new SimplePopPage.Options();
            verify.style = SimplePopPage.Style.OneBtn;
            verify.title = string.Empty;
            verify.content = Localization.Instance.GetText("download009");
            verify.tipMBtn = Localization.Instance.GetText("Equip014");
            verify.actionMBtn = () =>
            {
            };
            HudManager.Instance.PopSimplePopView(verify);
        }
    }

    private void initimage()
    {
    }

    /// <summary>
    /// OnDisable removes five of these seven handlers; "LogIndex" and "ChangeWeightInfo" are
    /// removed in OnDestroy instead.
    /// </summary>
    void OnEnable()
    {
        EventDispatcher.RegEvent("SurvivalModePage_CloseDown", CloseDown);
        EventDispatcher.RegEvent("sendstage", sendstage);
        EventDispatcher.RegEvent("LogIndex", LogIndex);
        EventDispatcher.RegEvent("ChangeWeightInfo", ChangeWeightInfo);
        EventDispatcher.RegEvent("SurvivalModePage_ZhuXianChanged", ZhuXianChanged);
        EventDispatcher.RegEvent("SurvivalModePage_ClickDaliyTaskEvent", ClickDaliyTaskEvent);
        EventDispatcher.RegEvent("SurvivalModePage_OpenOrCloseEnable", OpenOrCloseTuodong);
    }

    //收起关节页
    public void CloseStageWeapon()
    {
        EventDispatcher.SendEvent("CloseStageWeapon");
    }

    void OnDisable()
    {
        EventDispatcher.UnRegEvent("SurvivalModePage_ClickDaliyTaskEvent", ClickDaliyTaskEvent);
        EventDispatcher.UnRegEvent("SurvivalModePage_OpenOrCloseEnable", OpenOrCloseTuodong);
        EventDispatcher.UnRegEvent("SurvivalModePage_CloseDown", CloseDown);
        EventDispatcher.UnRegEvent("sendstage", sendstage);
        EventDispatcher.UnRegEvent("SurvivalModePage_ZhuXianChanged", ZhuXianChanged);
    }

    //动画
    public void StartRotate()
    {
        // Both tweens target `this`, so DOTween.Kill(this) in OnExit stops the chain. The second
        // tween goes from 0 to 0 and only spends `WaiteTime` before the index advances and the
        // method calls itself again.
        DOTween.To(() => _rotate[a].eulerAngles, (temp) => _rotate[a].eulerAngles = temp, new Vector3(0, angles, 0), time).SetTarget(this).OnComplete(() =>
        {
            _rotate[a].eulerAngles = new Vector3(0, 0, 0);
            DOTween.To(() => _rotate[a].eulerAngles, (temp) => _rotate[a].eulerAngles = temp, new Vector3(0, 0, 0), WaiteTime).SetTarget(this).OnComplete(() =>
            {
                //图0>图1
                a++;
                // With three transforms the index runs 0, 1, 2, 0, …
                if (a == _rotate.Length)
                {
                    a = 0;
                }
                StartRotate();
            });
        });
    }

    public void Enter()
    {
        // Re-runs the per-entry setup that OnEnter does, without recomputing the selection, and
        // ends by showing the ZhuXian panel through ClickThread.
        Sac.Enter();
        Rm.Init();
        for (int i = 0; i < SMSC.Count; i++)
        {
            for (int j = 0; j < SMSC[i].msc.Length; j++)
            {
                // Slot 3 of each `msc` array is left out here; ShowLibao alone turns that slot on.
                if (j == 3)
                {
                    continue;
                }
                SMSC[i].msc[j].Enter();
            }
        }
        ClickThread();
        // Set here after ClickThread, whereas OnEnter sets it to false.
        IsEnterCan = true;
        for (int i = 0; i < SMSC.Count; i++)
        {
            SMSC[i].Enter();
        }
    }
    
	protected override void OnEnter()
	{
        // Starts from the default ZhuXian mode; the tutorial and sub-tutorial checks below may
        // switch EnterModel to 1 or 2.
        EnterModel = 0;
        IsEnterCan = false;
        IsCanRefush = false;
        jiaoxue.SetActive(false);
        // Module 101 decides IsFirstEnter: a missing record or `int6` of 0 or less counts as a
        // first entry.
        PlayerModuleStatus moduleStatus = UserRoleManager.Instance.GetPlayerModuleStatus(101);

		if(null==moduleStatus){
			IsFirstEnter = true;	
		}else{
			if(moduleStatus.int6>0){
				IsFirstEnter = false;
			}else{
				IsFirstEnter = true;
			}
		}
            // Skipped when Init received an explicit StageSelect.
            if (IsNeedRefashStageselect)
            {
                _stageSelected = StageManager.Instance.GetLastStageSelectedWithEnterMode(enterMode);
                IsNeedRefashStageselect = true;
            }
            // `_stageLevel` must match `_stageSelected` before the Click methods and the reward
            // checks below read it.
            _stageLevel = StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected);
        base.OnEnter ();
        WeaponData weapon = new WeaponData();
        AttachEvent();
        RefreshUI();
        IsFirst = false;
        IsZhuXian = 0;
        Sac.Enter();
        Rm.Init();

        // Each entry gets the shared `jiaoxue` object before its `msc` slots are entered.
        for (int i = 0;i<SMSC.Count;i++) {
            SMSC[i].jiaoxue = jiaoxue;
            for (int j = 0; j < SMSC[i].msc.Length; j++)
            {
                if (j == 3)
                {
                    continue;
                }
                SMSC[i].msc[j].Enter();
            }
        }
        blacklistmodel.Init();
        for (int i = 0; i < SMSC.Count; i++)
        {
            SMSC[i].Enter();
        }
        DailTaskRedCtrl();
        // Hides every child of the "Player3D" object while this page is shown; a missing object is
        // skipped.
        GameObject player1 = GameObject.Find("Player3D");
		if(player1!=null){
			int count = player1.transform.childCount;
			for(int i=0;i<count;i++){
				player1.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		if(IsFirstEnter&&_stageLevel.chapter_id!=1){
			EnterModel = 0;
		}
		//黑名单引导
		if(StageManager.Instance.BlackList!=null){
			if(StageManager.Instance.BlackList.Count>0){
				T_PlayerGveStage model = StageManager.Instance.BlackList[0];
				if(model.Count>0){
					int i = UnityEngine.PlayerPrefs.GetInt("IsFirstWinBlackList", 0);
					if (i == 0) {
						EnterModel = 0;		
						UnityEngine.PlayerPrefs.SetInt("IsFirstWinBlackList", 1);
					}
				}
			}
		}
		// The reward sub-tutorial starts only when FirstNoCoinReward holds for the current stage,
		// that sub-tutorial has not ended, and the main tutorial phase value is above 10. The
		// blacklist sub-tutorial is checked only when this first condition is false.
		if(StorageManager.Instance.FirstNoCoinReward(this._stageLevel))
		{
			if(!SubTutorialManager.Instance.IsEndSubTutorial(SubTutorialPhase.SubTutorialReward)
				&& (int)GlobalMiscData.TutorialPhase > 10)
			{
				SubTutorialManager.Instance.InitSubTutorial(SubTutorialPhase.SubTutorialReward,()=>{
				});
                EnterModel = 1;
			}
		}
		else if(StorageManager.Instance.FirstEnter2LevelBlackList() && !SubTutorialManager.Instance.IsEndSubTutorial(SubTutorialPhase.SubTutorialBlackListMode)
			&& (int)GlobalMiscData.TutorialPhase > 10)
		{
			SubTutorialManager.Instance.InitSubTutorial(SubTutorialPhase.SubTutorialBlackListMode,()=>{
                
			});
            EnterModel = 2;
        }
        // Opens the panel for the chosen mode; each Click method sets EnterModel itself.
        if (EnterModel == 0)
        {
            ClickThread();
        }
        else if (EnterModel == 1)
        {
            ClickRewardModel();
        }
        else 
        {
            ClickBlackListModel();
        }

        // After stage 200102 has been won, raidButton's child named "start" is hidden.
        if (StageManager.Instance.IsStageLevelWin(200102))
        {
            raidButton.transform.FindChild("start").gameObject.SetActive(false);
        }
        Changetili();
        ShowLibao();
        // As in the earlier loops, slot 3 of each `msc` is skipped.
        for (int i = 0;i < SMSC.Count; i++) {
            for (int j = 0; j < SMSC[i].msc.Length; j++)
            {
                if (j == 3)
                {
                    continue;
                }
                SMSC[i].msc[j].OpenOrClose();
            }
        }
        // EvaluatePopPage is shown once, when stage 100106 is won but 100107 is not; the stored
        // string marks it as shown.
        if (StageManager.Instance.IsStageLevelWin(100106) && (!StageManager.Instance.IsStageLevelWin(100107)))
        {
            if (UnityEngine.PlayerPrefs.GetString("FistWin100106", string.Empty) == string.Empty)
            {
                PageManager.Instance.PopPage("EvaluatePopPage");
                UnityEngine.PlayerPrefs.SetString("FistWin100106", "FistWin100106");
            }
        }
        // The label shows ad 7's gem reward with the jewel sprite when gem is positive. Otherwise
        // it shows the gold reward formatted by MaxChapterAward with the coin sprite.
        Advertising data = DAO<Advertising>.GetById(7);
        if (data.gem > 0)
        {
            VideoAwrd.text = data.gem.ToString();
            VideoIcon.sprite = jewel;
        }
        else
        {
            VideoAwrd.text =StaticVoidCtrl.MaxChapterAward(data.gold);
            VideoIcon.sprite = coin;
        }
    }

    /// <summary>
    /// Turns on slot 3 of every SMSC entry when PushgitManager reports a Libao; nothing here turns
    /// it off.
    /// </summary>
    public void ShowLibao()
    {
        if (PushgitManager.Instance.IsHaveLibao)
        {
            for (int i = 0; i < SMSC.Count; i++)
            {
                SMSC[i].msc[3].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Handler for "SurvivalModePage_Closetili"; it calls Changetili and returns null.
    /// </summary>
    object[] Closetili(bool hasCallback, object[] options)
    {
        Changetili();
        return null;
    }
    private void Changetili()
    {
    }
    /// <summary>
    /// Opens Weaponpartinfopage for the primary weapon, passing the stage level held by
    /// `infowidget` and not `_stageLevel`.
    /// </summary>
    public void EnterWeaponPartPage()
    {
        WeaponData data = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        PageManager.Instance.GoPage("Weaponpartinfopage", new object[] { UserRoleManager.Instance.userRoleInfo.srvData.primary, infowidget._stageLevel});
    }

    /// <summary>
    /// Detaches the OnEnter events and kills tweens that target this page, such as the StartRotate
    /// chain.
    /// </summary>
    protected override void OnExit()
	{
		base.OnExit ();
		DetachEvent();
		DOTween.Kill(this);
	}

	/// <summary>
	/// Saves the current selection so StageManager can restore it later; this is skipped if the
	/// StageManager instance no longer exists.
	/// </summary>
	void OnDestroy()
	{
        EventDispatcher.UnRegEvent("ChangeWeightInfo", ChangeWeightInfo);
		EventDispatcher.UnRegEvent("LogIndex", LogIndex);

        DetachEvent();
		
        if (StageManager.Instance != null)
        {
            StageManager.Instance.SaveLastStageSelected(_stageSelected);
        }
        
    }

    /// <summary>
    /// The first argument must be an int; it becomes the static `pos` read by RightBtn.
    /// </summary>
    object[] LogIndex(bool hasCallback, object[] options)
    {
        pos = (int)options[0];
        return null;
    }
    /// <summary>
    /// Replaces the selection and looks up the matching stage level, keeping the two fields
    /// consistent.
    /// </summary>
    object[] StageSelectChange(bool hasCallback, object[] options)
    {
        _stageSelected = (StageSelect)options[0];
        _stageLevel = StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected);

        return null;
    }
    /// <summary>
    /// Requests the neighbouring chapter by index, for example 3 to 2; OnRight asks for index + 1.
    /// The actual change arrives back through OnChangeChapterAniComplete.
    /// </summary>
    public void OnLeftbtn()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_Chapter_Change, _stageSelected.cIndex - 1);
    }
    public void OnRight()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_Chapter_Change, _stageSelected.cIndex + 1);
    }

    private void RefreshUI()
    {
        CheckLockAll();
    }

    public void CheckLockAll()
    {
    }



    /// <summary>
    /// After the chapter-change animation, `options[0]` (an int chapter id) moves the selection to
    /// that chapter's last unlocked stage, which is then broadcast.
    /// </summary>
    object[] OnChangeChapterAniComplete(bool hasCallback, object[] options)
    {
        int chapterId = (int)options[0];
        OnChangeChapterIdOrType(chapterId, _stageSelected.cType);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterChanged, _stageSelected);

        RefreshUI();
        return null;
    }
    /// <summary>
    /// Keeps the chapter type and picks the last unlocked level of the chapter; with no such level
    /// it falls back to normal level 1.
    /// </summary>
    private void OnChangeChapterIdOrType(int chapterId, ChapterType chapterType)
    {
        _stageSelected.cIndex = chapterId;
        _stageSelected.cType = chapterType;
        _stageLevel = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(_stageSelected.cIndex, _stageSelected.cType);
        if (_stageLevel != null)
        {
            _stageSelected.lIndex = _stageLevel.stage_no;
            _stageSelected.lType = (LevelType)_stageLevel.is_elite;
        }
        else
        {
            // 非强引导状态下，总会找到一个合法关卡的。
            _stageSelected.lIndex = 1;
            _stageSelected.lType = LevelType.Normal;
        }
    }

    /// <summary>
    /// raidButton is shown only when the current `_stageLevel` has been won.
    /// </summary>
    private void RefreshRaid()
    {
        if (StageManager.Instance.IsStageLevelWin(_stageLevel.id))
        {
            raidButton.gameObject.SetActive(true);
        }
        else
        {
            raidButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Registered in OnEnter and removed in DetachEvent, which OnExit and OnDestroy both call.
    /// </summary>
    void AttachEvent()
    {
        EventDispatcher.RegEvent("ClosePageFunction", ClosePageFunction);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_OSSLP_ChapterChangeAniCompleted, OnChangeChapterAniComplete);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_LevelSelected, SurvivalOnLevelSelected);
        EventDispatcher.RegEvent("SurvivalModePage_StageSelectChange", StageSelectChange);
        EventDispatcher.RegEvent("SurvivalModePage_GetSurvivalmodepage", GetSurvivalmodepage);

        EventDispatcher.RegEvent("SurvivalModePage_GetStagelevelChapter", GetStagelevelChapter);
        EventDispatcher.RegEvent("SurvivalModePage_GetChapter", GetChapter);
        EventDispatcher.RegEvent("SurvivalModePage_ChangeImageRT", ChangeImageRT);
        EventDispatcher.RegEvent("SurvivalModePage_AddList", AddList);
        EventDispatcher.RegEvent("SurvivalModePage_ReturnChapterid", ReturnChapterid);
        EventDispatcher.RegEvent("SurvivalModePage_EnterBatter", EnterBatter);
        EventDispatcher.RegEvent("SurvivalModePage_ClierList", ClierList);
        EventDispatcher.RegEvent("SurvivalModePage_Closetili", Closetili);
    }

    void DetachEvent()
    {
        EventDispatcher.UnRegEvent("ClosePageFunction", ClosePageFunction);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_OSSLP_ChapterChangeAniCompleted, OnChangeChapterAniComplete);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_LevelSelected, SurvivalOnLevelSelected);
        EventDispatcher.UnRegEvent("SurvivalModePage_StageSelectChange", StageSelectChange);
        EventDispatcher.UnRegEvent("SurvivalModePage_GetSurvivalmodepage", GetSurvivalmodepage);

        EventDispatcher.UnRegEvent("SurvivalModePage_GetStagelevelChapter", GetStagelevelChapter);
        EventDispatcher.UnRegEvent("SurvivalModePage_GetChapter", GetChapter);
        EventDispatcher.UnRegEvent("SurvivalModePage_ChangeImageRT", ChangeImageRT);
        EventDispatcher.UnRegEvent("SurvivalModePage_AddList", AddList);
        EventDispatcher.UnRegEvent("SurvivalModePage_ReturnChapterid", ReturnChapterid);
        EventDispatcher.UnRegEvent("SurvivalModePage_EnterBatter", EnterBatter);
        EventDispatcher.UnRegEvent("SurvivalModePage_ClierList", ClierList);
        EventDispatcher.UnRegEvent("SurvivalModePage_Closetili", Closetili);
        
    }

    /// <summary>
    /// Empties SMSC so the next AddList calls can rebuild it.
    /// </summary>
    public object[] ClierList(bool hasCallback, object[] options)
    {
        SMSC.Clear();
        return null;
    }

    public object[] EnterBatter(bool hasCallback, object[] options)
    {
        EnterBattle();
        return null;
    }

    /// <summary>
    /// Returns a one-element array holding the `chaper` of the last active SMSC entry, or 0 when
    /// none is active.
    /// </summary>
    public object[] ReturnChapterid(bool hasCallback, object[] options)
    {
        int x = 0;
        for (int i = 0;i< SMSC.Count; i++) { 
            if(SMSC[i].gameObject.activeSelf)
            {
                x = SMSC[i].chaper;
            }
        }
        List<object> temp = new List<object>();
        temp.Add(x);
        return temp.ToArray(); 
    }

    /// <summary>
    /// `options[0]` must be a StageMSChangeCtrl; duplicates are not checked.
    /// </summary>
    public object[] AddList(bool hasCallback, object[] options)
    {
        StageMSChangeCtrl msc = (StageMSChangeCtrl)options[0];
        SMSC.Add(msc);
        return null;
    }

    public object[] ChangeImageRT(bool hasCallback, object[] options)
    {
        bool isactive = (bool)options[0];
        for (int i = 0;i< SMSC.Count; i++) {
            for (int j = 0; j < SMSC[i].msc.Length; j++)
            {
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a one-element array holding the selected chapter index.
    /// </summary>
    public object[] GetChapter(bool hasCallback, object[] options)
    {
        List<object> temp = new List<object>();
        temp.Add(_stageSelected.cIndex);
        return temp.ToArray();
    }
    /// <summary>
    /// Calls Enter, which ends in ClickThread, before reading the chapter id from `infowidget`'s
    /// stage level, then reopens every slot except 3.
    /// </summary>
    object[] GetStagelevelChapter(bool hasCallback, object[] options)
    {
        Enter();
        List<object> temp = new List<object>();
        temp.Add(infowidget._stageLevel.chapter_id);
        for(int i=0;i< SMSC.Count; i++) {
            for (int j = 0; j < SMSC[i].msc.Length; j++)
            {
                if (j == 3)
                {
                    continue;
                }
                SMSC[i].msc[j].OpenOrClose();
            }
        }
        return temp.ToArray();
    }

    /// <summary>
    /// Returns a one-element array holding this page's SurvivalModePage component.
    /// </summary>
    object[] GetSurvivalmodepage(bool hasCallback, object[] options)
    {
        List<object> temp = new List<object>();
        temp.Add(gameObject.GetComponent<SurvivalModePage>());
        return temp.ToArray();
    }
    /// <summary>
    /// Answers by sending "stageinfo" with the current selection instead of returning a value.
    /// </summary>
    object[] sendstage(bool hasCallback, object[] options)
    {
        EventDispatcher.SendEvent("stageinfo",_stageSelected);
        return null;
    }
    
    /// <summary>
    /// One argument sets the skill weight and takes the stage weight from the selected stage; two
    /// or more give both weights; none refreshes only the stage weight. For example, skill 40
    /// against stage weight 50 sets IsEnterStage true, and 60 against 50 sets it false.
    /// </summary>
    object[] ChangeWeightInfo(bool hasCallback, object[] options)
    {
        if (options.Length == 1)
        {
            stageweight = StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected).weight;
            skillweight = (int)options[0];
        }
        else if (options.Length >1)
        {
            skillweight = (int)options[0];
            stageweight = (int)options[1];
        }
        else
        {
            stageweight = StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected).weight;
        }
        if (skillweight > stageweight)
        {
            IsEnterStage = false;
        }
        else
        {
            IsEnterStage = true;
        }
        return null;
    }

    /// <summary>
    /// Every frame it moves `jiaoxue` to the last sibling so it stays drawn above later-added UI.
    /// </summary>
    void Update()
    {
        if (jiaoxue != null)
        {
            jiaoxue.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// When the player's primary fire is below the stage's fire, the gap divided by StaticValue 2
    /// is offered to PushgitManager.EnterBattle. If that returns true the flow stops; otherwise it
    /// goes on to OnAttackClickWithPowerCacle.
    /// </summary>
    public void EnterBattlePushGift()
    {
        
        if (UserRoleManager.Instance.userRoleInfo.GetRolePrimaryFire() < _stageLevel.fire)
        {
            // For example, a stage fire of 1200 against a player fire of 1000 passes 200 divided
            // by that static value.
            if(PushgitManager.Instance.EnterBattle((_stageLevel.fire - UserRoleManager.Instance.userRoleInfo.GetRolePrimaryFire()) / DAO<StaticValue>.GetById(2).value))
            {
                return;
            }
            OnAttackClickWithPowerCacle();
        }
        else{
            OnAttackClickWithPowerCacle();
        }
    }
    
    /// <summary>
    /// Compares against `infowidget._stageLevel`. Enough fire starts the attack; otherwise one of
    /// four recommendation popups is shown, and each still lets the player attack from its left
    /// button.
    /// </summary>
    public void OnAttackClickWithPowerCacle()
    {
        
        if (UserRoleManager.Instance.userRoleInfo.GetRolePrimaryFire() >= infowidget._stageLevel.fire)
        {
            AttackBtnClicked();
        }
        else
        {
            //当前武器不名副其实时
            if (StorageManager.Instance.heightPowerofPlayersWeapon().power.Value >= infowidget._stageLevel.fire)
            {
                // An owned weapon strong enough exists: the right button opens WeaponSystemPage at
                // that weapon's PurchaseItem order minus 1.
                string tips = Localization.Instance.GetText("Recommend1");
                string that = Localization.Instance.GetText("Recommend6");
                SimpoTips(tips, () => {
                    PageManager.Instance.GoPage("WeaponSystemPage", DAO<PurchaseItem>.GetById(StorageManager.Instance.heightPowerofPlayersWeapon().weaponInfo.id).order - 1);
                }, that);
            }
            //选择最强的装配
            else if (UserRoleManager.Instance.userRoleInfo.GetRolePrimaryPartFull())
            {
                // The primary weapon's parts are full: the right button asks the shop for a weapon
                // to suggest through GetUnlockWeaponMaxPower.
                string tips = Localization.Instance.GetText("Recommend3");
                string that = Localization.Instance.GetText("Recommend6");
                string thatlable = Localization.Instance.GetText("Recommend6");
                SimpoTips(tips, () =>
                {
                    GetUnlockWeaponMaxPower((int succ)=> {
                        int id = succ;
                        PageManager.Instance.GoPage("WeaponSystemPage", id);
                    });
                }, thatlable);
            }
            //补齐当前武器的装配
            else if (UserRoleManager.Instance.userRoleInfo.GetRolePrimaryChapterid() >= infowidget._stageLevel.chapter_id)
            {
                // The primary weapon's chapter id is at least the stage's: the right button opens
                // Weaponpartinfopage for the primary weapon.
                string tips = Localization.Instance.GetText("Recommend2");
                string that = Localization.Instance.GetText("Equip028");
                SimpoTips(tips, () =>
                {
                    PageManager.Instance.GoPage("Weaponpartinfopage", UserRoleManager.Instance.userRoleInfo.srvData.primary, infowidget._stageLevel);
                }, that);
            }
            else
            {
                // Any other case gives the same weapon-shop suggestion as the parts-full branch.
                string tips = Localization.Instance.GetText("Recommend3");
                string that = Localization.Instance.GetText("Recommend6");
                SimpoTips(tips, () => {
                    GetUnlockWeaponMaxPower((int succ) => {
                        int id = succ;
                        PageManager.Instance.GoPage("WeaponSystemPage", id);
                    });
                }, that);
            }
        }
    }

    /// <summary>
    /// Requests the mall weapon list and walks it, keeping the highest PurchaseItem id that is
    /// locked or has no unlock type. Each time a qualifying id beats the highest so far, succ is
    /// called with that item's order minus 1. Ids 3 and then 5 therefore call it twice, last with
    /// item 5's order minus 1. The error callback does nothing.
    /// </summary>
    public void GetUnlockWeaponMaxPower(Action<int> succ)
    {
        List<int[]> goodslist;
        int temp = 0;
        int order = 0;
        StoreManager.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Weapon, (list)=> {
            goodslist = list;
            for (int i = 0;i< goodslist.Count;i++)
            {
                PurchaseItem obj = DAO<PurchaseItem>.GetById(goodslist[i][0]);
                PurchaseLock temppur = StoreManager.Instance.IsLockPurchase(obj.id);
                // An item qualifies when it is still locked or has UnLockType.NoType.
                if (temppur.islock || temppur.UnlockType == UnLockType.NoType)
                {
                    if (obj.id > temp)
                    {
                        temp = obj.id;
                        order = obj.order - 1;
                        succ.Invoke(order);
                    }
                }
            }
        }, (int ec, string em) =>
        {
        });
    }

    /// <summary>
    /// Two-button popup: the left button, labelled "Recommend5", always calls AttackBtnClicked; the
    /// right button, labelled lable2, runs `sth`.
    /// </summary>
    public void SimpoTips(string lable, System.Action sth, string lable2)
    {
        SimplePopPage.Options verify = new SimplePopPage.Options();
        verify.style = SimplePopPage.Style.TwoBtn;
        verify.title = string.Empty;
        verify.content = lable;
        verify.tipLBtn = Localization.Instance.GetText("Recommend5");
        verify.tipRBtn = lable2;
        verify.actionLBtn = () =>
        {
            AttackBtnClicked();
        };
        verify.actionRBtn = () =>
        {
            sth();
        };
        HudManager.Instance.PopSimplePopView(verify);
    }


    /// <summary>
    /// Needs energy above 0 or PushgitManager's IsMaxEp; without energy and without that flag it
    /// hands over to NoHaveEp.
    /// </summary>
    public void AttackBtnClicked()
    {
        if (UserRoleManager.Instance.userRoleInfo.srvData.ep>0 || PushgitManager.Instance.IsMaxEp)
        {
            EventDispatcher.SendEvent("StageCloseBtn", 1);
            EventDispatcher.SendEvent("CloseStageWeaponBtn");
            int chapterIndex = _stageSelected.cIndex;
            int stageIndex = _stageSelected.lIndex;
            LevelType levelType = _stageSelected.lType;
            ChapterType chapterType = _stageSelected.cType;
            Log.D("[SelectLevelPage]StageId: Chapter:{0}, Level:{1}, LevelType:{2}, Diffculty:{3}", chapterIndex, stageIndex, levelType, chapterType);
            // Sets the sub-level id here, and EnterBattle reads it back as CurLevelId, so this
            // must come first.
            SectionManager.Instance.SetSubLevelId(StageManager.Instance.GetStageLevelIdWithStageSelect(_stageSelected));
            PVEGameManager.Instance.ClearGlobalBuff();
            enterMode = EnterMode.UIBack;
            // Only when energy is at its maximum and net time is available does it fetch server
            // time and start the recovery timer, since this battle's cost begins recovery.
            if (UserRoleManager.Instance.userRoleInfo.srvData.ep == UserRoleManager.Instance.userRoleInfo.GetMaxEp() && UserRoleManager.Instance.IsGetNetTime)
            {
                NetTimeService.Instance.GetNetTime(
                    (time) =>
                    {
                        // Converts the server time string to seconds since the Unix epoch; the
                        // value is sent as Int_1 of module state type 301.
                        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
                        double nexttime = (DateTime.Parse(time) - dt).TotalSeconds;
                        Dictionary<string, string> args = new Dictionary<string, string>();
                        args.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
                        args.Add("type", "301");
                        args.Add("Int_1", nexttime.ToString());
                        args.Add("Int_2", 0.ToString());
                        args.Add("Int_3", 0.ToString());
                        args.Add("Int_4", 0.ToString());
                        args.Add("Int_5", 0.ToString());
                        args.Add("Int_6", 0.ToString());
                        module_state.Instance.UpdateModule_State(args,
                            (date) =>
                            {

                            }
                            ,null,null);
                        UserRoleManager.Instance.currnettime = nexttime;
                        // The next recovery point is now plus (int)(EnergyRecoveryTime ×
                        // energyPromote). For example, 300 × 1.5 adds 450 seconds.
                        UserRoleManager.Instance.willtime = nexttime
                    + (int)(((StaticValueManager.Instance.GetStaticValue(StaticType.EnergyRecoveryTime) * VipController.Instance.currentCard.energyPromote)));
                        UserRoleManager.Instance.IsStartEpTime = true;
                    }, null);
            }
            // Sets the mode before EnterBattle, which chooses its service by `_gameMode`.
            GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;
            EnterBattle();
        }
        else if (!PushgitManager.Instance.IsMaxEp)
        {
            PushgitManager.Instance.NoHaveEp();
        }
    }

    /// <summary>
    /// Starts the stage chosen through SectionManager with the service that matches `_gameMode`;
    /// any other mode does nothing. On success it runs the energy animation, fades `_Mask` in over
    /// one second, stops the music and loads the stage's `scene_name`. The failure callbacks are
    /// empty.
    /// </summary>
    public void EnterBattle()
    {
        int stageId = SectionManager.Instance.CurLevelId;
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("id", stageId + string.Empty);
        UserRoleInfo userInfo = UserRoleManager.Instance.userRoleInfo;
        args.Add("pid", userInfo.srvData.id.ToString());
        // Energy before the start request, so "UserInforWidget_ShowEPAni" receives both the new
        // and the old value.
        int ep0 = UserRoleManager.Instance.userRoleInfo.srvData.ep;
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
        {
            //玩家账户游戏开始
            args.Add("mode", "0");
            // Single-PVE requests send mode "0"; on success the push-gift win time is reset before
            // the battle starts.
            StageStartService.Instance.stageStart(args, (data) =>
            {
                PushgitManager.Instance.winTime = 0;
                //记录游戏开始
                SDK.SniperSDKMgr.GetInstance().gaManager.StageEnter(stageId);
                EventDispatcher.SendEvent("ShowLevelEP");
                int ep = UserRoleManager.Instance.userRoleInfo.srvData.ep;
                EventDispatcher.SendEvent("UserInforWidget_ShowEPAni", ep, ep0);
                // The mask is moved above all siblings and turned on, then tweened to alpha 1 so
                // it covers the screen before the scene changes.
                _Mask.transform.SetAsLastSibling();
                _Mask.gameObject.SetActive(true);
                Color temp = _Mask.color;
                temp.a = 1;
                // The scene loads only after the fade finishes, and only if a StageLevel row
                // exists for the id.
                _Mask.DOColor(temp, 1).OnComplete(() =>
                {
                    UIAudioManager.Instance.StopBgMusic();
                    StageLevel stagett = DAO<StageLevel>.GetById(stageId);
                    if (stagett != null)
                    {

                        // Every branch of this check ends by loading `stagett.scene_name`.
                        if (StageManager.Instance.IsNewChapterUnLocked() && (!StageManager.Instance.IsNewestChapterStoryStartShowed()))
                        {
                            if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
                            {
                                int newestChapterID = StageManager.Instance.GetNewestChapterUnLocked();
                                if (StageManager.Instance.GetFirstStageLevelIdOfChapter(newestChapterID) == stageId && newestChapterID < 3)
                                {
                                    PageManager.Instance.GoScene(stagett.scene_name);
                                }
                                else
                                {
                                    PageManager.Instance.GoScene(stagett.scene_name);
                                }
                            }
                            else
                            {
                                PageManager.Instance.GoScene(stagett.scene_name);
                            }
                        }
                        else
                        {
                            PageManager.Instance.GoScene(stagett.scene_name);
                        }
                    }
                });

            }, (code) =>
            {
            }, (code) =>
            {
            });
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
        {
            //玩家账户游戏开始
            args.Add("mode", "1");
            // Reward-mode requests send mode "1"; after the fade it also sends
            // "RewardModel_RefreshRewardLevel".
            RewardStartService.Instance.stageStart(args, (data) =>
            {
                //记录游戏开始
                SDK.SniperSDKMgr.GetInstance().gaManager.StageEnter(stageId);
                EventDispatcher.SendEvent("ShowLevelEP");
                int ep = UserRoleManager.Instance.userRoleInfo.srvData.ep;
                EventDispatcher.SendEvent("UserInforWidget_ShowEPAni", ep, ep0);
                _Mask.transform.SetAsLastSibling();
                _Mask.gameObject.SetActive(true);
                Color temp = _Mask.color;
                temp.a = 1;
                _Mask.DOColor(temp, 1).OnComplete(() =>
                {
                    EventDispatcher.SendEvent("RewardModel_RefreshRewardLevel");
                    UIAudioManager.Instance.StopBgMusic();
                    StageLevel stagett = DAO<StageLevel>.GetById(stageId);
                    if (stagett != null)
                    {

                        if (StageManager.Instance.IsNewChapterUnLocked() && (!StageManager.Instance.IsNewestChapterStoryStartShowed()))
                        {
                            if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
                            {
                                int newestChapterID = StageManager.Instance.GetNewestChapterUnLocked();
                                if (StageManager.Instance.GetFirstStageLevelIdOfChapter(newestChapterID) == stageId && newestChapterID < 3)
                                {
                                    PageManager.Instance.GoScene(stagett.scene_name);
                                }
                                else
                                {
                                    PageManager.Instance.GoScene(stagett.scene_name);
                                }
                            }
                            else
                            {
                                PageManager.Instance.GoScene(stagett.scene_name);
                            }
                        }
                        else
                        {
                            PageManager.Instance.GoScene(stagett.scene_name);
                        }
                    }
                });

            }, (code) =>
            {
            }, (code) =>
            {
            });
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
        {
            //玩家账户游戏开始
            TargetRangeStartService.Instance.stageStart(args, (data) =>
            {
                //记忆每日任务时间
                StageManager.Instance.SetTargetRangeTime();
                //记录游戏开始
                SDK.SniperSDKMgr.GetInstance().gaManager.StageEnterDay(stageId);
                // The TargetRange request carries no mode argument; its success path stores the
                // target-range time and logs a daily stage entry, then fades and loads the scene
                // like the other modes.
                EventDispatcher.SendEvent("ShowLevelEP");
                int ep = UserRoleManager.Instance.userRoleInfo.srvData.ep;
                EventDispatcher.SendEvent("UserInforWidget_ShowEPAni", ep, ep0);
                _Mask.transform.SetAsLastSibling();
                _Mask.gameObject.SetActive(true);
                Color temp = _Mask.color;
                temp.a = 1;
                _Mask.DOColor(temp, 1).OnComplete(() =>
                {
                    EventDispatcher.SendEvent("RewardModel_RefreshRewardLevel");
                    UIAudioManager.Instance.StopBgMusic();
                    StageLevel stagett = DAO<StageLevel>.GetById(stageId);
                    if (stagett != null)
                    {
                        
                        if (StageManager.Instance.IsNewChapterUnLocked() && (!StageManager.Instance.IsNewestChapterStoryStartShowed()))
                        {
                            if(GlobalMiscData.Instance._gameMode==GlobalMiscData.GameMode.SinglePVE|| GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
                            {
                                int newestChapterID = StageManager.Instance.GetNewestChapterUnLocked();
                                if (StageManager.Instance.GetFirstStageLevelIdOfChapter(newestChapterID)==stageId && newestChapterID < 3)
                                {
                                    PageManager.Instance.GoScene(stagett.scene_name);
                                }
                                else
                                {
                                    PageManager.Instance.GoScene(stagett.scene_name);
                                }
                            }
                            else
                            {
                                PageManager.Instance.GoScene(stagett.scene_name);
                            }
                        }
                        else
                        {
                            PageManager.Instance.GoScene(stagett.scene_name);
                        }
                    }
                });

            }, (code) =>
            {
            }, (code) =>
            {
            });
        }
    }
    /// <summary>
    /// `options[0]` must be a StageLevel; its stage number and elite flag are copied into the
    /// selection so both fields point at the same stage.
    /// </summary>
    private object[] SurvivalOnLevelSelected(bool hasCallback, object[] options)
    {
        _stageLevel = (StageLevel)options[0];
        _stageSelected.lIndex = _stageLevel.stage_no;
        _stageSelected.lType = (LevelType)_stageLevel.is_elite;
        return null;
    }

    /// <summary>
    /// Sends the same two close events as StageBtn but leaves `pos` and PropIsMove alone.
    /// </summary>
    private object[] ClosePageFunction(bool Sacallback, object[] options)
    {
        EventDispatcher.SendEvent("StageCloseBtn", 1);
        EventDispatcher.SendEvent("CloseStageWeaponBtn");
        return null;
    }
    /// <summary>
    /// Closes the stage and stage-weapon widgets through events and resets `pos` to 3.
    /// </summary>
    public void StageBtn()
    {
        
        PropIsMove = true;
        EventDispatcher.SendEvent("StageCloseBtn");
        EventDispatcher.SendEvent("CloseStageWeaponBtn");
        pos = 3;
    }
    //强化
    public void propbtn()
    {
    }
    public void propbtn2()
    {
    }
    public void propbtn3()
    {
    }
    public void LeftBtn()
    {
    }
    /// <summary>
    /// Routes by the static `pos` set through LogIndex; values outside 0–3 do nothing.
    /// </summary>
    public void RightBtn()
    {
        if (pos == 0)
        {
            propbtn();
        }
        else if (pos == 1)
        {
            propbtn2();
        }
        else if (pos == 2)
        {
            propbtn3();
        }
        else if (pos == 3)
        {
            StageBtn();
        }
    }

    public void OnEnterPropPage() {
        PageManager.Instance.GoPage("PropPage");
    }
   
    public void OnEnterWeaponPage() {
        PageManager.Instance.GoPage("WeaponSystemPage");
    }

    public void ShopPage() {
        // Opens StorePageLS on tab 0; ShopJewelPage opens tab 1.
        PageManager.Instance.PopPage("StorePageLS", 0);
    }
    
    public void ShopJewelPage()
    {
        PageManager.Instance.PopPage("StorePageLS", 1);
    }

    /// <summary>
    /// Shows the ZhuXian panel and hides the other three. IsZhuXian becomes 1 only when the slide
    /// tween completes, so calls made during the slide pass the check again.
    /// </summary>
    public void ClickThread(bool IsNeedAni = true)
    {
        if (IsZhuXian != 1)
        {
            EnterModel = 0;
            Rm.SetGreen();
            ShangJinObj.SetActive(false);
            // A zero-duration move parks each hidden panel at x 1260, so its next slide comes in
            // from that side.
            ShangJinObj.transform.DOLocalMoveX(1260, 0f);
            BlackList.SetActive(false);
            BlackList.transform.DOLocalMoveX(1260, 0f);
            taskLevelInfo.gameObject.SetActive(false);
            taskLevelInfo.transform.DOLocalMoveX(1260, 0f);
            ZhuXianObj.SetActive(true);
            // With animation, the panel first jumps to 1260 and then slides to ModelPos over
            // StageMoveSpeed; without animation it jumps straight to ModelPos.
            if (IsNeedAni)
            {
                ZhuXianObj.transform.DOLocalMoveX(1260, 0f).OnComplete(() =>
                {
                    ZhuXianObj.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed).OnComplete(() =>
                    {
                        IsZhuXian = 1;
                    });
                });                
            }
            else
            {
                ZhuXianObj.transform.DOLocalMoveX(ModelPos.localPosition.x, 0f).OnComplete(() =>
                {
                    IsZhuXian = 1;
                });
            }
            // The last unlocked stage of the selected chapter, used only when the selection is
            // chapter 1, level 1.
            StageLevel StageCount = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(_stageSelected.cIndex, _stageSelected.cType);
            StageSelect time = StageSelect.Default;
            // If chapter 1's last unlocked stage is stage_no 4, a chapter 1 / level 1 selection
            // becomes chapter 1, level 4, with the other fields taken from StageSelect.Default.
            // Any other selection is broadcast unchanged.
            if(_stageSelected.cIndex==1 && _stageSelected.lIndex == 1)
            {
                time.lIndex = StageCount.stage_no;
                time.cIndex = StageCount.chapter_id;
                _stageSelected = time;
            }
            else
            {
                time = _stageSelected;
            }
            _stageLevel = StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected);
            // Listeners get the possibly replaced selection; "MSClicked_ClickChanged" with 0 marks
            // the ZhuXian tab.
            EventDispatcher.SendEvent("ChapterChanged", time);
            EventDispatcher.SendEvent("MSClicked_ClickChanged", 0);
            EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterChanged, time);
        }
    }
    /// <summary>
    /// Shows the bounty panel unless the reward mode state is Over, in which case only the
    /// one-button notice keyed "120" appears.
    /// </summary>
    public void ClickRewardModel()
    {
        
        if(Rm._rewardmode == RewardState.Over)
        {
            SimplePopPage.Options verify = new SimplePopPage.Options();
            verify.style = SimplePopPage.Style.OneBtn;
            verify.title = string.Empty;
            verify.content = Localization.Instance.GetText("120");
            verify.tipMBtn = Localization.Instance.GetText("Equip014");
            verify.actionMBtn = () =>
            {
            };
            HudManager.Instance.PopSimplePopView(verify);
            return;
        }
        // As in ClickThread, IsZhuXian changes only when the slide completes.
        if (IsZhuXian != 2)
        {
            EnterModel = 1;
            _levelChapterWidget._levelSrollRect.SetGreen();
            ZhuXianObj.SetActive(false);
            ZhuXianObj.transform.DOLocalMoveX(1260, 0f);
            BlackList.SetActive(false);
            BlackList.transform.DOLocalMoveX(1260, 0f);
            taskLevelInfo.gameObject.SetActive(false);
            taskLevelInfo.transform.DOLocalMoveX(1260, 0f);
            ShangJinObj.SetActive(true);
            ShangJinObj.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed).OnComplete(() =>
            {
                IsZhuXian = 2;
            });            
            StageSelect time = StageSelect.Default;
            EventDispatcher.SendEvent("RewardModel_ClickReward", time);

            EventDispatcher.SendEvent("MSClicked_ClickChanged", 1);
        }
    }

    /// <summary>
    /// Unlike the other modes, IsZhuXian is set to 3 at once, so repeated calls during the slide
    /// return early.
    /// </summary>
    public void ClickBlackListModel()
    {
        if (IsZhuXian == 3)
        {
            return;
        }
        EnterModel = 2;
        PlayerPrefs.SetInt("FirstClickBlackList", 1);
        ZhuXianObj.SetActive(false);
        ZhuXianObj.transform.DOLocalMoveX(1260, 0f);
        ShangJinObj.SetActive(false);
        ShangJinObj.transform.DOLocalMoveX(1260, 0f);
        taskLevelInfo.gameObject.SetActive(false);
        taskLevelInfo.transform.DOLocalMoveX(1260, 0f);
        BlackList.SetActive(true);
        BlackList.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed);
        IsZhuXian = 3;
        // The chapter comes from the last active SMSC entry, or is 0 when none is active.
        int chapter = 0;
        for (int i = 0;i < SMSC.Count; i++) { 
            if(SMSC[i].gameObject.activeSelf){
                chapter = SMSC[i].chaper;
            }
        }
        StageLevel StageCount = StageManager.Instance.GetLastBlackListStage(chapter);
        // The id of the chapter's last blacklist stage is stored under "BlackListLevelID" before
        // blacklistmodel refreshes its UI.
        PlayerPrefs.SetInt("BlackListLevelID", StageCount.id);
        blacklistmodel.RefushUI();
        EventDispatcher.SendEvent("MSClicked_ClickChanged", 2);
    }

    /// <summary>
    /// Shows the task panel with a stage picked at random from the chapter's target-range stages.
    /// That stage becomes `_stageLevel` and the SectionManager sub-level, so a later EnterBattle
    /// starts it.
    /// </summary>
    public void ClickDaliyTaskModel()
    {
        if (IsZhuXian != 4)
        {
            EnterModel = 0;
            Rm.SetGreen();
            ShangJinObj.SetActive(false);
            ShangJinObj.transform.DOLocalMoveX(1260, 0f);
            BlackList.SetActive(false);
            BlackList.transform.DOLocalMoveX(1260, 0f);
            // Set to 4 at once, before the slide finishes.
            IsZhuXian = 4;

            ZhuXianObj.SetActive(false);
            ZhuXianObj.transform.DOLocalMoveX(1260, 0f);
            taskLevelInfo.gameObject.SetActive(true);
            taskLevelInfo.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed);

            StageLevel StageCount = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(_stageSelected.cIndex, _stageSelected.cType);
            StageSelect time = StageSelect.Default;
            if (_stageSelected.cIndex == 1 && _stageSelected.lIndex == 1)
            {
                time.lIndex = StageCount.stage_no;
                time.cIndex = StageCount.chapter_id;
                _stageSelected = time;
            }
            else
            {
                time = _stageSelected;
            }
            _stageLevel = StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected);
            // The list comes from the chapter of the resolved selection.
            List<StageLevel> temp = StageManager.Instance.GetAllTargetRangeListNum(_stageLevel.chapter_id);
            // The integer Range excludes its upper bound, so a list of 4 gives an index from 0 to
            // 3.
            int x = UnityEngine.Random.Range(0, temp.Count);
            taskLevelInfo.ReafashUI(temp[x]);
            _stageLevel = temp[x];
            SectionManager.Instance.SetSubLevelId(_stageLevel.id);

            if (_stageSelected.cIndex == 1 && _stageSelected.lIndex == 1)
            {
                time.lIndex = StageCount.stage_no;
                time.cIndex = StageCount.chapter_id;
                _stageSelected = time;
            }
            else
            {
                time = _stageSelected;
            }

            EventDispatcher.SendEvent("ChapterChanged", time);
            EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterChanged, time);
        }
    }

    /// <summary>
    /// Handler for "SurvivalModePage_ClickDaliyTaskEvent"; it opens the task panel and returns
    /// null.
    /// </summary>
    object[] ClickDaliyTaskEvent(bool b, params object[] obj)
    {
        ClickDaliyTaskModel();
        return null;
    }

    /// <summary>
    /// Exactly one argument replaces the selection with that StageSelect before the ZhuXian panel
    /// is shown without its slide; any other count keeps the selection.
    /// </summary>
    object[] ZhuXianChanged(bool hasCallback, object[] options)
    {
        if (options.Length == 1)
        {
            _stageSelected = (StageSelect)options[0];
        }        
        // Has no effect while IsZhuXian is already 1.
        ClickThread(false);
        IsCanRefush = true;
        return null;
    }

    public void DailTaskRedCtrl()
    {
        
    }
    public void GoDaily()
    {
        PageManager.Instance.GoPage("NewMissionPage");
    }
    
    public void CloseJiaoxue()
    {
        jiaoxue.SetActive(false);
    }

    /// <summary>
    /// The first argument must be a bool; it shows or hides the parent of `gameObjects[0]`.
    /// </summary>
    object[] CloseDown(bool bl, object[] obj)
    {
        gameObjects[0].transform.parent.gameObject.SetActive((bool)obj[0]);
        return null;
    }
}
