/*
 * Controls the master-mission tab. Three events registered in Awake switch it between a
 * highlighted look and a dimmed one and refresh its Progress slider. The highlighted look shows
 * IsOn with the default material, a white icon and scale 1.2; the dimmed look uses _Material, a
 * black icon and scale 0.9. Clicking the tab calls StageManager.MainStageEvent and, unlike the
 * other mode tabs, sends no close events itself.
 */
using UnityEngine;

public class MasterMissionModeCtrl : MonoBehaviour
{
    public UnityEngine.UI.Image BG;
    public GameObject IsOn;
    public Material _Material;
    public Color IconWhite;
    public Color IconBlack;
    public UnityEngine.UI.Image Icon;
    public UnityEngine.UI.Slider Progress;
   

    /// <summary>
    /// Only forwards to StageManager. The highlighted look is applied when the open event arrives.
    /// </summary>
    public void ClickThread()
    {
        FrameWork.Singleton<StageManager>.Instance.MainStageEvent();
    }

    void Awake()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeClose, Close);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeOpen, Open);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeRefreshProgress, RefreshProgress);
    }
    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeOpen, Open);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeClose, Close);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeRefreshProgress, RefreshProgress);
    }

    object[] Close(bool hasCallBack, object[] options)
    {
        MasterMissionModeClose();
        return null;
    }
    object[] Open(bool hasCallBack, object[] options)
    {
        MasterMissionModeEnter();
        return null;
    }
    public void MasterMissionModeClose()
    {
        IsOn.SetActive(false);
        BG.material = _Material;
        Icon.color = IconBlack;
        transform.localScale = Vector3.one * 0.9f;
    }
    public void MasterMissionModeEnter()
    {
        IsOn.SetActive(true);
        BG.material = null;
        Icon.color = IconWhite;
        transform.localScale = Vector3.one * 1.2f;
    }
    object[] RefreshProgress(bool hasCallBack, object[] options)
    {
       float maxStageNum = FrameWork.Singleton<StageManager>.Instance.GetMaxStageNumOfChapter(FrameWork.Singleton<StageManager>.Instance.CurrentChapter.ChapterID);
        
       float winedStageNum=FrameWork.Singleton<StageManager>.Instance.GetWinnedStageCountInCurChpter(FrameWork.Singleton<StageManager>.Instance.CurrentChapter.ChapterID);
        // Progress is the share of stages won in the current chapter: 4 won out of 10 sets (1 /
        // 10) × 4 = 0.4. When the chapter has no stages, the slider keeps its previous value
        // instead of receiving an infinite or NaN value.
        if (maxStageNum != 0)
        {
            Progress.value = (1 / maxStageNum) * winedStageNum;
        }
        return null;
    }
}
