/*
 * Controls the reward-mode tab. Clicking it sends close events for the other mode tabs and then
 * highlights the tab: IsOn shown, default material, white icon and scale 1. Its close event,
 * registered in Awake along with the show event, dims it with _Material, the black icon and scale
 * 0.7. The show event keeps the tab visible only while RewardMode is open.
 */
using UnityEngine;

public class RewardModeCtrl : MonoBehaviour
{
    public UnityEngine.UI.Image BG;
    public GameObject IsOn;
    public Material _Material;
    public Color IconWhite;
    public Color IconBlack;
    public UnityEngine.UI.Image Icon;

    /// <summary>
    /// This tab's own close event is not sent, so the RewardModeEnter call at the end is not undone
    /// by the broadcast.
    /// </summary>
    public void ClickReward()
    {
        EventDispatcher.SendEvent("MSClicked_CloseClick");
        EventDispatcher.SendEvent("DaliyTaskModelCtrl_CloseClick");
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_ClickRewardModelEvent);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_CloseMoUltimateReward);
        RewardModeEnter();
    }
    void Awake()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeClose, Close);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeIsShow, IsShwo);
    }
    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeClose, Close);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeIsShow, IsShwo);
    }

    object[] Close(bool hasCallBack, object[] options)
    {
        RewardModeClose();
        return null;
    }
    public void RewardModeClose()
    {
        IsOn.SetActive(false);
        BG.material = _Material;
        Icon.color = IconBlack;
        transform.localScale = Vector3.one * 0.7f;
    }
    public void RewardModeEnter()
    {
        IsOn.SetActive(true);
        BG.material = null;
        Icon.color = IconWhite;
        transform.localScale = Vector3.one * 1f;
    }

    /// <summary>
    /// Only OnDestroy removes this handler, so it stays registered while the object is hidden and
    /// can show the tab again.
    /// </summary>
    object[] IsShwo(bool hasCallBack, object[] options)
    {
        if (FrameWork.Singleton<StageManager>.Instance.IsOpenTheMode(GlobalMiscData.GameMode.RewardMode))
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
