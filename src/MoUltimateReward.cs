/*
 * Controls the ultimate-reward tab, switching its look the same way as the double-kill tab. It is
 * highlighted at scale 1 with IsOn shown and dimmed at 0.7 with _Material and the black icon. Its
 * handlers are registered in OnEnable and removed in OnDisable, so it only reacts to close and
 * show events while active. Clicking it highlights the tab and then sends close events for the
 * other mode tabs.
 */
using UnityEngine;


public class MoUltimateReward : MonoBehaviour {
    public UnityEngine.UI.Image BG;
	public GameObject IsOn;
    public Material _Material;
    public Color IconWhite;
    public Color IconBlack;
    public UnityEngine.UI.Image Icon;

    /// <summary>
    /// Once IsShwo hides the object, OnDisable removes both handlers. A later show event then no
    /// longer reaches it, so enabling it again is left to other code.
    /// </summary>
    void OnEnable()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_CloseMoUltimateReward, CloseClick);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_MoUltimateRewardIsShow, IsShwo);
    }
    void OnDisable()
    {
        // Sent before the handlers are removed, while CloseClick is still registered for this
        // instance.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_CloseMoUltimateReward);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_CloseMoUltimateReward, CloseClick);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_MoUltimateRewardIsShow, IsShwo);
    }
    object[] CloseClick(bool hasCallBack, object[] options)
    {
        CloseMoUltimateReward();
        return null;
    }

    public void CloseMoUltimateReward()
    {
        IsOn.SetActive(false);
        BG.material = _Material;
        Icon.color = IconBlack;
        transform.localScale = Vector3.one * 0.7f;
    }
    public void OnClickMoUltimateReward()
    {
        IsOn.SetActive(true);
        Icon.color = IconWhite;
        BG.material = null;
        transform.localScale = Vector3.one;
        EventDispatcher.SendEvent("MSClicked_CloseClick");
        EventDispatcher.SendEvent("DaliyTaskModelCtrl_CloseClick");
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_ClickUltimateRewardEvent);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeClose);
        // This tab's own close event is not broadcast, so the highlight applied above stays.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick);
    }
    object[] IsShwo(bool hasCallBack, object[] options)
    {
        // The tab is visible only if the current chapter shows the ultimate-reward mode and
        // MultipleHit mode is open.
        if (FrameWork.Singleton<StageManager>.Instance.IsShowUltimateRewardMode(FrameWork.Singleton<StageManager>.Instance.CurrentChapter.ChapterID) && FrameWork.Singleton<StageManager>.Instance.IsOpenTheMode(GlobalMiscData.GameMode.MultipleHit))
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
