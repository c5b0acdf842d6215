/*
 * One row of the task list. Init fills the texts from the task and its DailyTask config row,
 * builds award icons, parses the "current/max" progress string into a bar, picks the normal or
 * complete look from the server status, then calls ShowTag with the parsed numbers. The go-to
 * button forwards on every click; claiming forwards only once per cell.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Ixvovik;

public class TaskCell : MonoBehaviour {
  public Image image;
  public Text title;
  public Text desc;
  public Text rewardText;
  public Text progressText;
  public GameObject awardList;
  public Color normal_titleColor;
  public Color normal_descColor;
  public Color normal_rewardColor;
  public Color finish_titleColor;
  public Color finish_descColor;
  public Color finish_rewardColor;
  public GameObject normalBackground;
  public GameObject completeBackground;
  public GameObject awardPrefab;
  public Button OkBtn;
  public Image Icon;
  public ProgressBar TaskPro;
  public Text NameText;
  public Image DoubleTag;
  public Image FreeTag;
  public Image OverTag;

  private SysTaskBase _task;
  private bool _clickFinish;
  /// <summary>
  /// True only while the complete background is active, which Init sets for server status 2.
  /// </summary>
  public bool IsCompleted{
    get { return completeBackground.activeSelf; }
  }

  public void Init(SysTaskBase task) {
    _task = task;

    int fixId = task.GetDailyTaskID();
    DailyTask dailyTask = DAO<DailyTask>.GetById(fixId);
    // The task's description is a format string whose {0} takes param2 of the config row.
    desc.text = string.Format(task.GetExDesc(), dailyTask.param2);
    NameText.text = task.GetTitle ();

    ShowAwards(task.GetAwards(), task.serverData);

    string process = task.GetProgressText();
    string exprocess = string.Empty;
    for (int ii = 0; ii < process.Length; ii++ )
    {
      exprocess = exprocess + (string.Empty + process[ii]);
    }
    // exprocess is rebuilt character by character and so equals process; the label keeps only its
    // first two slash-separated parts.
    string[] processsyall = exprocess.Split('/');

    exprocess = string.Empty;
    exprocess = processsyall[0] + "/" + processsyall[1];
    progressText.text = exprocess;

    string[] processsy = process.Split('/');
    float cur = 0;
    float max = 0;
    // Only an exact "cur/max" form drives the bar: "3/10" sets 0.3, while other forms hide it and
    // leave cur and max at 0.
    if (processsy.Length == 2) {
      TaskPro.transform.parent.gameObject.SetActive(true);
      string curValue = processsy[0];
      string maxValue = processsy[1];

      cur = Convert.ToSingle(curValue);
      max = Convert.ToSingle(maxValue);

      float value = cur / max;
      TaskPro.SetProgress(value);

    } else {
      TaskPro.transform.parent.gameObject.SetActive(false);
    }
    // Status 1 shows the normal look with the bar; status 2 is the claimable state with the
    // complete background, OK button and no bar; any other status looks like 1 but also hides
    // OverTag. These override the bar visibility set above.
    if (task.serverData.status == 1) {
      normalBackground.SetActive(true);
      completeBackground.SetActive(false);
      this.OkBtn.gameObject.SetActive(false);
      TaskPro.transform.parent.gameObject.SetActive(true);
    } else if (task.serverData.status == 2) {
      normalBackground.SetActive(false);
      completeBackground.SetActive(true);
      this.OkBtn.gameObject.SetActive(true);
      this.OverTag.gameObject.SetActive(false);
      TaskPro.transform.parent.gameObject.SetActive(false);
    } else {
      normalBackground.SetActive(true);
      completeBackground.SetActive(false);
      this.OkBtn.gameObject.SetActive(false);
      this.OverTag.gameObject.SetActive(false);
      TaskPro.transform.parent.gameObject.SetActive(true);
    }

    DailyTask con = DAO<DailyTask>.GetById(_task.GetDailyTaskID());
    if (con != null) {
      Icon.sprite = ResUtil.GetAchievementIcon(con.icon);
    }

    ShowTag (cur,max,task.serverData);
  }

  public void ShowTag(float cur, float max ,TaskServerData dt)
  {
    // Tags follow a priority: finished (ratio at least 1 or status 2) hides all three; over half
    // shows OverTag, so 6/10 gives OverTag; then a non-zero param3 shows DoubleTag; then task id 1
    // shows FreeTag. If none applies, the tags keep their previous state.
    if (cur/max >= 1 || dt.status == 2) {
      OverTag.gameObject.SetActive(false);
      DoubleTag.gameObject.SetActive(false);
      FreeTag.gameObject.SetActive(false);
      return;
    }

    if (cur/max > 0.5) {
      OverTag.gameObject.SetActive(true);
      DoubleTag.gameObject.SetActive(false);
      FreeTag.gameObject.SetActive(false);
      return;
    }

    if (dt.param3 != 0) {
      OverTag.gameObject.SetActive(false);
      DoubleTag.gameObject.SetActive(true);
      FreeTag.gameObject.SetActive(false);
      return;
    }

    if (dt.id == 1) {
      OverTag.gameObject.SetActive(false);
      DoubleTag.gameObject.SetActive(false);
      FreeTag.gameObject.SetActive(true);
      return;
    }
  }

  public void OnClickGoTo() {
    _task.OnGoTo();
  }

  public void OnClickFinish() {
    // The flag is never cleared here, so a cell claims its award once however often it is clicked.
    if (_clickFinish) {
      return;
    }
    _clickFinish = true;
    _task.OnGetAward(null);
  }

  private void ShowAwards(List<int[]> awards,TaskServerData dt) {
    for (int i = 0; i < awards.Count; i++) {
      Props con = DAO<Props>.GetById(awards[i][0]);
      if (con == null) {
        continue;
      }
      PurchaseItem item = DAO<PurchaseItem>.GetById(con.id);
      bool canDouble = false;
      // A non-zero param3 marks every award of this task as doublable.
      if (dt.param3 != 0) {
        canDouble = true;
      }
      // The icon comes from the PurchaseItem with the same id when one exists, otherwise from the
      // Props row; awards without a Props row are skipped above.
      if (item != null) {
        Sprite image = ResUtil.GetItemBigIconById(item.icon);
        GameObject obj = Instantiate<GameObject>(awardPrefab);
        obj.GetComponent<AwardCell>().OnCreate(image, awards[i][2], con.color, con.id, canDouble);
        obj.transform.SetParent(awardList.transform, false);
        obj.name = awards[i][0].ToString();

      } else {
        Sprite image = ResUtil.GetItemBigIconById(con.icon);
        GameObject obj = Instantiate<GameObject>(awardPrefab);
        obj.GetComponent<AwardCell>().OnCreate(image, awards[i][2], con.color, con.id, canDouble);
        obj.transform.SetParent(awardList.transform, false);
        obj.name = awards[i][0].ToString();
      }
    }
  }
}
