/*
 * A reward popup: Show rebuilds the award icons and plays the receive sound, and Hide closes it,
 * first opening the user level-up view if SetUserLvChanged was called beforehand with the old
 * level.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Ixvovik;

public class MissionCompletePage : MonoBehaviour {
  public Text missionName;
  public GameObject awardList;
  public GameObject awardPrefab;
  public Button okButton;
  public Text okButtonText;

  private bool _isNeedUserLvUpAni;
  private int _userOldLv;

  public void Show(string missionName, List<int[]> awards) {
    gameObject.SetActive(true);
    ClearTemp();
    this.missionName.text = missionName;
    // Each award entry is an int array whose index 0 is the item id and whose index 2 goes to the
    // icon with it; an id of 0 skips the entry.
    for (int i = 0; i < awards.Count; i++) {
      if (awards[i][0] == 0) {
        continue;
      }
      GameObject item = Instantiate(awardPrefab);
      item.GetComponent<ItemIconController>().Init(awards[i][0], awards[i][2]);
      item.transform.SetParent(awardList.transform, false);
    }

    okButtonText.text = Localization.Instance.GetText ("button017");
    UIAudioManager.Instance.PlayEffect(UIAudioDefs.Ef_Task_Receive);
    
  }

  public void SetUserLvChanged( int oldUserLv )
  {
    _isNeedUserLvUpAni = true;
    _userOldLv = oldUserLv;
    
  }

  public void Hide() {
    // The level-up view opens once per flag, with the stored old level and the server's current
    // level, and then the flag and old level are reset.
    if ( _isNeedUserLvUpAni )
    {
      HudManager.Instance.PopUserLevelUpView( _userOldLv, UserRoleManager.Instance.userRoleInfo.srvData.lv );
      _isNeedUserLvUpAni = false;
      _userOldLv = 0;
    }

    gameObject.SetActive(false);
  }

  private void ClearTemp() {
    int count = awardList.gameObject.transform.childCount;
    if (count > 0) {
      for (int i = 0; i < count; i++) {
        // Destroy takes effect at frame end, so childCount stays fixed during the loop and every
        // previous icon is removed.
        Destroy(awardList.gameObject.transform.GetChild(i).gameObject);
      }
    }
  }
}
