/*
 * A task list popup with daily and main tabs sharing one ScrollRect. Enabling the page registers
 * for the gold-purchase event and runs Init, which picks the tab and calls RefreshPage: old cells
 * are destroyed, task lists are fetched again from SystemTaskManager, cells are instantiated under
 * the tab's RectTransform, and ShowList activates the chosen tab. The tab buttons only switch
 * which container is active and scrolled; they do not reload data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public enum TaskMode {
  Daily,
  Main
}

public class MissionPage : PopPageBase
{
  public ScrollRect scrollRect;
  public RectTransform dailyRect;
  public RectTransform mainRect;
  public MissionCompletePage completePage;
  public TapBarWidget _buttonGroup;
  public GameObject dailyTaskNotice;
  public GameObject mainTaskNotice;
  public GameObject backButton;

  private TaskMode _showMode;

  private List<SysDailyTask> _dailyTasks;
  private List<SysMainTask> _mainTasks;
  
  void OnEnable(){
    RegEvent ();
    this.Init ();
  }
  
  void OnDisable(){
    UnRegEvent ();
  }
  
  void OnDestroy(){
    UnRegEvent ();
  }
  
  public override void Init (params object[] options)
  {
    // With no options the page opens on Daily; otherwise options[0] must be a boxed TaskMode, as
    // TopMenuMissionWidget passes, or the unboxing cast throws.
    _showMode = (options.Length == 0) ? TaskMode.Daily : (TaskMode)options [0];
    this.RefreshPage ();
  }
  
  public void RefreshPage(){
    // Clearing runs before creation so that cells from the previous fill are already queued for
    // destruction when the new ones are parented.
    this.ClearAllData ();
    this.UpdateData ();
    this.CreateTaskList ();
    this.ShowList ();
  }

  public void OnDailyButtonClick(){
    dailyRect.gameObject.SetActive (true);
    mainRect.gameObject.SetActive (false);
    scrollRect.content = dailyRect;
    _showMode = TaskMode.Daily;
  }

  public void OnMainButtonClick(){
    dailyRect.gameObject.SetActive (false);
    mainRect.gameObject.SetActive (true);
    scrollRect.content = mainRect;
    _showMode = TaskMode.Main;
  }


  public void ShowMissionComplete(string missionName, List<int[]> awards, bool isUserLvUp, int oldUserLv ) {

  }
  
  /// <summary>
  /// Looks at the first TaskCell under mainRect and returns it only when that cell is in the
  /// completed state; otherwise returns null.
  /// </summary>
  public GameObject GetTutorialMission() {
    TaskCell[] dailyCell = mainRect.gameObject.GetComponentsInChildren<TaskCell>();
    if( dailyCell.Length == 0 ) return null;
    if (!dailyCell [0].IsCompleted) {
      return null;
    }
    return dailyCell[0].gameObject;
  }

  #region Event
  
  private void RegEvent() {
    EventDispatcher.RegEvent("BuyGoldSuccess", OnBuyGoldSuccess);
  }
  
  private void UnRegEvent() {
    EventDispatcher.UnRegEvent("BuyGoldSuccess", OnBuyGoldSuccess);
  }
  
  /// <summary>
  /// Rebuilds only the daily list, and only while that tab is visible; the dispatcher gets null
  /// back.
  /// </summary>
  private object[] OnBuyGoldSuccess(System.Boolean needCallBack, System.Object[] options) {
    if (dailyRect.gameObject.activeSelf) {
      this.ClearDailyData ();
      this.UpdateDailyData ();
      this.CreateDailyTaskList ();
    }
    return null;
  }
  
  #endregion

  #region Create List

  private void UpdateData(){
    UpdateDailyData ();
    UpdateMainData ();
  }

  private void UpdateDailyData(){
    if (_dailyTasks != null) {
      _dailyTasks.Clear ();
      _dailyTasks = null;
    }
    _dailyTasks = SystemTaskManager.Instance.GetDailyTask ();
  }

  private void UpdateMainData(){
    if (_mainTasks != null) {
      _mainTasks.Clear ();
      _mainTasks = null;
    }
    _mainTasks = SystemTaskManager.Instance.GetMainTask ();
  }

  private void CreateDailyTaskList() {
    RectTransform layout = dailyRect.GetComponent<RectTransform>();
    Vector2 sizeDelta = layout.sizeDelta;
    // The container height is 205 units per cell plus 10, so three daily tasks give 625.
    sizeDelta.y = 205 * _dailyTasks.Count + 10;
    layout.sizeDelta = sizeDelta;
    
    for(int i=0; i<_dailyTasks.Count; i++)
    {
      GameObject task = CreateTaskCell(_dailyTasks[i].serverData);
      // Each task gets a back reference to this page before its cell is initialised, and the cell
      // is named after the server task id.
      _dailyTasks[i].ParentPage = this;
      task.GetComponent<TaskCell>().Init(_dailyTasks[i]);
      task.transform.SetParent(dailyRect.gameObject.transform, false);
      task.name = _dailyTasks[i].serverData.id.ToString ();
    }
  }

  private void CreateMainTaskList() {
    RectTransform layout = mainRect.GetComponent<RectTransform>();
    Vector2 sizeDelta = layout.sizeDelta;
    // Main cells take 145 units each plus 65, so four tasks give 645.
    sizeDelta.y = 145 * _mainTasks.Count + 65;
    layout.sizeDelta = sizeDelta;
    
    for(int i=0; i<_mainTasks.Count; i++)
    {
      GameObject task = CreateTaskCell(_mainTasks[i].serverData);
      _mainTasks[i].ParentPage = this;
      task.GetComponent<TaskCell>().Init(_mainTasks[i]);
      task.transform.SetParent(mainRect.gameObject.transform, false);
      task.name = _mainTasks[i].serverData.id.ToString ();
    }
  }

  private void CreateTaskList(){
    this.CreateDailyTaskList ();
  }

  private void ShowList() {
    if (_showMode == TaskMode.Daily) {
      dailyRect.gameObject.SetActive (true);
      mainRect.gameObject.SetActive (false);
      scrollRect.content = dailyRect;
    } else if (_showMode == TaskMode.Main) {
      dailyRect.gameObject.SetActive (false);
      mainRect.gameObject.SetActive (true);
      scrollRect.content = mainRect;
    }
  }
  
  /// <summary>
  /// Every call loads the TaskCell prefab from the widgets path and instantiates a fresh copy.
  /// </summary>
  private GameObject CreateTaskCell(TaskServerData data) {
    GameObject item = GameObject.Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath + "TaskCell")) as GameObject;
    return item;
  }
  #endregion

  #region ClearAll
  private void ClearAllData() {
    this.ClearDailyData ();
    this.ClearMainData ();
  }
  
  private void ClearDailyData(){
    if (_dailyTasks != null) {
      _dailyTasks.Clear();
    }
    // Destroy is deferred to the end of the frame, so the child count stays fixed during the loop
    // and all old cells go, even if new ones are added in the same frame.
    for(int i=0; i<dailyRect.transform.childCount; i++)
    {
      Destroy(dailyRect.transform.GetChild(i).gameObject);
    }
  }

  private void ClearMainData(){
    if (_mainTasks != null) {
      _mainTasks.Clear();
    }
    for(int i=0; i<mainRect.transform.childCount; i++)
    {
      Destroy(mainRect.transform.GetChild(i).gameObject);
    }
  }

  #endregion
  public void OnClickClose(){
    this.Close ();
  }
}
