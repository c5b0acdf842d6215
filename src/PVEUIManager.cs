/*
 * Runs the battle HUD of a PVE level as a scene singleton on a Canvas. Awake registers the
 * instance, builds the gift pack and pause pages from resources, and initialises the battle
 * controls and indicator; Start binds the canvas to the UI camera. Game code calls Instance to
 * relay events such as firing, reloading, hits, hp changes, items and cooldowns, and these are
 * forwarded to the control, indicator and crosshair components. ShowWin and ShowFailed build a
 * result page, strip the HUD and freeze time 0.3 seconds later. Navigation methods first let
 * CheckTutorialPhase redirect to the survival mode page.
 */
using System;
using System.Collections;
using UnityEngine;
using Ixvovik;
using System.Collections.Generic;
using UnityEngine.UI;

public class PVEUIManager : MonoBehaviour
{
    public int battleTotalDuration = 300;

    #region 子控件
    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy only by that same object.
    /// </summary>
    private static PVEUIManager _instance;
    public BattleControl control;//战斗按钮部分
    public BattleIndicator indicator;//指示器控件
    public CrosshairManager crosshairMng;//准星管理类
    public PausePage pausePage;//暂停界面
    public WinPage winPage;//胜利界面
    private ProloguePage winProlPage; // 胜利序章界面
    public LosePage losePage;//失败界面
    private LevelUpPage levelUpPage;//升级界面
    private bool gveEnable = false;//是否开启GVE副本控制页面
    private GameObject FirstSubWeapon;//记录锁定第二武器
    public Sprite HeartBeat1;
    public Sprite HeartBeat2;
    public Sprite HeartBeat3;
    public Image HeartImage;
    public Text HeartText;
    public Image Mask;
    public Sprite Clam;
    public Sprite Nervous;
    public Sprite Panic;

    public SpriteRenderer UIHeart;

    public GameObject ShootEffectImage;

    [Header("Animator")]
    public Animator ReloadMove;
    public Animator _hbtextani;
    public GameObject entermask;



    private float speed = 0.1f;

    /// <summary>
    /// Starts true. Awake sets it false only in single PVE, reward, blacklist or target range mode,
    /// and only while the current level has no recorded win; CheckTutorialPhase redirects only when
    /// it is false.
    /// </summary>
    protected bool _hasPlayed = true;
    #endregion

    #region UI有关
    //退出时UI全部关闭
    public void UIClose()
    {
        // Every entry of the inspector array gameObjects must be assigned, because a null entry
        // throws and the remaining entries are not hidden.
        for(int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i].SetActive(false);
        }
    }
    /// <summary>
    /// 当角色等级提升时，刷新经验条
    /// </summary>
    public float ExpProgress;

    public static PVEUIManager Instance { get { return _instance; } }
    /// <summary>
    /// Besides registering the singleton and building pages, Awake sets ExpProgress to the fraction
    /// of the next level's requirement already earned. It divides in floats, so exp 150 with 600
    /// needed for lv+1 gives 0.25 rather than an integer 0.
    /// </summary>
    private void Awake()
    {
        //关闭主界面音乐
        UIAudioManager.Instance.StopBgMusic();
        // A second manager removes only this component, not its GameObject, and returns before any
        // UI is created, so the first instance keeps its pages and controls.
        if (null == _instance)
        {
            _instance = this;
        }
        else
        {
            Destroy(this);
            return;
        }
        //创建Canvas下各个组件
        #region CavanContent
        CreatLibao();
        //创建章节展示UI页面
        CreateChapterTitle();
        //创建战斗控件
        control.Init();
        //创建指示器
        indicator.Init();
        //创建暂停界面
        if (pausePage == null)
        {
            // The pause page is built from resources only when none was assigned in the inspector.
            CreatePausePage();
        }
        #endregion
        // The comparisons cover exactly four modes; every other mode leaves _hasPlayed true
        // whether or not the level was won.
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
        {
            if (!StageManager.Instance.IsStageLevelWin(SectionManager.Instance.CurLevelId))
            {
                _hasPlayed = false;
            }
        }
        ShootEffectImage.SetActive(false);
        //exprience fill procession
        ExpProgress = (float)UserRoleManager.Instance.userRoleInfo.srvData.exp / (float)UserRoleInfo.GetNeedExpByLv(UserRoleManager.Instance.userRoleInfo.srvData.lv + 1);
    }

    // Use this for initialization
    void Start()
    {
        // Start needs a Canvas on this object and an existing PVECameraController.Instance. The
        // canvas is switched to screen-space-camera rendering on that UI camera.
        Canvas cs = this.GetComponent<Canvas>();
        cs.renderMode = RenderMode.ScreenSpaceCamera;
        cs.worldCamera = PVECameraController.Instance.UICamera;
    }

    /// <summary>
    /// Last heartbeat value written to HeartText. Because it starts at 1, a first reading of 1
    /// leaves the text and animation untouched.
    /// </summary>
    private int hbv = 1;
    void HeartBeatingTextChaning()
    {
        // Only a change restarts the HeartbeatValueChaing state from its start with zero fade time
        // and rewrites the text, so repeated calls with a steady value do nothing.
        if (hbv != HeartBeatingManager.Instance.HeatBeatValue)
        {
            _hbtextani.CrossFadeInFixedTime("HeartbeatValueChaing", 0f);
            HeartText.text = HeartBeatingManager.Instance.HeatBeatValue.ToString();
            hbv = HeartBeatingManager.Instance.HeatBeatValue;
        }
    }

    #endregion

    #region 功能比如暂停有关

    /// <summary>
    /// 根据玩家状态变化，切换战斗模式
    /// </summary>
    /// <param name="state"></param>
    public void OnPlayerStateChange(AI_STATE state)
    {
        control.OnPlayerStateChange(state);
    }
    /// <summary>
    /// 当前武器换弹结束时，通知刷新准星
    /// </summary>
    public void OnCurrentWeaponReloadOver(HWeapon weapon, bool isPlayerNotStd)
    {
        // The reload indicator is hidden even when there is no local player; only the crosshair
        // and control updates below need one.
        crosshairMng.HideReloadIndicator();
        
        ActionController myPlayer = ActorManager.Instance.LocalPlayer;
        if (myPlayer == null)
            return;
        crosshairMng.ChangeWeaponCrosshair(weapon, isPlayerNotStd);
        control.OnReloadOver(weapon);

    }
    /// <summary>
    /// 显示伤害文字
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="position"></param>
    public void ShowDamageText(int damage, Vector3 position, BodyType type = BodyType.Chest,bool isCrit = false)
    {
    }
    /// <summary>
    /// 玩家血量变化是指示器改变显示
    /// </summary>
    public void OnPlayerHpChange(float curHp, int totalHp, int deltaHp)
    {
        indicator.OnPlayerHpChange(curHp, totalHp, deltaHp);
    }
    /// <summary>
    /// 血量改变了
    /// </summary>
    public void OnTeamMemHpChange(int instanceId, float newPercent)
    {
        indicator.OnTeamMemHpChange(instanceId, newPercent);
    }
    /// <summary>
    /// 队友死亡
    /// </summary>
    /// <param name="instanceId"></param>
    public void OnTeamMemBeKill(int instanceId)
    {
        indicator.OnTeamMemBeKill(instanceId);
    }
    /// <summary>
    /// 玩家死亡
    /// </summary>
    public void OnSBDead(int killerID, int deadID, int weaponID, bool isRevenge)
    {
    }
    /// <summary>
    /// 玩家重生
    /// </summary>
    public void OnPlayerReborn()
    {
    }
    /// <summary>
    /// 显示物品警告(医疗包、子弹、搜索英雄和反馈泉,高粉是右边，低粉是左边)
    /// </summary>
    public void ShowItemWarning(bool leftWarning, bool rightWarning)
    {
        
    }
    public void OnPVPStart()
    {
        
    }
    public void OnPVPEnd()
    {

    }


    #endregion

    #region 战斗中UI表现

    /// <summary>
    /// 绘制伤害方向指示
    /// </summary>
    /// <param name="ac"></param>
    /// <param name="player"></param>
    public void OnPlayerBeHit(Pawn ac, ActionController player)
    {
        indicator.OnPlayerBeHit(ac, player);
    }
    /// <summary>
    /// 子弹发射的时候
    /// </summary>
    public void OnFireAmmo(int cur, int total)
    {
        // Each shot updates both the ammo counter and the crosshair's firing display; RefreshAmmo
        // also comes through this method.
        control.OnFireAmmo(cur, total);
        crosshairMng.OnFireAmmo();

    }

    /// <summary>
    /// 玩家移动时
    /// </summary>
    public void ShowMoveAni(float x, float y)
    {
        crosshairMng.ShowMoveAni(x, y);
    }

    /// <summary>
    /// 开枪回复
    /// </summary>
    public void ShowRecoil()
    {
        crosshairMng.ShowSinperRecoil();
    }

    /// <summary>
    /// 开枪状态从左往右的回复
    /// </summary>
    public void ShowBx()
    {
        crosshairMng.ShowBx();
    }

    /// <summary>
    /// 退出开枪状态动画
    /// </summary>
    public void QuitBx()
    {
        crosshairMng.QuitBx();

    }
    /// <summary>
    /// 移动到掩体时
    /// </summary>
    public void OnMoveToBunker(Bunker bunker)
    {
        control.OnMoveToBunker(bunker);
    }

    #endregion

    #region 暂停菜单
    /// <summary>
    /// 创建暂停页面
    /// </summary>
    private void CreatePausePage()
    {
        // The prefab is loaded from Constant.UIPagesPath and parented without keeping its world
        // position, so it takes the canvas layout. It stays inactive until ShowPause.
        GameObject pausePageObj = Instantiate(ResManager.GetInstance().Load(Constant.UIPagesPath + "PausePage")) as GameObject;
        pausePage = pausePageObj.GetComponent<PausePage>();
        pausePageObj.transform.SetParent(this.transform, false);
        pausePageObj.SetActive(false);
    }

    #endregion

    #region 章节页面
    /// <summary>
    /// 创建章节标题页面
    /// </summary>
    private void CreateChapterTitle()
    {
       
    }
    public GameObject[] gameObjects;
    public GameObject DescoutObj;//商店
    
    public PackagePopPage Package;
    public PackagePopPage LosePackage;
    public void CreatLibao()
    {
        // A single PackagePopPage instance serves both Package and LosePackage, so both fields
        // refer to the same component. It starts inactive.
        GameObject PackageUI = Instantiate(ResManager.GetInstance().Load(Constant.UIPopPagesPath + "PackagePopPage")) as GameObject;
        Package = PackageUI.GetComponent<PackagePopPage>();
        LosePackage = PackageUI.GetComponent<PackagePopPage>();
        PackageUI.transform.SetParent(this.transform, false);
        PackageUI.SetActive(false);
        
    }
    #endregion

    #region 赢了失败了页面
    /// <summary>
    /// 创建胜利界面
    /// </summary>
    public void CreateWinPage()
    {
        // Each call instantiates a fresh WinPage and replaces the winPage reference; ShowWin calls
        // this before it touches winPage.
        GameObject winPageObj = Instantiate(ResManager.GetInstance().Load(Constant.UIPagesPath + "WinPage")) as GameObject;
        winPage = winPageObj.GetComponent<WinPage>();
        winPageObj.transform.SetParent(this.transform, false);
        winPageObj.SetActive(false);
    }
    /// <summary>
    /// 创建失败界面
    /// </summary>
    private void CreateLosePage()
    {
        GameObject losePageObj = Instantiate(ResManager.GetInstance().Load(Constant.UIPagesPath + "LosePage")) as GameObject;
        losePage = losePageObj.GetComponent<LosePage>();
        losePageObj.transform.SetParent(this.transform, false);
        losePageObj.SetActive(false);
    }
    #endregion

    #region 跳转页面等
    /// <summary>
    /// 刷新准星透明度
    /// </summary>
    public void RefreshCrosshair(float currAccuracy)
    {
        crosshairMng.DrawCrosshair(currAccuracy);
    }

    public void ShowCrossHair()
    {
        // Requires the local player's AIAgent to be an AIPlayerBase; otherwise the as-cast yields
        // null and the next line throws.
        AIPlayerBase agent = ActorManager.Instance.LocalPlayer.AIAgent as AIPlayerBase;
        bool isSnip = agent._weaponManager.MasterWeapon.IsSnipeGun();
        // While standing, the aim crosshair type follows the master weapon. Otherwise the default
        // crosshair is enabled only if the current weapon is not a sniper gun; when it is, nothing
        // changes.
        if (agent.IsStand() || agent.IsStanded())
        {
            crosshairMng.ShowUseItemCrosshair(isSnip ? CrosshairType.SnipeAim : CrosshairType.OtherAim);
        }
        else if (!ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.CurrentWeapon().IsSnipeGun())
        {
            crosshairMng.SetDefaultCrossfireEnable(true);
        }
    }
    /// <summary>
    /// 点击技能
    /// </summary>
    /// <param name="skillId">技能编码</param>
    /// <param name="cd">冷却</param>
    public void ShowCoolDown(int skillId, float cd)
    {
        control.ShowCoolDownBySkillId(skillId, cd);
    }
    /// <summary>
    /// 初始化道具
    /// </summary>
    /// <param name="skills">道具</param>
    public void InitItems(List<EquipSkill> skills)
    {
        // The battle control counts are set before PVEGameManager receives the same skill list;
        // UpdateItems keeps the same order.
        control.InitItemCount(skills);
        PVEGameManager.Instance.InitSkills(skills);
    }
    /// <summary>
    /// 更新道具数量
    /// </summary>
    /// <param name="skill">道具</param>
    /// <param name="type">操作类型</param>
    public void UpdateItems(EquipSkill skill,ItemOpType type)
    {
        control.UpdateItemCount(skill, type);
        PVEGameManager.Instance.UpdateSkill(skill);
    }
    /// <summary>
    /// 初始化准星位置及弹夹数量
    /// </summary>
    public void InitWeapons(HWeapon weapon)
    {
        control.InitWeapons(weapon);
        
    }

    /// <summary>
    /// 显示准星技能使用时间冷却
    /// </summary>
    public void ShowUseLimit(float limitTime)
    {
        crosshairMng.ShowCoolDown(limitTime);
    }
    /// <summary>
    /// 停止显示准星技能使用时间冷却
    /// </summary>
    public void HideUseLimit()
    {
        crosshairMng.StopCoolDown();
    }

    /// <summary>
    /// 隐藏指示器(购买武器页面)
    /// </summary>
    public void Hide()
    {
        this.GetComponent<Canvas>().enabled = false;
    }
    /// <summary>
    /// 隐藏操作面板(视频时)
    /// </summary>
    public void HideBattleControl()
    {
        // Only SniperSlider is hidden, and only one second later through the Delay coroutine; the
        // rest of the control panel is left as it is.
        StartCoroutine(Delay(delegate()
        {
            control.SniperSlider.gameObject.SetActive(false);
        }, 1.0f));

    }
    /// <summary>
    /// Delay
    /// </summary>
    /// <param name="action">Action.</param>
    /// <param name="delaySeconds">Delay seconds.</param>
    public static IEnumerator Delay(Action action, float delaySeconds)
    {
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the wait does not
        // progress and the action is held back.
        yield return new WaitForSeconds(delaySeconds);
        action();
    }
    /// <summary>
    /// 播放视频时隐藏操作面板(视频结束时显示)
    /// </summary>
    public void HidenBattleControl()
    {
    }
    /// <summary>
    /// 按比例重设大小隐藏
    /// </summary>
    public void AccordingBattleControl()
    {
    }
    /// <summary>
    /// 禁用开火按钮
    /// </summary>
    public void DisableBattleControl()
    {
        // Only the Button components are switched off, so the objects stay visible.
        // GetComponentsInChildren without includeInactive skips buttons on inactive objects.
        Button[] buttons = control.GetComponentsInChildren<Button>();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].enabled = false;
        }
    }
    /// <summary>
    /// 启用开火按钮
    /// </summary>
    public void EnableBattleControl()
    {
        Button[] buttons = control.GetComponentsInChildren<Button>();
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].enabled == false)
                buttons[i].enabled = true;
        }
    }
    /// <summary>
    /// 进入营救模式或通关时隐藏攻击控件
    /// </summary>
    public void HideAttackControl(bool toHide)
    {
        if (toHide)
        {
            // EndBreathIcon runs only when hiding, and before the panel is deactivated.
            control.EndBreathIcon();
            control.gameObject.SetActive(false);
        }
        else
        {
            control.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 显示战斗面板
    /// </summary>
    public void ShowBattleControl()
    {
        // Reverses the hiding steps: the canvas, panel, crosshair and indicator are shown, the
        // ammo display is refreshed from the master weapon, and SniperSlider is reactivated.
        Show();
        control.gameObject.SetActive(true);
        crosshairMng.gameObject.SetActive(true);
        indicator.Show();
        //加载子弹UI
        RefreshAmmo();
        control.SniperSlider.gameObject.SetActive(true);
    }
    /// <summary>
    /// 显示指示器
    /// </summary>
    public void Show()
    {
        if (!this.GetComponent<Canvas>().enabled)
        {
            this.GetComponent<Canvas>().enabled = true;
        }
    }
    
    /// <summary>
    /// 赢了页面
    /// </summary>
    public void ShowWin(LevelUpData levelUpData, PVELevelManager.SrvAward[] awards,
        PVELevelManager.KillAward[] kllAwards, int score)
    {
        // The win page is built first because later steps activate and fill winPage. Time is
        // frozen 0.3 seconds later through DealyTimePause, after the HUD has been stripped and the
        // page filled.
        CreateWinPage();
        Invoke("DealyTimePause",0.3f);
        control.HideTouchlayer();
        control.RemoveFireBtnTriger();
        control.SniperSlider.enabled = false;
        HideBattleControl();
        indicator.IsKillAll=true;
        indicator.IsKilltarget = true;
        indicator.ShowTaskLabel();
        winPage.gameObject.SetActive(true);

        ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.StopRain();

        control.HideBtEffect();

        // ChangeInfo inside WaiteTime runs at once, during StartCoroutine, because it comes before
        // the coroutine's first yield.
        StartCoroutine(WaiteTime(levelUpData, awards, kllAwards, score));
        control.IsCanSetShader = false;
        control.IsGameoverSetShader();

        //结束的时候 购买武器商店

        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange && StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.id) == null)
        {
          // In target range mode, a discount page is opened for the temporary weapon when its id
          // has no entry in storage. The page is kept in DescoutObj.
          GameObject DescoutObjnw = Instantiate(ResManager.GetInstance().Load(Constant.UIPopPagesPath + "BattleDescount")) as GameObject;
           
          DescoutObjnw.transform.SetParent(this.transform, false);
          DescoutObj = DescoutObjnw;
          DescoutObj.SetActive(true);
          DescoutObj.GetComponentInChildren<WeaponDescountPopPage>().Init(UserRoleManager.Instance.userRoleInfo.TargetRangeTempWapon);
        }
        
    }

    IEnumerator WaiteTime(LevelUpData levelUpData, PVELevelManager.SrvAward[] awards,
        PVELevelManager.KillAward[] kllAwards, int score)
    {
        winPage.ChangeInfo(levelUpData, awards, kllAwards, score);
        StopCoroutine("WaiteTime");
        yield return new WaitForSeconds(3f);
    }

    void DealyTimePause()
    {
        // A time scale of 0 stops scaled time, so anything driven by Time.deltaTime or
        // WaitForSeconds halts while Update keeps running.
        Time.timeScale = 0;
    }
    /// <summary>
    /// 失败页面
    /// </summary>
    public void ShowFailed( PVELevelManager.SrvAward[] awards,
        PVELevelManager.KillAward[] kllAwards)
    {
        
        // Follows the same steps as ShowWin with the lose page, but without the task label, the
        // rain stop or the discount offer.
        CreateLosePage();
        Invoke("DealyTimePause", 0.3f);
        //隐藏Hud
        HideBattleControl();
        control.RemoveFireBtnTriger();
        control.SniperSlider.enabled = false;
        control.HideTouchlayer();
        control.HideBtEffect();
        losePage.gameObject.SetActive(true);
        StartCoroutine(WaiteLoseTime(awards, kllAwards));
        control.IsCanSetShader = false;
        control.IsGameoverSetShader();
    }

    IEnumerator WaiteLoseTime(PVELevelManager.SrvAward[] awards,
        PVELevelManager.KillAward[] kllAwards)
    {
        losePage.ChangeInfo(awards, kllAwards);
        StopCoroutine("WaiteLoseTime");
        yield return new WaitForSeconds(3f);
    }
    /// <summary>
    /// 检查是否开启新手关卡
    /// </summary>
    private bool CheckTutorialPhase()
    {
        // Returns true only after it has sent the game to SurvivalModePage; callers then skip
        // their own scene change.
        TutorialPhase currentPhase = GlobalMiscData.TutorialPhase;
        // Because && binds tighter than ||, there are three cases: the blacklist tutorial phase
        // with the blacklist static level won, the reward tutorial phase with the reward static
        // level won, or the battle tutorial phase. Each case also needs _hasPlayed to be false.
        if ((StageManager.Instance.IsStageLevelWin((int)StaticValueManager.Instance.GetStaticValue(StaticType.BlackList)) && currentPhase == TutorialPhase.TutorialBlackListMode) ||
            StageManager.Instance.IsStageLevelWin((int)StaticValueManager.Instance.GetStaticValue(StaticType.RewardMode)) && currentPhase == TutorialPhase.TutorialReMode ||
            currentPhase == TutorialPhase.TutorialBattle)
        {
            if (_hasPlayed == false)
            {
                // Page data for WeaponDisplayPage and SurvivalModePage is queued through
                // AddPageDataWithTargetFront before the scene change to UIScene.
                PageManager.PageData weapData = new PageManager.PageData("WeaponDisplayPage", null, true, null);
                PageManager.PageData preData = new PageManager.PageData("SurvivalModePage", null, true, null);
                PageManager.Instance.AddPageDataWithTargetFront(weapData, preData);
                PageManager.Instance.GoScene("UIScene", "SurvivalModePage");
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 转跳下一局
    /// </summary>
    public void RestartGame()
    {
        if (!CheckTutorialPhase())
        {
            PageManager.Instance.GoScene("UIScene", "WeaponReplace");
        }

    }
    /// <summary>
    /// 返回选择关卡界面
    /// </summary>
    public void GoSelectLevelPage()
    {
        if (!CheckTutorialPhase())
        {
            PageManager.Instance.GoScene("UIScene", "WeaponDisplayPage");
        }

    }
    /// <summary>
    /// 返回武器简称界面
    /// </summary>
    /// <param name="id"></param>
    public void GoWeaponPartinfo(int id, Ixvovik.StageLevel sl)
    {
        if (!CheckTutorialPhase())
        {
            PageManager.Instance.GoScene("UIScene", "Weaponpartinfopage",id,sl);
        }
    }
    /// <summary>
    /// 回到备战界面
    /// </summary>
    public void GoPreparePage()
    {
        if (!CheckTutorialPhase())
        {
            PageManager.Instance.GoScene("UIScene", "SurvivalModePage");
        }

    }
    /// <summary>
    /// 进入武器零件商
    /// </summary>
    public void GoWeaponInfoPage()
    {
        if (!CheckTutorialPhase())
        {
            // Opens WeaponInfoPage for the id of the player's primary weapon.
            PageManager.Instance.GoScene("UIScene", "WeaponInfoPage", UserRoleManager.Instance.userRoleInfo.GetPrimaryWeapon().props.id, false);
        }
    }
    /// <summary>
    /// 进入战场部署 
    /// </summary>
    public void GoCommandoPage()
    {
    }
    /// <summary>
    /// 进入军械库
    /// </summary>
    public void GoStoragePage()
    {
        if (!CheckTutorialPhase())
        {
        }
    }
    /// <summary>
    /// 进入Mission
    /// </summary>
    public void GoMissionPage()
    {
        if (!CheckTutorialPhase())
        {
            PageManager.Instance.GoScene("UIScene", "MissionPage");
        }
    }
    /// <summary>
    /// An enemy's state towards a pawn (a UAV attacking it). Nothing to show it with: the battle UI has no state
    /// hint, and the warnings the indicator could raise (WarningIndicator) have empty bodies in the game's code.
    /// </summary>
    public void ShowAIState(AIState state, Pawn target)
    {
    }

    #endregion
    #region 暂停
    /// <summary>
    /// 显示暂停界面
    /// </summary>
    public void ShowPause()
    {
        // Pause is refused when there is no page, while GameRoutineAnimation reports a player
        // animation, or during bullet-fly time. Otherwise the page is shown and moved to the last
        // sibling so it draws above the other canvas children.
        if (pausePage != null && !GameRoutineAnimation.Instance.ISPlayerAniamtor() && 
            !PVELevelManager.Instance.IsBulletFlyTime)
        {
            pausePage.Show();
            pausePage.transform.SetAsLastSibling();
        }
    }
    /// <summary>
    /// 伤害分析中途判断调用暂停界面退出的方法
    /// </summary>
    public void ClosePause()
    {
        // Requires pausePage; the page's own continue handler does the closing.
        pausePage.OnClickContinue();
    }
    #endregion
    #region 设置时间
    /// <summary>
    /// 设置剩余时间文本
    /// </summary>
    /// <param name="remainTime"></param>
    public void SetTimeText(float remainTime)
    {
        // Negative times leave the text as it was.
        if (remainTime < 0f)
        {
            return;
        }
        // The fraction is truncated, so 125.7 becomes 125 and shows 02:05. Any value from 0 to
        // just under 1 shows 00:00 and marks the indicator's time as over. Minutes above 99 take
        // three digits.
        int time = (int)remainTime;
        indicator.timmer.text = string.Format("{0:d2}:{1:d2}", time / 60, time % 60);
        Instance.indicator.timmer.transform.parent.gameObject.SetActive(true);
        if (indicator.timmer.text == "00:00")
        {
            Instance.indicator.IsTimeOver = true;
        }
    }
    /// <summary>
    /// 在营救模式下结束操控载具时，结束UI自动返回
    /// </summary>
    public void ReleaseFireButton()
    {
        control.EndBreathIcon();
    }
    #endregion
    #region 连击分数等
    /// <summary>
    /// 清除伤积分计算文本
    /// </summary>
    public void ClearComboInfo()
    {
        indicator.ClearTmpText();
    }
    #endregion
    /// <summary>
    /// 刷新子弹数量
    /// </summary>
    public void RefreshAmmo()
    {
        // Reads the master weapon, not the current one, and pushes its clip and total counts
        // through OnFireAmmo.
        HWeapon currWeapon = ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon;
        Instance.OnFireAmmo(currWeapon.CurrAmmo, currWeapon.CurrAmmoTotal);
    }
    /// <summary>
    /// OnDestroy
    /// </summary>
    public void OnDestroy()
    {
        // _instance is cleared only if this object is the registered instance.
        CancelInvoke("HeartBeatingTextChaning");
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void EnableAwardMode(bool isAward)
    {
        // Award mode turns off weapon switching and turns on the coin collector; passing false
        // reverses both.
        control.EnableSwitchWeapon(!isAward);
        indicator.EnableCoinCollecter(isAward);
    }
    public void EnableGVEMode()
    {
    }
    public void ShowGveResult(bool isWin)
    {
        HideBattleControl();
    }

    /// <summary>
    /// 显示交流框
    /// </summary>
    /// <param name="upc">上方文字颜色</param>
    /// <param name="up">上方文字内容</param>
    /// <param name="downc">下方文字颜色</param>
    /// <param name="down">下方文字内容</param>
    public void ShowTalkFarm(Color upc, string up, Color downc, string down)
    {
        // up and down are localization keys, resolved through Localization before display.
        // talkFarm and the two Text fields are inspector fields.
        talkFarm.gameObject.SetActive(true);
        upcontent.color = upc;
        downcontent.color = downc;
        upcontent.text = Localization.Instance.GetText(up);
        downcontent.text = Localization.Instance.GetText(down);
    }
    /// <summary>
    /// 子弹时间控制
    /// </summary>
    /// <param name="show"></param>
    public void ColBtEffect(bool show)
    {
        btimage.SetActive(show);
    }
    public GameObject talkFarm;
    public Text upcontent;
    public Text downcontent;
    public GameObject btimage;

}
