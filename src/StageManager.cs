// The player's stage progress: which stages are won and unlocked, the story/blacklist/target-range stage lists, the selected stage.
// Stage ids: 1xxxxx story, 2xxxxx blacklist, 3xxxxx target range (chapter_id, stage_no, level = ChapterType, is_elite = LevelType).
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;
using LitJson;

public class StageManager : MonoBehaviour
{
    public class ChapterState
    {
        public int ChapterID;
    }

    public const int TargetRangeTimeId = 601;

    // State is static so that FrameWork.Singleton<StageManager>.Instance sees the same progress as StageManager.Instance.
    static Dictionary<int, T_PlayerStageLevel> _stageRows;
    static Dictionary<int, StageResult> _stageResultDict;
    static List<T_PlayerGveStage> _blackList;
    static bool _hasSelected;
    static StageSelect _selected;

    public static StageManager Instance
    {
        get { return GameRoot.Instance != null ? GameRoot.Instance.stageManager : null; }
    }

    /// <summary>The player's stage results by stage level id, built on first use after each reload.</summary>
    public Dictionary<int, StageResult> stageResultDict
    {
        get
        {
            if (_stageResultDict == null)
            {
                _stageResultDict = new Dictionary<int, StageResult>();
                foreach (T_PlayerStageLevel r in Rows().Values)
                {
                    StageResult result = new StageResult();
                    result.Init(new StageResultSrvData { id = r.Stage_level_id, status = r.Status });
                    _stageResultDict[r.Stage_level_id] = result;
                }
            }
            return _stageResultDict;
        }
    }
    public List<T_PlayerGveStage> BlackList { get { if (_blackList == null) InitGveStageResultData(); return _blackList; } }
    public ChapterState CurrentChapter
    {
        get { return new ChapterState { ChapterID = _hasSelected && IsChapterUnLocked(_selected.cIndex) ? _selected.cIndex : GetNewestChapterUnLocked() }; }
    }

    public bool Init()
    {
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_stage_level), OnStageTableChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_gve_stage), OnGveTableChange);
        return true;
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_stage_level), OnStageTableChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_gve_stage), OnGveTableChange);
    }

    object[] OnStageTableChange(bool hasCallback, object[] options) { InitStageResultData(); return null; }
    object[] OnGveTableChange(bool hasCallback, object[] options) { InitGveStageResultData(); return null; }

    public void Clear()
    {
        _stageRows = null;
        _stageResultDict = null;
        _blackList = null;
        _hasSelected = false;
    }

    // ---- player rows ----

    public void InitStageResultData()
    {
        var rows = new Dictionary<int, T_PlayerStageLevel>();
        _stageResultDict = null;
        List<T_PlayerStageLevel> list = DAO<T_PlayerStageLevel>.GetInfosWithSql("select * from player_stage_level");
        if (list != null)
            foreach (T_PlayerStageLevel r in list) rows[r.Stage_level_id] = r;
        _stageRows = rows;
    }

    public void InitGveStageResultData()
    {
        List<T_PlayerGveStage> list = DAO<T_PlayerGveStage>.GetInfosWithSql("select * from player_gve_stage order by stage_id");
        _blackList = list ?? new List<T_PlayerGveStage>();
    }

    Dictionary<int, T_PlayerStageLevel> Rows()
    {
        if (_stageRows == null) InitStageResultData();
        return _stageRows;
    }

    T_PlayerStageLevel Row(int stageLevelId)
    {
        T_PlayerStageLevel r;
        Rows().TryGetValue(stageLevelId, out r);
        return r;
    }

    /// <summary>Re-reads the stage's row after the end service wrote it.</summary>
    public void UpdateStageResult(int stageLevelId, bool isWin)
    {
        InitStageResultData();
    }

    public bool IsStageLevelWin(int stageLevelId)
    {
        T_PlayerStageLevel r = Row(stageLevelId);
        return r != null && r.Status == 1;
    }

    public bool IsStageLevelPlayed(int stageLevelId)
    {
        return Row(stageLevelId) != null;
    }

    public int GetPassTimes(int stageLevelId)
    {
        T_PlayerStageLevel r = Row(stageLevelId);
        return r == null ? 0 : r.Times;
    }

    /// <summary>How many times the stage was won (the end service counts wins in reset).</summary>
    public float GetWinCountByStageID(int stageLevelId)
    {
        T_PlayerStageLevel r = Row(stageLevelId);
        return r == null ? 0 : r.Reset;
    }

    /// <summary>The star flags of the best run, in key order (1 = star earned).</summary>
    public List<int> GetHistoryResultByStageLevelId(int stageLevelId)
    {
        T_PlayerStageLevel r = Row(stageLevelId);
        if (r == null || string.IsNullOrEmpty(r.Stars)) return null;
        List<int> result = new List<int>();
        JsonData stars = JsonMapper.ToObject(r.Stars);
        if (stars.IsObject)
        {
            List<string> keys = new List<string>(stars.Keys);
            keys.Sort();
            foreach (string k in keys) result.Add(System.Convert.ToInt32(stars[k].ToString()));
        }
        return result;
    }

    public bool IsBlackStageWin(int stageLevelId)
    {
        foreach (T_PlayerGveStage g in BlackList)
            if (g.Stage_id == stageLevelId && g.Count > 0) return true;
        return false;
    }

    // ---- stage tables ----

    // Story ids are 100000 + chapter*100 + n (100101 the first stage, HWeapon; 100103, 100104, 100106 the main path's);
    // blacklist ids 200000 + chapter*100 + n (BlacklistModel); target-range ids 300000 + chapter*100 + n;
    // the tutorial stage 100001 (chapter 0) is in no list.
    static int Mode(StageLevel s) { return s.id >= 300000 ? 3 : s.id >= 200000 ? 2 : 1; }

    static List<StageLevel> Stages(int mode, int chapter)
    {
        List<StageLevel> all = DAO<StageLevel>.GetAllInfos("StageLevel");
        List<StageLevel> result = new List<StageLevel>();
        if (all == null) return result;
        foreach (StageLevel s in all)
            if (Mode(s) == mode && s.chapter_id >= 1 && (chapter <= 0 || s.chapter_id == chapter)) result.Add(s);
        result.Sort((a, b) => a.chapter_id != b.chapter_id ? a.chapter_id.CompareTo(b.chapter_id)
            : a.stage_no != b.stage_no ? a.stage_no.CompareTo(b.stage_no) : a.id.CompareTo(b.id));
        return result;
    }

    static List<StageLevel> StoryStages(int chapter, ChapterType type)
    {
        List<StageLevel> list = Stages(1, chapter);
        int t = (int)(type == ChapterType.None ? ChapterType.Normal : type);
        return list.FindAll(s => s.level == t || (s.level == 0 && t == (int)ChapterType.Normal));
    }

    /// <summary>A story stage is open when its required stage is won; without one, when the story stage before it
    /// (the previous in its chapter, or the last of the previous chapter) is won; the very first is always open.</summary>
    bool IsStoryStageUnLocked(StageLevel s)
    {
        return IsStoryStageUnLocked(s, StoryStages(0, (ChapterType)s.level));
    }

    bool IsStoryStageUnLocked(StageLevel s, List<StageLevel> all)
    {
        if (s.req_stage_level_id > 0) return IsStageLevelWin(s.req_stage_level_id);
        int i = all.FindIndex(x => x.id == s.id);
        return i <= 0 || IsStageLevelWin(all[i - 1].id);
    }

    bool IsBlackStageUnLocked(StageLevel s)
    {
        if (!IsOpenTheMode(GlobalMiscData.GameMode.BlackList) || !IsChapterUnLocked(s.chapter_id)) return false;
        List<StageLevel> chapter = Stages(2, s.chapter_id);
        int i = chapter.FindIndex(x => x.id == s.id);
        return i <= 0 || IsBlackStageWin(chapter[i - 1].id);
    }

    bool IsUnLocked(StageLevel s)
    {
        int mode = Mode(s);
        if (mode == 2) return IsBlackStageUnLocked(s);
        if (mode == 3) return IsOpenTheMode(GlobalMiscData.GameMode.TargetRange) && IsChapterUnLocked(s.chapter_id);
        return IsStoryStageUnLocked(s);
    }

    public bool IsStageLevelLocked(int stageLevelId)
    {
        int lv, star;
        return IsStageLevelLocked(stageLevelId, out lv, out star);
    }

    /// <summary>lv and star are the stage's required player level and stars.</summary>
    public bool IsStageLevelLocked(int stageLevelId, out int lv, out int star)
    {
        StageLevel s = DAO<StageLevel>.GetById(stageLevelId);
        lv = s == null ? 0 : s.req_lv;
        star = s == null ? 0 : s.req_star;
        return s == null || !IsUnLocked(s);
    }

    public int GetNewestChapterUnLocked()
    {
        int newest = 1;
        List<StageLevel> all = StoryStages(0, ChapterType.Normal);
        foreach (StageLevel s in all)
            if (s.chapter_id > newest && IsStoryStageUnLocked(s, all)) newest = s.chapter_id;
        return newest;
    }

    public bool IsChapterUnLocked(int chapter)
    {
        return chapter >= 1 && chapter <= GetNewestChapterUnLocked();
    }

    public bool CheckNewChapterUnLocked(int chapter)
    {
        return IsChapterUnLocked(chapter);
    }

    public bool IsDiffcultyTypeUnLocked(ChapterType type)
    {
        if (type == ChapterType.None || type == ChapterType.Normal) return true;
        List<StageLevel> all = StoryStages(0, type);
        foreach (StageLevel s in all)
            if (IsStoryStageUnLocked(s, all)) return true;
        return false;
    }

    /// <summary>A chapter past the first is new while its first stage has not been played.</summary>
    public bool IsNewChapterUnLocked()
    {
        int c = GetNewestChapterUnLocked();
        return c > 1 && !IsStageLevelPlayed(GetFirstStageLevelIdOfChapter(c));
    }

    public bool IsNewestChapterStoryStartShowed()
    {
        return IsStageLevelPlayed(GetFirstStageLevelIdOfChapter(GetNewestChapterUnLocked()));
    }

    public bool IsLastChapterStoryEndShowed()
    {
        return IsNewestChapterStoryStartShowed();
    }

    public int GetFirstStageLevelIdOfChapter(int chapter)
    {
        List<StageLevel> list = StoryStages(chapter, ChapterType.Normal);
        return list.Count > 0 ? list[0].id : 0;
    }

    public StageLevel GetLastUnLockedStageLevelOfChapter(int chapter, ChapterType type = ChapterType.Normal)
    {
        StageLevel last = null;
        List<StageLevel> all = StoryStages(0, type);
        foreach (StageLevel s in all)
        {
            if (s.chapter_id != chapter) continue;
            if (!IsStoryStageUnLocked(s, all)) break;
            last = s;
        }
        return last;
    }

    public int GetMaxStageNumOfChapter(int chapter)
    {
        return StoryStages(chapter, ChapterType.Normal).Count;
    }

    public int GetWinnedStageCountInCurChpter(int chapter)
    {
        return StoryStages(chapter, ChapterType.Normal).FindAll(s => IsStageLevelWin(s.id)).Count;
    }

    public int GetMaxStageLevelIdWinned()
    {
        int max = 0;
        foreach (StageLevel s in StoryStages(0, ChapterType.Normal))
            if (s.id > max && IsStageLevelWin(s.id)) max = s.id;
        return max;
    }

    /// <summary>Every unlocked story stage (the reward mode draws from these).</summary>
    public List<StageLevel> GetAllNoLockStage()
    {
        List<StageLevel> all = StoryStages(0, ChapterType.Normal);
        return all.FindAll(s => IsStoryStageUnLocked(s, all));
    }

    /// <summary>The story stage after this one: the next in its chapter, else the first of the next chapter, else itself.</summary>
    public StageLevel NextLevelID(int stageLevelId)
    {
        List<StageLevel> all = StoryStages(0, ChapterType.Normal);
        int i = all.FindIndex(s => s.id == stageLevelId);
        if (i >= 0 && i + 1 < all.Count) return all[i + 1];
        return DAO<StageLevel>.GetById(stageLevelId);
    }

    public bool IsOpenTheMode(GlobalMiscData.GameMode mode)
    {
        StaticType key;
        switch (mode)
        {
            case GlobalMiscData.GameMode.RewardMode: key = StaticType.RewardMode; break;
            case GlobalMiscData.GameMode.BlackList: key = StaticType.BlackList; break;
            case GlobalMiscData.GameMode.TargetRange: key = StaticType.DaliTaskMode; break;
            case GlobalMiscData.GameMode.SinglePVE: return true;
            default: return false;
        }
        return IsStageLevelWin((int)StaticValueManager.Instance.GetStaticValue(key));
    }

    /// <summary>The consecutive-stage modes are offered on chapters whose story stages are all won.</summary>
    public bool IsShowMultipleMode(int chapter)
    {
        int max = GetMaxStageNumOfChapter(chapter);
        return max > 0 && GetWinnedStageCountInCurChpter(chapter) == max;
    }

    public bool IsShowUltimateRewardMode(int chapter)
    {
        return IsShowMultipleMode(chapter);
    }

    // ---- blacklist and target range ----

    public List<StageLevel> GetAllBlackListNum(int chapter)
    {
        return Stages(2, chapter);
    }

    /// <summary>The last open blacklist stage of the chapter, or its first stage when none is open yet.</summary>
    public StageLevel GetLastBlackListStage(int chapter)
    {
        List<StageLevel> list = Stages(2, chapter);
        StageLevel last = list.Count > 0 ? list[0] : null;
        foreach (StageLevel s in list)
        {
            if (!IsBlackStageUnLocked(s)) break;
            last = s;
        }
        return last;
    }

    /// <summary>Blacklist stages of the chapter won so far.</summary>
    public int GetBlackByChaper(int chapter)
    {
        return Stages(2, chapter).FindAll(s => IsBlackStageWin(s.id)).Count;
    }

    /// <summary>Target-range stages of the chapter; when it has none, those of every unlocked chapter.</summary>
    public List<StageLevel> GetAllTargetRangeListNum(int chapter)
    {
        List<StageLevel> list = Stages(3, chapter);
        if (list.Count == 0) list = Stages(3, 0).FindAll(s => IsChapterUnLocked(s.chapter_id));
        return list;
    }

    /// <summary>Starts the one-day wait before the next target-range run.</summary>
    public void SetTargetRangeTime()
    {
        TimeManager.Instance.SetTimeUpdate(TargetRangeTimeId, 86400);
    }

    public UpdateTime GetTargetRangeTime()
    {
        return TimeManager.Instance.GetUpdateTime(TargetRangeTimeId);
    }

    // ---- selection ----

    public void SaveLastStageSelected(StageSelect select)
    {
        _hasSelected = true;
        _selected = select;
    }

    StageSelect Newest()
    {
        StageLevel s = GetLastUnLockedStageLevelOfChapter(GetNewestChapterUnLocked(), ChapterType.Normal);
        if (s == null) return new StageSelect(1, ChapterType.Normal, 1, LevelType.Normal);
        return new StageSelect(s.chapter_id, ChapterType.Normal, s.stage_no, (LevelType)s.is_elite);
    }

    /// <summary>Both pages' EnterMode enums have the same values: 5 (won with a new unlock) and 7 (new chapter)
    /// select the newest open stage; any other mode returns to the last saved selection, or the newest open stage.</summary>
    StageSelect LastStageSelected(int enterMode)
    {
        if (enterMode == (int)SurvivalModePage.EnterMode.BattleBackWinNewUnlock || enterMode == (int)SurvivalModePage.EnterMode.NewChapterUnLocked || !_hasSelected) return Newest();
        StageLevel s = GetStageLevelWithStageSelect(_selected);
        return s != null && !IsStageLevelLocked(s.id) ? _selected : Newest();
    }

    public StageSelect GetLastStageSelectedWithEnterMode(SurvivalModePage.EnterMode enterMode)
    {
        return LastStageSelected((int)enterMode);
    }

    public StageSelect GetLastStageSelectedWithEnterMode(SelectLevelPage.EnterMode enterMode)
    {
        return LastStageSelected((int)enterMode);
    }

    public StageLevel GetStageLevelWithStageSelect(StageSelect select)
    {
        StageLevel any = null;
        foreach (StageLevel s in StoryStages(select.cIndex, select.cType))
        {
            if (s.stage_no != select.lIndex) continue;
            if (s.is_elite == (int)select.lType || (select.lType == LevelType.None && s.is_elite == 0)) return s;
            if (any == null) any = s;
        }
        return any;
    }

    public int GetStageLevelIdWithStageSelect(StageSelect select)
    {
        StageLevel s = GetStageLevelWithStageSelect(select);
        return s == null ? 0 : s.id;
    }

    public Stage GetStageWithStageLevelId(int stageLevelId)
    {
        return DAO<Stage>.GetById(stageLevelId);
    }

    public Stage GetStageWithStageSelect(StageSelect select)
    {
        StageLevel s = GetStageLevelWithStageSelect(select);
        return s == null ? null : GetStageWithStageLevelId(s.id);
    }

    public Sprite GetStageMapWithIconName(string iconName)
    {
        return Resources.Load<Sprite>("UI/StageMap/" + iconName);
    }

    public Sprite GetStageMapWithIconNameAtIxvoVik(string iconName)
    {
        return GetStageMapWithIconName(iconName);
    }

    /// <summary>The story-mode tab of the mission page: closes the other mode panels and opens the main one.</summary>
    public void MainStageEvent()
    {
        EventDispatcher.SendEvent("DaliyTaskModelCtrl_CloseClick");
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_CloseMoUltimateReward);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeOpen);
    }
}
