/*
 * Controls the double-kill tab. Clicking it highlights the tab (IsOn shown, default material,
 * white icon, scale 1) and then sends close events for the other mode tabs. Its own close event
 * restores _Material, the black icon and scale 0.7. A show event shows the tab only if the current
 * chapter shows this mode and MultipleHit mode is open. Both handlers stay registered from Awake
 * to OnDestroy.
 */
using UnityEngine;

public class MoDoubleKill : MonoBehaviour
{
    public UnityEngine.UI.Image BG;
    public GameObject IsOn;
    public Material _Material;
    public Color IconWhite;
    public Color IconBlack;
    public UnityEngine.UI.Image Icon;

    void Awake()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick, CloseClick);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKillIsShow, IsShwo);
    }
    void OnDestroy()
    {
        // Sent before the handlers are removed, while CloseClick is still registered for this
        // instance.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick, CloseClick);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKillIsShow, IsShwo);
    }

    object[] CloseClick(bool hasCallBack, object[] options)
    {
        CloseDaliyTask();
        return null;
    }

    public void CloseDaliyTask()
    {
        IsOn.SetActive(false);
        BG.material = _Material;
        Icon.color = IconBlack;
        transform.localScale = Vector3.one * 0.7f;
    }
    /// <summary>
    /// The broadcast below leaves out this tab's own close event, so the highlight set first is not
    /// undone by it.
    /// </summary>
    public void OnClickMoDoubleTask()
    {
        IsOn.SetActive(true);
        Icon.color = IconWhite;
        BG.material = null;
        transform.localScale = Vector3.one;
        EventDispatcher.SendEvent("MSClicked_CloseClick");
        EventDispatcher.SendEvent("DaliyTaskModelCtrl_CloseClick");
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_ClickDoubleKillEvent);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_CloseMoUltimateReward);
    }

    object[] IsShwo(bool hasCallBack, object[] options)
    {
        // Both conditions must hold; if either is false, the tab is hidden.
        if (FrameWork.Singleton<StageManager>.Instance.IsShowMultipleMode(FrameWork.Singleton<StageManager>.Instance.CurrentChapter.ChapterID) && FrameWork.Singleton<StageManager>.Instance.IsOpenTheMode(GlobalMiscData.GameMode.MultipleHit))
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
