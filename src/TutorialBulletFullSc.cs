/*
 * Runs the battle tutorial for level 100202. Start builds a BattleUI overlay, hides Pause, P1 and
 * P2, and gives the local player one tutorial skill. It tags P1's button and SniperSlider with
 * TutorialEvent and btn_bt with TutorialEventBt, then listens for game win and the tutorial button
 * event. The first button event reveals P1, shows mask 0, sets the global phase to End and starts
 * a 30-second unscaled timer. The second event hides the mask, and Update also hides it when the
 * timer runs out. A win saves TutorialBulletFull3rd, notifies the SDK's adjust manager and closes.
 */
using Ixvovik;
using SDK;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialBulletFullSc : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;
    private GameObject _uiRoot;
    private TutorialEvent te;
    private AIPlayerBase player;
    private PVEGameEvents.GameEventHandler GameEventFuction;
    /// <summary>
    /// Unscaled time of the first button event; Update reads it only after istime is set.
    /// </summary>
    private float StartTime;
    /// <summary>
    /// True from the first button event until the timeout hides the mask, so the timeout acts once.
    /// </summary>
    private bool istime;
    public TutorialBulletFullSc()
    { }

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        if (SectionManager.Instance.CurLevelId != 100202 && SectionManager.Instance.CurLevelId != 100202 &&
            SectionManager.Instance.CurLevelId != 100202)
        {
            return;
        }
        base.Start(prefab, manager);
        PageManager.Instance.tutorial = this;
        GameObject parent = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialBulletFullSc")) as GameObject;
        _uiRoot = GameObject.Find("BattleUI");
        parent.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        parent.transform.SetAsLastSibling();
        if (_uiRoot == null)
        {
            return;
        }
        tutorialExcute = parent.GetComponent<TutorialExcute>();
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;

        player.AcOwner.SkillMap.Clear();
        player.AcOwner.ConfigData.skills.Clear();
        player.AcOwner.TutorialUpSkill(1, 1);
        SkillUIItem suica = PVEUIManager.Instance.control.P1.GetComponentInChildren<SkillUIItem>();
        if (suica != null)
        {
            suica.gameObject.SetActive(false);
        }
        PVEUIManager.Instance.InitItems(player.AcOwner.ConfigData.skills);
        PVEUIManager.Instance.control.P1.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.SniperSlider.gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.P2.gameObject.SetActive(false);
        PVEUIManager.Instance.control.P1.SetActive(false);
        PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup>().enabled = false;
        PVEUIManager.Instance.control.btn_bt.gameObject.AddComponent<TutorialEventBt>();
        // Stored so OnGameEnd can remove the same handler that RegEvent adds.
        GameEventFuction = new PVEGameEvents.GameEventHandler(OnGameEnd);
        RegEvent();
    }

    void RegEvent()
    {
        PVEGameEvents.Instance.OnGameWin += GameEventFuction;
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }
    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        // Removed first, so a second win event does not save again.
        PVEGameEvents.Instance.OnGameWin -= GameEventFuction;
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBulletFull3rd, 0, false);
        GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBulletFull3rd;
        SniperSDKMgr.GetInstance().adjustManager.Tutorials();
        this.Close();
    }

    void UnRegEvent()
    {
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }

    public override void OnDestroy()
    {
        UnRegEvent();
        base.OnDestroy();
    }

    /// <summary>
    /// 新手引导事件特定的回调函数
    /// </summary>
    private object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        switch (step)
        {
            case 0:
                PVEUIManager.Instance.control.P1.SetActive(true);
                tutorialExcute.ShowMask(step);
                PVEUIManager.Instance.control.SniperSlider.enabled = true;
                // The global phase becomes End on this first press, while the saved phase changes
                // only when the win saves TutorialBulletFull3rd.
                GlobalMiscData.TutorialPhase = TutorialPhase.End;
                StartTime = Time.unscaledTime;
                istime = true;
                // The skill list is cleared after InitItems in Start has already used it.
                player.AcOwner.ConfigData.skills.Clear();
                break;
            case 1:
                tutorialExcute.HideMask();
                break;
        }
        step++;
        return null;
    }

    public override void Update()
    {
        base.Update();
        // Unscaled time keeps counting when the time scale is changed or zero. Example: with the
        // first press at 12.0 s, the mask is hidden on the first Update after 42.0 s, and only
        // once.
        if ((Time.unscaledTime - StartTime) > 30 && istime && step>0)
        {
            tutorialExcute.HideMask();
            istime = false;
        }
    }



}
