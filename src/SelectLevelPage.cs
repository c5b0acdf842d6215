/*
 * Runs the level-selection screen, keeping the chosen chapter, difficulty, level number and level
 * type in _stageSelected. From that choice it redraws the difficulty menu, chapter arrows,
 * locked-chapter tip, energy cost and raid buttons. Init must run before OnEnter, because OnEnter
 * reads _stageSelected and _chapterList. Paging sends ChapterChanging to the chapter widget, and
 * the page only updates its selection when ChapterChangeAniCompleted comes back. Level picks
 * arrive through LevelSelected. The selection is saved to StageManager on exit and on destroy, and
 * the static enterMode tells the next Init how the page was reached.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;
using Ixvovik;
using LitJson;

#pragma warning disable 0108

public class SelectLevelPage : PageBase
{
    /// <summary>
    /// How the page was entered. Init hands this to StageManager to choose the starting selection;
    /// in this class only NewChapterUnLocked and UIBack are assigned.
    /// </summary>
    public enum EnterMode
    {
        None,
        UIEnter,
        UIBack,

        BattleBackFail,
        BattleBackWinNoNewUnlock,
        BattleBackWinNewUnlock,

        RaidBack,
        NewChapterUnLocked
    };

    /// <summary>
    /// Static, so it outlives page instances and is still set when the page is opened again.
    /// </summary>
    public static EnterMode enterMode = EnterMode.UIEnter;

    [SerializeField]
    UnityEngine.UI.Button _leftBtn;
    [SerializeField]
    UnityEngine.UI.Button _rightBtn;

    [SerializeField]
    LevelChapterWidget _levelChapterWidget;

    public Sprite normalSprite;
    public Sprite lightSprite;
    public Label egCostLabel;

    public Button raidButton;
    public Button raidButtonLocked;
    public Button battleButton;
    public GameObject menuOne;
    public GameObject menuTwo;
    public GameObject menuThree;
    public Image[] menuOneBtnIcons;
    public Image[] menuTwoBtnIcons;
    public Image[] menuThreeBtnIcons;
    public GameObject[] menuOneArrow;
    public GameObject[] menuTwoArrow;
    public GameObject[] menuThreeArrow;

    [Header("----- Chapter Locked Tip -----")]
    public GameObject chapterLocked;
    public Label chapterTitle;
    public Label unlockTip;

    public GameObject _highlightArrow;

    public GameObject _highLightArrowChapter;
    public GameObject _highLightArrowChapter1;
    /// <summary>
    /// Filled by Init; its Count is treated as the last chapter index when showing the right arrow.
    /// </summary>
    List<Chapter> _chapterList = null;
    /// <summary>
    /// Level data for the current selection, read by the raid buttons and the energy cost label.
    /// </summary>
    StageLevel _stageLevel = null;
    /// <summary>
    /// Current chapter index, difficulty, level number and level type; every refresh reads from it.
    /// </summary>
    StageSelect _stageSelected = StageSelect.Default;

    /// <summary>
    /// An explicit selection in options[0] wins. Without one, the start comes from saved state
    /// combined with enterMode.
    /// </summary>
    public override void Init(params object[] options)
    {
        if (options != null && options.Length >= 1)
        {
            _stageSelected = (StageSelect)options[0];
        }
        else
        {
            // Runs at most once per chapter: the saved sign blocks repeats, and chapter 1 is
            // excluded by the unlockedIndex > 1 test.
            if (StageManager.Instance.IsNewChapterUnLocked() && !StageManager.Instance.IsNewestChapterStoryStartShowed())
            {
                int unlockedIndex = StageManager.Instance.GetNewestChapterUnLocked();
                if (unlockedIndex > 1 && !Ixvovik.LocalDataManager.Instance.GetStoryAutoNewChapterSign(unlockedIndex))
                {
                    enterMode = EnterMode.NewChapterUnLocked;
                    Ixvovik.LocalDataManager.Instance.SaveStoryAutoNewChapterSign(unlockedIndex, isShowed: true);
                }
            }
            _stageSelected = StageManager.Instance.GetLastStageSelectedWithEnterMode(enterMode);
        }

        // Only chapters with id below 5 are loaded, so the arrows never page past the fourth
        // chapter.
        _chapterList = DAO<Chapter>.GetInfosWithSql("select * from Chapter where id<5");
        _levelChapterWidget.Init(_stageSelected);
    }
    #region Core Method
    /// <summary>
    /// RefreshData must come first, because RefreshUI's cost label reads the _stageLevel that
    /// RefreshData sets.
    /// </summary>
    protected override void OnEnter()
    {
        base.OnEnter();

        RefreshData();
        RefreshUI();

        // 事件绑定
        AttachEvent();
    }

    /// <summary>
    /// Saves the selection so a later Init with no options can restore it; the save is skipped when
    /// StageManager.Instance is null.
    /// </summary>
    protected override void OnExit()
    {
        base.OnExit();

        // 事件解绑
        DetachEvent();
        if(StageManager.Instance!=null)
            StageManager.Instance.SaveLastStageSelected(_stageSelected);
    }

    /// <summary>
    /// Repeats the exit cleanup so the listeners are removed and the selection is kept even if the
    /// page is destroyed without exiting.
    /// </summary>
    protected override void OnDestroy()
    {
        DetachEvent();
        if (StageManager.Instance != null)
            StageManager.Instance.SaveLastStageSelected(_stageSelected);
    }
    #endregion

    #region UIHandler
    /// <summary>
    /// Only requests the change; the selection updates when the widget answers with
    /// ChapterChangeAniCompleted. For example, on chapter 3 this sends 2.
    /// </summary>
    public void LeftBtnClicked()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterChanging, _stageSelected.cIndex-1);
    }

    public void RightBtnClicked()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterChanging, _stageSelected.cIndex+1);
    }

    /// <summary>
    /// Keeps the chapter but switches difficulty, which resets the level to the last unlocked one.
    /// It then tells the widget and redraws the menus.
    /// </summary>
    public void CommonBtnClicked()
    {
        OnChangeChapterIdOrType(_stageSelected.cIndex, ChapterType.Normal);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, _stageSelected);
        RefreshUI();
    }

    public void DifficultBtnClicked()
    {
        OnChangeChapterIdOrType(_stageSelected.cIndex, ChapterType.Difficult);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, _stageSelected);
        RefreshUI();
    }

    public void NightMareBtnClicked()
    {
        OnChangeChapterIdOrType(_stageSelected.cIndex, ChapterType.NightMare);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, _stageSelected);
        RefreshUI();
    }

    public void RaidLockBtnClicked()
    {
    }

    public void RefreshCurrentStageInfo()
    {
        _levelChapterWidget.CurrLevelInfoWidget.Refresh();
    }

    void OnEpNotEnouph()
    {
        var dailyStats = UserRoleManager.Instance.userRoleInfo.srvData.dailyStats;
        var vip = UserRoleManager.Instance.userRoleInfo.srvData.vip;
        var vipLevel = DAO<VipLevel>.GetById(vip);
        var epBuy = DAO<EpBuy>.GetById(dailyStats.ep_bought + 1);
        var count = vipLevel.ep_count - dailyStats.ep_bought;
        if (dailyStats.day == DateTime.UtcNow.DayOfYear - 1 && count == 0)
        {
            if (vip < 10)
            {
                HudManager.Instance.PopEpBuyExceptVipUpdate();
            }
            else
            {
                HudManager.Instance.PopEpBuyCountOver();
            }
        }
        else
        {
            HudManager.Instance.PopEpNotEnough(true, epBuy.diamond, epBuy.ep, count, delegate ()
            {
                if (epBuy.diamond > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
                {
                    HudManager.Instance.PopDiamondPopView();
                }
                else
                {
                    HttpManager.Instance.SendPopError(UIURLDefs.BuyEp, "post", null, delegate (JsonData succData)
                    {
                        var dailyStats2 = UserRoleManager.Instance.userRoleInfo.srvData.dailyStats;
                        UIAudioManager.Instance.PlayEffect(UIAudioDefs.Ef_Buy_TiLi);
                    }, null, null);
                }
            });
        }
    }
    /// <summary>
    /// Does nothing for a locked level. Otherwise it stores the level id for SectionManager and
    /// sets enterMode to UIBack so that coming back restores this selection, then opens PreparePage
    /// with the selection.
    /// </summary>
    public void AttackBtnClicked()
    {
        if(StageManager.Instance.IsStageLevelLocked(StageManager.Instance.GetStageLevelIdWithStageSelect(_stageSelected)))
        {
            return;
        }

        var _chapterId = _stageSelected.cIndex;
        var _levelId = _stageSelected.lIndex;
        var _levelType = _stageSelected.lType;
        var _chapterType = _stageSelected.cType;
        Log.D("[SelectLevelPage]StageId: Chapter:{0}, Level:{1}, LevelType:{2}, Diffculty:{3}", _chapterId, _levelId, _levelType, _chapterType);
        SectionManager.Instance.SetSubLevelId(StageManager.Instance.GetStageLevelIdWithStageSelect(_stageSelected));
        enterMode = EnterMode.UIBack;
        PageManager.Instance.GoPage("PreparePage", _stageSelected);
    }

    private bool CheckEpIsEnouph()
    {
        return _stageLevel.ep < UserRoleManager.Instance.userRoleInfo.srvData.ep;
    }

    /// <summary>
    /// Chapters are assumed to be numbered from 1 to Count. With four chapters, chapter 1 shows
    /// only the right arrow and chapter 4 only the left; an empty list hides both.
    /// </summary>
    private void CheckBtnShow()
    {
        int chapterCount = _chapterList.Count;
        _leftBtn.gameObject.SetActive(!(chapterCount == 0 || _stageSelected.cIndex == 1));
        _rightBtn.gameObject.SetActive(!(chapterCount == 0 || _stageSelected.cIndex == chapterCount));
    }
    #endregion UIHandler

    #region Data & UI
    private void RefreshData()
    {
        _stageLevel = StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected);

        RefreshRaid();
    }

    /// <summary>
    /// Only one difficulty menu is visible, the widest one unlocked: three buttons when NightMare
    /// is unlocked, two when Difficult is, otherwise one.
    /// </summary>
    private void RefreshUI()
    {
        _highlightArrow.SetActive(false);
        _highLightArrowChapter.SetActive(false);
        _highLightArrowChapter1.SetActive(false);
        menuOne.SetActive(false);
        menuTwo.SetActive(false);
        menuThree.SetActive(false);
        Image[] currentMenuBtns = null;
        GameObject[] currentMenuArrow = null;
        if (StageManager.Instance.IsDiffcultyTypeUnLocked(ChapterType.NightMare))
        {
            menuThree.SetActive(true);
            currentMenuBtns = menuThreeBtnIcons;
            currentMenuArrow = menuThreeArrow;
        }
        else if (StageManager.Instance.IsDiffcultyTypeUnLocked(ChapterType.Difficult))
        {
            menuTwo.SetActive(true);
            currentMenuBtns = menuTwoBtnIcons;
            currentMenuArrow = menuTwoArrow;
        }
        else
        {
            menuOne.SetActive(true);
            currentMenuBtns = menuOneBtnIcons;
            currentMenuArrow = menuOneArrow;
        }
        // Button i is lit when i equals the integer value of cType minus one. A cType of 2, for
        // example, lights the second button and its arrow.
        for (int i = 0; i < currentMenuBtns.Length; i++)
        {
            if (i == ((int)_stageSelected.cType - 1))
            {
                currentMenuBtns[i].overrideSprite = lightSprite;
                currentMenuArrow[i].SetActive(true);
            }
            else
            {
                currentMenuBtns[i].overrideSprite = normalSprite;
                currentMenuArrow[i].SetActive(false);
            }
        }

        // 关卡显示
        CheckBtnShow();
        
        #region 未解锁关卡提示
        // For a locked chapter, an overlay shows a title built from the stage001 text and the
        // chapter index.
        if (!StageManager.Instance.IsChapterUnLocked(_stageSelected.cIndex))
        {
            chapterLocked.SetActive(true);
            chapterTitle.Text = string.Format(Localization.Instance.GetText("stage001"),_stageSelected.cIndex);
        }
        else
        {
            chapterLocked.SetActive(false);
        }
        #endregion

        UpdateEgCostLabel();
    }

    /// <summary>
    /// Skips when no label is assigned. Otherwise it shows the localized stage004 text, " : ", and
    /// the energy cost of the current level.
    /// </summary>
    private void UpdateEgCostLabel()
    {
        if (egCostLabel == null) return;
        egCostLabel.Text = Localization.Instance.GetText("stage004") + " : " + _stageLevel.ep;
    }
    #endregion Data & UI

    #region Events
    /// <summary>
    /// The same two handlers are removed in DetachEvent; that method runs on exit and again on
    /// destroy.
    /// </summary>
    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterChangeAniCompleted, OnChangeChapterAniComplete);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_LevelSelected, OnLevelSelected);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterChangeAniCompleted, OnChangeChapterAniComplete);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_LevelSelected, OnLevelSelected);
    }

    /// <summary>
    /// options[0] must be the int chapter id. The current difficulty is kept, the level is reset,
    /// and the full selection is sent back as ChapterChanged.
    /// </summary>
    private object[] OnChangeChapterAniComplete(bool hasCallback, object[] options)
    {
        int chapterId = (int)options[0];
        OnChangeChapterIdOrType(chapterId, _stageSelected.cType);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterChanged, _stageSelected);
        RefreshUI();
        return null;
    }

    /// <summary>
    /// options[0] must be a StageLevel, whose stage_no and is_elite are copied into the selection.
    /// RefreshUI is not called, so the menus and arrows stay unchanged.
    /// </summary>
    private object[] OnLevelSelected(bool hasCallback, object[] options)
    {
        _stageLevel = (StageLevel)options[0];
        _stageSelected.lIndex = _stageLevel.stage_no;
        _stageSelected.lType = (LevelType)_stageLevel.is_elite;
        UpdateEgCostLabel();
        RefreshRaid();
        // The highlight arrow is shown only for levels that Booter.IsHighlightLv flags, and hidden
        // for all others.
        if(Booter.IsHighlightLv(_stageLevel.id))
            _highlightArrow.SetActive(true);
        else
            _highlightArrow.SetActive(false);
        return null;
    }
    #endregion Events

    #region Other Methods
    /// <summary>
    /// Exactly one of the two raid buttons is active: the usable one once the level has been won,
    /// the locked one otherwise.
    /// </summary>
    private void RefreshRaid()
    {
        if (StageManager.Instance.IsStageLevelWin(_stageLevel.id))
        {
            raidButton.gameObject.SetActive(true);
            raidButtonLocked.gameObject.SetActive(false);
        }
        else
        {
            raidButton.gameObject.SetActive(false);
            raidButtonLocked.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Selects the last unlocked level of the chapter and difficulty. If there is none, it falls
    /// back to level 1 of type Normal and looks up that level's data.
    /// </summary>
    private void OnChangeChapterIdOrType(int chapterId, ChapterType chapterType)
    {
        _stageSelected.cIndex = chapterId;
        _stageSelected.cType = chapterType;

        _stageLevel = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(_stageSelected.cIndex, _stageSelected.cType);
        if(_stageLevel != null)
        {
            _stageSelected.lIndex = _stageLevel.stage_no;
            _stageSelected.lType = (LevelType)_stageLevel.is_elite;
        }
        else
        {
            _stageSelected.lIndex = 1;
            _stageSelected.lType = LevelType.Normal;
            _stageLevel = StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected);
        }

        RefreshRaid();
    }
    #endregion Other Methods
}
