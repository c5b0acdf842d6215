/*
 * Opens MissionPage on Daily if a daily task is complete, else on Main if a main task is;
 * otherwise does nothing.
 */
using UnityEngine;

public class TopMenuMissionWidget : MonoBehaviour {
  public void OnClickMission()
  {
    if( SystemTaskManager.Instance.CheckHasCompleteTask(TaskMode.Daily) )
      PageManager.Instance.GoPage( "MissionPage" , TaskMode.Daily );
    else if( SystemTaskManager.Instance.CheckHasCompleteTask(TaskMode.Main) )
      PageManager.Instance.GoPage( "MissionPage" , TaskMode.Main );
  }
}
