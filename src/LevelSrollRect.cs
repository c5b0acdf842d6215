/*
 * A widget that tracks the selected stage and its StageLevel rows, read from the StageLevel table
 * through DAO SQL queries. Init and the chapter events reload _stageLevelList and call RefreshUI.
 * RefreshUI is gated by ChangeLevel and works only after something marks the view stale.
 * OnlevelChangedAdd and OnlevelChangedSub step to the next or previous level-1 stage, crossing
 * chapter boundaries, then hand the new selection to SMP and broadcast it through EventDispatcher.
 * Handlers are registered in OnEnable and removed in OnDisable and OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Ixvovik;
using System;

public class LevelSrollRect : WidgetBase
{
    public RectTransform ContentTrans;

    private GameObject Content;
    public Action<Ixvovik.Stage> SelectLevelCb;
    /// <summary>
    /// OnLevelSelected replaces this with the widget stored under the chosen stage's id.
    /// </summary>
    private LevelPartWidget _curSelectedLevelWidget;

    public GameObject StageProperty;

    /// <summary>
    /// The step methods read the current stage from SMP.infowidget and write the new selection back
    /// to SMP.
    /// </summary>
    public SurvivalModePage SMP;
    private int cellNum = 2;
    #region member val    
    /// <summary>
    /// Keyed by StageLevel id; RefreshUI clears it, and OnLevelSelected looks entries up by
    /// stage.id.
    /// </summary>
    private Dictionary<int, LevelPartWidget> _levelWidgetDict = new Dictionary<int, LevelPartWidget>();
    public StageSelect _stageSelected = StageSelect.Default;
    /// <summary>
    /// Every reload clears this and adds a single row.
    /// </summary>
    List<StageLevel> _stageLevelList = new List<StageLevel>();

    #endregion
    /// <summary>
    /// Dirty flag: true means RefreshUI should rebuild. RefreshUI clears it once the list has rows,
    /// and disabling the widget or chapter and DB events set it again.
    /// </summary>
    private bool ChangeLevel = true;
    private GameObject GreenCube;
    GameObject go;

    void Awake()
    {

        
    }

    void OnEnable()
    {
        AttachEvent();
    }
    void OnDisable()
    {
        DetachEvent();
    }
    public void SetGreen()
    {
        if (GreenCube == null)
        {
            return;
        }
    }

    void OnDestroy()
    {
        DetachEvent();
    }

    public override void Init(params object[] options)
    {
        // options[0] must be a StageSelect, or the cast throws.
        _stageSelected = (StageSelect)(options[0]);

        RefreshData();

        if (ChangeLevel)
        {
            RefreshUI();
        }
    }

    private void RefreshData()
    {
        _stageLevelList.Clear();
        // Fetches the row for the selected chapter and stage number; if several match, the lowest
        // id comes first.
        StageLevel info = DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where chapter_id = {0} and stage_no = {1} order by id", _stageSelected.cIndex, _stageSelected.lIndex));
        _stageLevelList.Add(info);
    }

    /// <summary>
    /// refresh ui
    /// </summary>
    private void RefreshUI()
    {
        //根据是否换房间刷新地图
        if (!ChangeLevel)
        {
            return;
        }
        // The dictionary is cleared before the count check, so an empty list still empties it.
        _levelWidgetDict.Clear();

        if (_stageLevelList.Count == 0)
        {
            // Returning here leaves ChangeLevel true, so a later refresh tries again.
            return;
        }
        ChangeLevel = false;
    }
    /// <summary>
    /// select a level
    /// </summary>
    /// <param name="hasCallback">have callback</param>
    /// <param name="options">params</param>
    /// <returns></returns>
    private object[] OnLevelSelected(bool hasCallback, object[] options)
    {
        // options[0] must be a StageLevel. The widget changes only when the stage number or the
        // elite type (is_elite cast to LevelType) differs from the current selection.
        StageLevel stage = (StageLevel)(options[0]);

        int index = stage.stage_no;
        LevelType type = (LevelType)stage.is_elite;
        if ((_stageSelected.lIndex != index) || (_stageSelected.lType != type))
        {
            _curSelectedLevelWidget.CancleSelected();

            _stageSelected.lIndex = index;
            _stageSelected.lType = type;

            // Throws KeyNotFoundException if no widget was stored for this id.
            _curSelectedLevelWidget = _levelWidgetDict[stage.id];
        }

        return null;
    }
    /// <summary>
    /// attach event
    /// </summary>
    private void AttachEvent()
    {
        // ui event
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterChanged, OnChapterChanged);
        // Every registration here has a matching UnRegEvent in DetachEvent.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChapterTypeChanged);

        // db event change
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_stage_level), LevelChangeWithDB);
    }
    /// <summary>
    /// detach event
    /// </summary>
    private void DetachEvent()
    {
        // ui event
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterChanged, OnChapterChanged);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChapterTypeChanged);

        // db event change
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_stage_level), LevelChangeWithDB);

        // Marks the view stale so the next Init after re-enabling rebuilds it.
        ChangeLevel = true;
    }

    private object[] OnChapterChanged(bool hasCallback, object[] options)
    {
        // options[0] must be a StageSelect; the list is reloaded, then a rebuild is forced.
        _stageSelected = (StageSelect)options[0];

        RefreshData();

        ChangeLevel = true;
        RefreshUI();

        return null;
    }

    public object[] OnChapterTypeChanged(bool hasCallback, object[] options)
    {
        // Handled the same way as a chapter change.
        _stageSelected = (StageSelect)options[0];
        RefreshData();

        ChangeLevel = true;
        RefreshUI();

        return null;
    }

    /// <summary>
    /// Level-1 rows of the chapter being left; its count gives the stage total for the step
    /// calculation.
    /// </summary>
    List<StageLevel> stages = new List<StageLevel>();
    List<GameObject> obj = new List<GameObject>();
    /// <summary>
    /// Steps forward from SMP's current stage. With 10 stages, stage 4 gives nextLevel
    /// 4+1-(4/10)*10 = 5 in the same chapter. Stage 10 first moves cIndex on by one, then gives
    /// 11-(10/10)*10 = 1, the first stage of the next chapter. A chapter with no level-1 rows makes
    /// num 0, and the division throws.
    /// </summary>
    public void OnlevelChangedAdd()
    {
        _stageSelected.cIndex = SMP.infowidget._stageLevel.chapter_id;
        _stageSelected.lIndex = SMP.infowidget._stageLevel.stage_no;

        _stageLevelList.Clear();
        stages = DAO<StageLevel>.GetInfosWithSql(string.Format("select * from StageLevel where chapter_id={0} and level=1", _stageSelected.cIndex));
        int num = stages.Count;
        int chapter = _stageSelected.cIndex;
        // On the last stage the selection moves into the next chapter.
        if (_stageSelected.lIndex == num)
        {
            _stageSelected.cIndex += 1;
        }
      
        int nextLevel = _stageSelected.lIndex + 1 - (_stageSelected.lIndex / num) * num;
        StageLevel info = DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where chapter_id = {0} and stage_no = {1} and level = 1 order by id", _stageSelected.cIndex, nextLevel));
        if (info!=null)
        {
            _stageSelected.cIndex = info.chapter_id;
            _stageSelected.lIndex = info.stage_no;
            int chap = _stageSelected.cIndex;
            SMP._stageSelected = _stageSelected;
            EventDispatcher.SendEvent("SurvivalModePage_StageSelectChange", _stageSelected);
            EventDispatcher.SendEvent("ChapterChanged", new object[] { _stageSelected });
            _stageLevelList.Add(info);
            ChangeLevel = true;
            RefreshUI();
            // SMP.Sac.ChangeStage is called only when the step crossed a chapter, with 0 for
            // forward.
            if (chapter != chap)
            {
                SMP.Sac.ChangeStage(0);
            }
        }
        // Sent whether or not a row was found, so StageFlushWeight may carry null.
        EventDispatcher.SendEvent("ChangeWeightInfo");
        EventDispatcher.SendEvent("StageFlushWeight", info);
        return;
    }
    public void OnlevelChangedSub()
    {
        _stageSelected.cIndex = SMP.infowidget._stageLevel.chapter_id;
        _stageSelected.lIndex = SMP.infowidget._stageLevel.stage_no;

        _stageLevelList.Clear();
        stages = DAO<StageLevel>.GetInfosWithSql(string.Format("select * from StageLevel where chapter_id={0} and level=1", _stageSelected.cIndex));
        int chap = _stageSelected.cIndex;
        // From stage 1, cIndex moves to the previous chapter while num still counts the chapter
        // being left; num 0 makes the division throw.
        if (_stageSelected.lIndex == 1)
        {
            _stageSelected.cIndex -= 1;
        }
      
        int num = stages.Count;
        // num is the stage count of the chapter being left. With num 10, stage 5 gives 4. Stage 1
        // gives 0, which becomes the last stage of the previous chapter.
        int nextLevel = _stageSelected.lIndex - 1 - ((_stageSelected.lIndex - 1) / num) * num;
        // Uses the previous chapter's level-1 row count as its last stage number, e.g. 8 rows give
        // stage 8; at chapter 0 or below, nextLevel stays 0.
        if (nextLevel == 0)
        {
            // Chapter 0 holds only the tutorial stage, which no list shows.
            List<StageLevel> previous = _stageSelected.cIndex > 0 ? DAO<StageLevel>.GetInfosWithSql(string.Format("select * from StageLevel where chapter_id={0} and level=1", _stageSelected.cIndex)) : null;
            nextLevel = previous != null ? previous.Count : 0;
        }

        StageLevel info = DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where chapter_id = {0} and stage_no = {1} and level = 1 order by id", _stageSelected.cIndex, nextLevel));
        if (info != null)
        {
            _stageSelected.lIndex = info.stage_no;
            _stageSelected.cIndex = info.chapter_id;
            int cchap = _stageSelected.cIndex;
            SMP._stageSelected = _stageSelected;
           
            EventDispatcher.SendEvent("SurvivalModePage_StageSelectChange", _stageSelected);
            // Unlike the forward step, the event payload carries an extra 0 after the selection.
            EventDispatcher.SendEvent("ChapterChanged", new object[] { _stageSelected, 0 });
             _stageLevelList.Add(info); 
            ChangeLevel = true;
            RefreshUI();
           
            if (chap != cchap)
            {
                // Crossing back a chapter passes 1.
                SMP.Sac.ChangeStage(1);
            }
        }
        EventDispatcher.SendEvent("ChangeWeightInfo");
        EventDispatcher.SendEvent("StageFlushWeight", info);
        return;
    }

    /// <summary>
    /// Only marks the view stale when options[0] names player_stage_level; the rebuild waits for
    /// the next Init or chapter event.
    /// </summary>
    private object[] LevelChangeWithDB(bool hasCallback, object[] options)
    {
        string strName = (string)options[0];
        if (strName == "player_stage_level")
        {
            ChangeLevel = true;
        }

        return null;
    }
}
