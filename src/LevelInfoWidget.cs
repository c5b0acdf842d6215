/*
 * Shows the selected stage level's details on the level-select screen, reading level data, pass
 * results and static values from StageManager and the player's role data and writing them into
 * labels, star images and buttons. Init, Refresh and every event handler follow the same order:
 * store a StageSelect, call RefreshData to reload _stage, _stageLevel and _levelResultList, then
 * call RefreshUI to write the widgets. Event handlers are registered in OnEnable and removed in
 * OnDisable and OnDestroy. When Sac.chaper is above the newest unlocked chapter, flushUI fills the
 * widgets with placeholders and the start button is locked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Ixvovik;
using DG.Tweening;

// 当前关卡的数据显示Widget
public class LevelInfoWidget : WidgetBase
{

    #region 基础属性
    // Level Base Info
    [SerializeField]
    private Button _left_btn;
    /// <summary>
    /// Shown by CheckBtnShow only when the current level has been won and is not the last level of
    /// its chapter.
    /// </summary>
    [SerializeField]
    private Button _right_btn;

    [Header("----- Level Base Info -----")]
    public Label levelNum;              // 小关数字
    public Label levelRward;            // 通关奖励金币数
    public Label levelDesc;             // 关卡描述文本
    public Label levelName;             // 关卡名称
    public GameObject priWarn;			// 主武器强化off标签
    public GameObject secWarn;			// 副武器强化off标签
    public Label levelNeedPowerTip;     // 战力提示文本
    public Text PrimayCurPowerTip;      // 主武器当前战力值
    public Text SecondaryCurPowerTip;   // 副武器当前战力值
    public Label PrimayWeaponName;      // 主武器名称
    public Label SecondaryWeaponName;   // 副武器名称

    public Label CurChapterLevelNum;

    // Level Conditions
    [Header("----- Level Conditions -----")]
    public Label[] levelConditions;         // 通关条件文本
    public Image[] levelResultStars;		
    public Image[] levelStart;

    public Sprite starNormal;
    public Sprite starLight;

    // Level Awards
    [Header("----- Level Awards -----")]
    public Image[] propIcons;               // 关卡奖励道具图标集合
    public Image[] colorTriangles;
    public Image[] propColorBgs;
    public AwardFloatInfoWidget[] awardFloatWidgets;    // 奖励道具悬浮说明组
    #endregion

    IEnumerator _moveAni;
    float _elapse = 0;

    // 关卡数据
    private List<Ixvovik.LevelResult> _levelResultList = new List<LevelResult>();
    private List<Ixvovik.Props> _awardInfos = new List<Props>();

    // 关卡扩展类
    private Ixvovik.Stage _stage = null;
    /// <summary>
    /// Stays null until RefreshData finds a level for _stageSelected; RefreshUI and CheckBtnShow
    /// read its id, fire, ep and gold_base.
    /// </summary>
    public Ixvovik.StageLevel _stageLevel = null;

    // 选中关信息
    public StageSelect _stageSelected = StageSelect.Default;

    //记录武器的id进入强化界面
    private int _CurId;
    #region 新增加内容
    //当前武器战力
    public Text Needpower;
    //需要战力
    public Text CurPower;
    //金币
    public Text AwardMoney;
    //星星
    public Image[] Ep;
    public Text Curtext;
    public Text Maxtext;
    public SurvivalModePage smp;
    public RectTransform[] Progress;
    public Image _Icon;
    public Text _EPnum;
    public GameObject NoLock;
    public GameObject Lock;
    public Image LockImage;
    public List<Sprite> LockSp = new List<Sprite>();
    //挑战选中
    public Material hui;
    public StageAniCtrl Sac;
    public Button StartBtn;
    #endregion
    #region Unity系统方法

    bool IsAnimator =true;
    private void OnEnable()
    {
        // Registering on every enable pairs with DetachEvent in OnDisable, so handlers are not
        // added twice across hide and show cycles.
        AttachEvent();
        IsAnimator = true;
    }

    private void OnDisable()
    {
        DetachEvent();
    }

    private void OnDestroy()
    {
        DetachEvent();
    }

    #endregion
    #region 重写方法

    public override void Init(params object[] options)
    {
        // options[0] must be a StageSelect; the cast throws for any other type.
        _stageSelected = (StageSelect)options[0];
        RefreshData();
        for (int i = 0; i < awardFloatWidgets.Length; i++)
        {
            awardFloatWidgets[i].gameObject.SetActive(false);
        }
        RefreshUI();

    }

    // 是否显示前后切换按钮
    private void CheckBtnShow()
    {
        _left_btn.gameObject.SetActive(_stageSelected.lIndex == 1 ? false : true);
        // Example: in a chapter whose maximum level number is 10, level 10 hides the right arrow
        // even when won, and level 4 shows it only once won.
        bool isOpen = StageManager.Instance.IsStageLevelWin(_stageLevel.id);
        var maxNum = StageManager.Instance.GetMaxStageNumOfChapter(_stageSelected.cIndex);
        var isNotEnd = maxNum == _stageLevel.stage_no ? false : true;
        _right_btn.gameObject.SetActive(isOpen && isNotEnd);
    }

    // 当鼠标在奖励道具上悬停
    private void OnAwardTouched(int tag , bool isShow)
    {
        awardFloatWidgets[tag].gameObject.SetActive(isShow);
    }

    // 刷新数据
    private void RefreshData()
    {
        // When no level matches the selection, the method returns without touching the fields, so
        // the previous level's data stays in place and RefreshUI redraws it.
        if (StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected) == null)
        {
            return;
        }
        _stage = StageManager.Instance.GetStageWithStageSelect(_stageSelected);
        _stageLevel = StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected);
        // Loads every "LevelResult" row on each refresh and keeps those belonging to the current
        // level.
        _levelResultList = DAO<LevelResult>.GetAllInfos("LevelResult").FindAll(p => p.level_id == _stageLevel.id);
        _awardInfos.Clear();
    }

    // 获取关卡的历史结果值
    private List<int> GetHistoryResult()
    {
        StageResult result = null;
        // Returns null when no StageResult is stored for this level id, so callers must check
        // before using the list.
        StageManager.Instance.stageResultDict.TryGetValue(_stageLevel.id, out result);
        if (result != null)
        {
            return result.GetHistoryResult();
        }
        return null;
    }

    #endregion

    // 重载刷新事件
    public override void Refresh(params object[] options)
    {
        RefreshData();
        RefreshUI();
    }

    // 刷新UI
    private void RefreshUI()
    {
        if (_stage == null || _stageLevel == null || _levelResultList == null)
        {
            return;
        }
        // A locked chapter leaves the widgets as flushUI set them.
        if (Sac.chaper > StageManager.Instance.GetNewestChapterUnLocked())
        {
            return;
        }
        CheckBtnShow();
        //关卡描述信息
        levelDesc.Text = Localization.Instance.GetText(_stage.desc);
        //关卡名称
        levelName.Text = Localization.Instance.GetText(_stage.name);

        levelRward.Text = _stageLevel.gold_base.ToString();

        int pTime = StageManager.Instance.GetPassTimes(_stageLevel.id);
        int times = _stageLevel.times - pTime % 100;



        int curPower = (int)UserRoleManager.Instance.userRoleInfo.roleAttr.battlePower;
        int needPower = UserRoleManager.Instance.userRoleInfo.GetRoleFire();


        // 主副武器战力战力对比——逻辑修改

        string str0 = curPower >= _stageLevel.power ? "#00FF80FF" : "red";
        string str1 = needPower >= _stageLevel.fire ? "#6DBD43FF" : "red";



        // 使用新的战力来计算
        PrimayCurPowerTip.text = UserRoleManager.Instance.userRoleInfo.GetRolePrimaryFire().ToString();
        Curtext.text = _stageLevel.stage_no.ToString();
        Maxtext.text = StageManager.Instance.GetMaxStageNumOfChapter(_stageSelected.cIndex).ToString();

        CurPower.text =_stageLevel.fire.ToString();

        //需要战力传入的process应该是当前关卡所推荐的最低主武器的fire
        WeaponData id = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        
        if (id == null)
        {
            Needpower.text = 0.ToString();
        }
        else
        {
            Needpower.text = id.power.Value.ToString();
            // Example: weapon power 800 against stage fire 1000 turns CurPower red and shows
            // _Icon; power 1000 turns both green, since equality counts as enough.
            if ( id.power.Value< _stageLevel.fire)
            {
                Needpower.color = Color.white;
                CurPower.color = Color.red;
                _Icon.gameObject.SetActive(true);

            }
            else
            {
                _Icon.gameObject.SetActive(false);
                Needpower.color = Color.green;
                CurPower.color = Color.green;


            }
        }
        if (StageManager.Instance.IsStageLevelWin(_stageLevel.id))
        {
            // A won level pays gold_base times RepeatPassLevelAwardRate, truncated by the int
            // cast: 333 at a rate of 0.5 gives 166.5, shown as 166.
            float AwardRate = StaticValueManager.Instance.GetStaticValue(StaticType.RepeatPassLevelAwardRate);
            AwardMoney.text = ((int)((_stageLevel.gold_base) * AwardRate)).ToString();
        }
        else
        {
            AwardMoney.text = _stageLevel.gold_base.ToString();
        }
       
       //关卡路数，star
        for(int i=0;i<Ep.Length;i++)
        {
            // The first ep images are enabled and the rest disabled: ep 2 with three images shows
            // images 0 and 1; an ep larger than the array shows all of them.
            if(i<_stageLevel.ep)
            {
                Ep[i].enabled = true;
            }
            else
            {
                Ep[i].enabled = false;
            }
        }
        _EPnum.text = " "+_stageLevel.ep;
    }
  



    // 主副武器升级点击事件回调
    public void OnUpGradePage(int tag)
    {
        // Tag 1 opens the upgrade page for the equipped primary weapon and tag 2 for the
        // secondary; other tags do nothing, and _CurId keeps the last id sent.
        switch (tag)
        {
            case 1:
                _CurId = UserRoleManager.Instance.userRoleInfo.srvData.primary;
                PageManager.Instance.GoPage("WeaponUpgradePage", _CurId, null, false);
                break;
            case 2:
                _CurId = UserRoleManager.Instance.userRoleInfo.srvData.secondary;
                PageManager.Instance.GoPage("WeaponUpgradePage", _CurId, null, false);
                break;
            default:
                break;
        }
    }

    #region 网络事件

    /// <summary>
    /// 注册事件
    /// </summary>
    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterChanged, OnChapterChanged);    // 章节切换事件处理方法
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChapterTypeChanged); // 章节类型切换事件处理方法
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_LevelSelected, OnLevelSelected);              // 关卡切换事件处理方法
        // The string key "ChapterChanged" is separate from UI_SLP_ChapterChanged and goes to a
        // different handler that also handles the locked-chapter state.
        EventDispatcher.RegEvent("ChapterChanged", ChapterChanged);
        EventDispatcher.RegEvent("WeaponEquipChangeStageInfo", WeaponEquipChangeStageInfo);

    }

    /// <summary>
    /// 反注册事件
    /// </summary>
    private void DetachEvent()
    {
        // Hiding _Icon here means it stays hidden on the next show until RefreshUI compares weapon
        // power again.
        _Icon.gameObject.SetActive(false);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterChanged, OnChapterChanged);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChapterTypeChanged);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_LevelSelected, OnLevelSelected);
        EventDispatcher.UnRegEvent("ChapterChanged", ChapterChanged);
        EventDispatcher.UnRegEvent("WeaponEquipChangeStageInfo", WeaponEquipChangeStageInfo);
    }

    // 处理章节变化事件
    private object[] ChapterChanged(bool hasCallback, object[] options)
    {
 
        // RefreshData runs before the lock check so the fields match the new selection even when
        // the chapter is locked and RefreshUI is skipped.
        _stageSelected = (StageSelect)options[0];
        RefreshData();
        if (Sac.chaper > StageManager.Instance.GetNewestChapterUnLocked())
        {
            flushUI();
            // A locked chapter disables the start button, hides its "start" child and gives it the
            // hui material.
            StartBtn.interactable = false;
            StartBtn.transform.FindChild("start").gameObject.SetActive(false);
            StartBtn.GetComponent<Image>().material = hui;

        }
        else
        {
            NoLock.SetActive(true);
            Lock.SetActive(false);

            StartBtn.GetComponent<Animator>().enabled = true;
            RefreshData();
            RefreshUI();
            StartBtn.interactable = true;
            // The "start" child's visibility depends only on whether the fixed level id 200102 is
            // won, not on the selected level.
            if (StageManager.Instance.IsStageLevelWin(200102) )
            {
                StartBtn.transform.FindChild("start").gameObject.SetActive(false);
            }
            else
            {
                StartBtn.transform.FindChild("start").gameObject.SetActive(true);
            }
            // Setting the material to null returns the button image to its default material,
            // undoing the hui material from the locked branch.
            StartBtn.GetComponent<Image>().material = null;
        }
        
        return null;
    }

    // 章节信息改变事件
    private object[] OnChapterChanged(bool hasCallback, object[] options)
    {
        _stageSelected = (StageSelect)options[0];
        RefreshData();
        RefreshUI();
        return null;
    }

    // 章节类型切换事件（普通<-->精英）
    private object[] OnChapterTypeChanged(bool hasCallback, object[] options)
    {
        _stageSelected = (StageSelect)options[0];
        RefreshData();
        RefreshUI();
        return null;
    }

    // 关卡切换事件
    private object[] OnLevelSelected(bool hasCallback, object[] options)
    {
        StageLevel levelStage = (StageLevel)options[0];
        // Only the level number and type change; cIndex is kept, so the chapter stays the same,
        // and is_elite is cast straight to LevelType.
        _stageSelected.lIndex = levelStage.stage_no;
        _stageSelected.lType = (LevelType)levelStage.is_elite;
        RefreshData();
        RefreshUI();
        return null;
    }
    // 武器装备变化事件处理（更新当前武器战力信息）
    private object[] WeaponEquipChangeStageInfo(bool hasCallback, object[] options)
    {
        // Only a call with exactly one option replaces the selection; otherwise the current
        // selection is kept and just the displayed values are recomputed.
        if (options.Length == 1)
        {
            _stageSelected = (StageSelect)options[0];
        }
        if (Sac.chaper > StageManager.Instance.GetNewestChapterUnLocked())
        {
            flushUI();
            StartBtn.interactable = false;
            StartBtn.transform.FindChild("start").gameObject.SetActive(false);
            StartBtn.GetComponent<Image>().material = hui;

        }
        else
        {
            NoLock.SetActive(true);
            Lock.SetActive(false);
            StartBtn.GetComponent<Animator>().enabled = true;
            RefreshData();
            RefreshUI();
            StartBtn.interactable = true;
            if (StageManager.Instance.IsStageLevelWin(200102))
            {
                StartBtn.transform.FindChild("start").gameObject.SetActive(false);
            }
            else
            {
                StartBtn.transform.FindChild("start").gameObject.SetActive(true);
            }
            StartBtn.GetComponent<Image>().material =null;
        }
      
        return null;
    }

    #endregion
    /// <summary>
    /// Puts the widget into its locked-chapter state; ChapterChanged and WeaponEquipChangeStageInfo
    /// call it when Sac.chaper is past the newest unlocked chapter.
    /// </summary>
    public void flushUI()
    {
        NoLock.SetActive(false);
        Lock.SetActive(true);
        StartBtn.GetComponent<Animator>().enabled = false;

        // The sprite is chosen by the name "UI_xuanguanBG" plus the chapter number; when no sprite
        // in LockSp has that name, Find returns null and the image has no sprite.
        LockImage.sprite = LockSp.Find(p => p.name == "UI_xuanguanBG" + Sac.chaper.ToString());

        #region 测试新添内容
        // The chained assignment sets both Curtext and Maxtext to "????".
        Curtext.text = 
        Maxtext.text = "????";
        CurPower.text = "????";
        Needpower.text = "????";
        _EPnum.text = string.Empty;
        AwardMoney.text = "????";
        for (int i = 0; i < Ep.Length; i++)
            Ep[i].enabled = false;
        #endregion
        levelDesc.Text = "后生，你已坚持半个时辰了哦";
        //关卡名称
        levelName.Text = "生存模式";

        // Both arrows stay hidden until a later RefreshUI runs CheckBtnShow again.
        _left_btn.gameObject.SetActive(false);
        _right_btn.gameObject.SetActive(false);
        _Icon.gameObject.SetActive(false);
    }


    /// <summary>
    /// 战斗点击
    /// </summary>
    public void OnBattleClick()
    {
    }


}
