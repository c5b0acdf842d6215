/*
 * Shows the player's ep as a row of tinted cells. The countdown label is visible only while ep is
 * zero. The button opens PopTiliPage when ep is below GetMaxEp and VIPGameClubPage otherwise.
 * Start wires the button and subscribes to the time-change event, and OnDestroy removes that
 * subscription so a destroyed object gets no more callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 体力栏
/// </summary>
public class TiliMag : MonoBehaviour {
    public Button button;
    public Image[] tiliCell;
    public Text time;
    public Color active;
    public Color nonActive;

    public GameObject add;

    // Use this for initialization
    void Start () {
        button.onClick.AddListener(OnClickButton);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_EP_ChangeTime, OnTimeChaged);
    }

    object[] OnTimeChaged(bool hascallback, object[] options)
    {
        // options[0] is taken as a numeric timestamp and formatted into the label by
        // TimeUtil.ToDateTime.
        double time = Convert.ToDouble(options[0]);
        this.time.text = TimeUtil.ToDateTime(time);
        return null;
    }

    public void Refresh()
    {
        ChangeTili(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep);
    }

    /// <param name="count">剩余体力</param>
    public void ChangeTili(int count)
    {
        for (int i = 0; i < tiliCell.Length; i++)
        {
            // Cells whose index is below count get the active color: with 5 cells and count 3,
            // cells 0–2 are active and cells 3–4 are dimmed.
            tiliCell[i].color = (i < count) ? active : nonActive;
        }
        // The label's visibility reads the stored ep, not the count argument.
        time.gameObject.SetActive(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep == 0);
    }

    private void OnClickButton()
    {
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep < FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp())
            FrameWork.Singleton<PageManager>.Instance.PopPage("PopTiliPage", new object[0]);
        else
            FrameWork.Singleton<PageManager>.Instance.PopPage("VIPGameClubPage", new object[0]);
    }

    private void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_EP_ChangeTime, OnTimeChaged);
    }

    public void BattleHide(bool active)
    {
        // A single flag drives both the button's interactivity and the add object.
        button.interactable = active;
        add.SetActive(active);
    }
}
