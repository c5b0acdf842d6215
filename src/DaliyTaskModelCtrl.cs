/*
 * Drives one selectable tile: clicking enlarges and highlights it and broadcasts two events, while
 * Start, disabling or the broadcast close event return it to its small, dimmed state; Update
 * refreshes a time label from StageManager every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DaliyTaskModelCtrl : MonoBehaviour
{
    

    public Material material;

    public Text TimeValue;

    public GameObject Xuanzhong;
    public Image BG;
    UpdateTime updateTime;
    public Color IconWhite;
    public Color IconBlack;
    public Image Icon;
    void OnEnable()
    {
        EventDispatcher.RegEvent("DaliyTaskModelCtrl_CloseClick", CloseClick);
    }
    void OnDisable()
    {
        EventDispatcher.UnRegEvent("DaliyTaskModelCtrl_CloseClick", CloseClick);

        CloseDaliyTask();
    }



    void Start()
    {
        CloseDaliyTask();

    }
    void Update()
    {
        // Queried every frame; when no time object is returned the label is blanked.
        updateTime = StageManager.Instance.GetTargetRangeTime();
        if (updateTime != null)
        {
            TimeValue.text = StaticVoidCtrl.ConvertTime(updateTime.GetOverTime());
        }
        else
        {
            TimeValue.text = string.Empty;
        }
    }
    public void ClickDaliyTask()
    {
        Xuanzhong.SetActive(true);
        Icon.color = IconWhite;
        BG.material = null;
        // Scale 1.1 marks the selected tile; CloseDaliyTask shrinks it back to 0.7.
        transform.localScale = Vector3.one * 1.1f;
        EventDispatcher.SendEvent("MSClicked_CloseClick");
        EventDispatcher.SendEvent("SurvivalModePage_ClickDaliyTaskEvent");



    }
    public void CloseDaliyTask()
    {
        Xuanzhong.SetActive(false);
        // Restores the dimming material that ClickDaliyTask removes by setting it to null.
        BG.material = material;
        Icon.color = IconBlack;
        transform.localScale = Vector3.one * 0.7f;

    }
    /// <summary>
    /// Handler for DaliyTaskModelCtrl_CloseClick, registered only while enabled; it ignores its
    /// arguments and returns null.
    /// </summary>
    private object[] CloseClick(bool b, params object[] obj)
    {
        CloseDaliyTask();

        return null;
    }
}
