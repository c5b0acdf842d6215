/*
 * Drives one tab on a mode-selection page. Clicking it sends close events for the other mode tabs
 * and then switches this tab to its highlighted look. Other code steers it through four events,
 * registered in Awake and removed in OnDestroy: close, enter, refresh of the chapter markers, and
 * show/hide depending on whether BlackList mode is open. The highlighted and dimmed looks differ
 * in IsOn, the BG material, the icon colour and the scale, 1.2 versus 0.9.
 */
using UnityEngine;

public class BlackListModeCtrl : MonoBehaviour
{
    public UnityEngine.UI.Image BG;
    public GameObject IsOn;
    public Material _Material;
    public Color IconWhite;
    public Color IconBlack;
    public UnityEngine.UI.Image Icon;
    /// <summary>
    /// Chapter markers. The first N are shown, where N comes from StageManager for the current
    /// chapter.
    /// </summary>
    public GameObject[] BlickListLevelNum;

    public void ClickBlackList()
    {
        // This tab's own close event is not in this list, so the click never dims this tab. These
        // two keys are sent as literal strings rather than through UIEventKeyDef.
        EventDispatcher.SendEvent("MSClicked_CloseClick");
        EventDispatcher.SendEvent("DaliyTaskModelCtrl_CloseClick");
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_ClickBlackListEvent);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_CloseMoUltimateReward);
        BlackListModeEnter();
    }

    void Awake()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListClose, Close);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListRefreshProgress, BlackListRefreshProgress);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListIsShow, IsShwo);
        // Only OnDestroy removes these handlers, so they stay registered while the object is
        // inactive. That lets IsShwo show the tab again after it has hidden it.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListCtrlEnter, BlackListModeEnter);
       
    }
    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListClose, Close);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListRefreshProgress, BlackListRefreshProgress);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListIsShow, IsShwo);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListCtrlEnter, BlackListModeEnter);
    }

    object[] Close(bool hasCallBack, object[] options)
    {
        BlackListModeClose();
        return null;
    }
    public void BlackListModeClose()
    {
        IsOn.SetActive(false);
        BG.material = _Material;
        Icon.color = IconBlack;
        transform.localScale = Vector3.one * 0.9f;
    }
    public void BlackListModeEnter()
    {
        IsOn.SetActive(true);
        // A null material makes the Image fall back to its default material, undoing the _Material
        // set by BlackListModeClose.
        BG.material = null;
        Icon.color = IconWhite;
        transform.localScale = Vector3.one * 1.2f;
    }

    /// <summary>
    /// Event-handler overload of the parameterless BlackListModeEnter, so the enter event and a
    /// direct click give the same look.
    /// </summary>
    object[] BlackListModeEnter(bool hasCallBack, object[] options)
    {
        BlackListModeEnter();
        return null;
    }

    object[] BlackListRefreshProgress(bool hasCallBack, object[] options)
    {
        // Every marker is hidden first, so a smaller count than last time leaves none stale. With
        // 5 markers and a count of 3, indices 0–2 end up shown and 3–4 hidden; a count of 0 leaves
        // all of them hidden.
        for (int i = 0; i < BlickListLevelNum.Length; i++)
        {
            BlickListLevelNum[i].SetActive(false);
        }
        int RefreshCount = FrameWork.Singleton<StageManager>.Instance.GetBlackByChaper(FrameWork.Singleton<StageManager>.Instance.CurrentChapter.ChapterID);
        // The count from StageManager must not exceed BlickListLevelNum.Length.
        for (int i = 0; i < RefreshCount; i++)
        {
            BlickListLevelNum[i].SetActive(true);
        }
        return null;
    }

    object[] IsShwo(bool hasCallBack, object[] options)
    {
        // The tab's visibility follows only whether StageManager reports BlackList mode as open.
        if (FrameWork.Singleton<StageManager>.Instance.IsOpenTheMode(GlobalMiscData.GameMode.BlackList))
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
        return null;
    }
}
