/*
 * Drives the battle tutorial in level 100201. Start puts an overlay under BattleUI, hides Pause,
 * P1 and P2, and leaves the local player with a single tutorial skill. It tags P1's button, Fire
 * and SniperSlider with TutorialEvent and btn_bt with TutorialEventBt, then subscribes to game win
 * and the tutorial button event. Each button event runs the case for the current step and then
 * advances it, uncovering the controls stage by stage. A win hides the mask, saves
 * TutorialBulletFullSc as the next phase, notifies the SDK's adjust manager and closes.
 */
using Ixvovik;
using SDK;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialBulletFull : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;
    private GameObject _uiRoot;
    private TutorialEvent te;
    private AIPlayerBase player;
    private Transform p1Parent;
    private Transform p2Parent;
    private Transform AimParent;
    /// <summary>
    /// The win handler is kept in a field so OnGameEnd removes the same delegate that RegEvent
    /// added.
    /// </summary>
    private PVEGameEvents.GameEventHandler GameEventFuction;

    public TutorialBulletFull()
    { }

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        // Only level 100201 passes; any other level leaves the phase unstarted.
        if (SectionManager.Instance.CurLevelId != 100201 && SectionManager.Instance.CurLevelId != 100201 &&
            SectionManager.Instance.CurLevelId != 100201)
        {
            return;
        }
        base.Start(prefab, manager);
        PageManager.Instance.tutorial = this;
        GameObject parent = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialBulletFull")) as GameObject;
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

        // Both the skill map and the configured skill list are cleared before TutorialUpSkill(1,
        // 1). InitItems then builds the items from only what that call adds.
        player.AcOwner.SkillMap.Clear();
        player.AcOwner.ConfigData.skills.Clear();
        player.AcOwner.TutorialUpSkill(1, 1);
        // The skill item already under P1 is hidden before InitItems rebuilds items from the new
        // list.
        SkillUIItem suica = PVEUIManager.Instance.control.P1.GetComponentInChildren<SkillUIItem>();
        if (suica != null)
        {
            suica.gameObject.SetActive(false);
        }
        PVEUIManager.Instance.InitItems(player.AcOwner.ConfigData.skills);
        PVEUIManager.Instance.control.P1.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.Fire.gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.SniperSlider.gameObject.AddComponent<TutorialEvent>();
        // P1's original parent is kept so that step 2 can put P1 back after it is lifted into the
        // overlay.
        p1Parent = PVEUIManager.Instance.control.P1.transform.parent;
        PVEUIManager.Instance.control.P2.gameObject.SetActive(false);
        AimParent = PVEUIManager.Instance.crosshairMng.CS.duCtrl.Dian.transform.parent;
        PVEUIManager.Instance.control.P1.SetActive(false);
        // Turning off the layout group stops it from rearranging its children while they are
        // hidden or moved.
        PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup>().enabled = false;
        PVEUIManager.Instance.control.btn_bt.gameObject.AddComponent<TutorialEventBt>();
        GameEventFuction = new PVEGameEvents.GameEventHandler(OnGameEnd);
        RegEvent();
    }

    void RegEvent()
    {
        PVEGameEvents.Instance.OnGameWin += GameEventFuction;
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }

    void UnRegEvent()
    {
        // Only the button handler is removed here; the win subscription is removed in OnGameEnd.
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }

    public override void OnDestroy()
    {
        UnRegEvent();
        base.OnDestroy();
    }

    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        tutorialExcute.HideMask();
        // Unsubscribing first means a repeated win event does not save twice.
        PVEGameEvents.Instance.OnGameWin -= GameEventFuction;
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBulletFullSc, 0, false);
        GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBulletFullSc;
        SniperSDKMgr.GetInstance().adjustManager.Tutorials();
        this.Close();
    }

    /// <summary>
    /// 新手引导事件特定的回调函数
    /// </summary>
    private object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        // The switch reads step before it is raised at the end. Example: the first event runs case
        // 0 (mask 0), the second case 1, the third case 2 and the fourth case 3; later events only
        // raise step.
        switch (step)
        {
            case 0:
                tutorialExcute.ShowMask(step);
                break;
            case 1:
                PVEUIManager.Instance.control.P1.gameObject.SetActive(true);
                // Reparenting into the step-1 element with world position kept lets P1 render
                // inside the overlay at its on-screen spot. The arrow is then placed at P1's local
                // position plus (-35, 280, 0).
                PVEUIManager.Instance.control.P1.transform.SetParent(tutorialExcute.TutorialStep[step].transform, true);
                tutorialExcute.ShowMask(step);
                tutorialExcute.jiantou[0].GetComponent<RectTransform>().localPosition = PVEUIManager.Instance.control.P1.transform.localPosition + new Vector3(-35, 280, 0);
                PVEUIManager.Instance.control.SniperSlider.enabled = true;
                // The slider is enabled with its listeners removed, and its own TutorialEvent
                // component is turned off.
                PVEUIManager.Instance.control.SniperSlider.onValueChanged.RemoveAllListeners();
                PVEUIManager.Instance.control.SniperSlider.GetComponent<TutorialEvent>().enabled = false;
                break;
            case 2:
                tutorialExcute.ShowMask(step);
                // Puts P1 back under its saved parent, keeping its world position, and shows the
                // touch layer for the next stage.
                PVEUIManager.Instance.control.P1.transform.SetParent(p1Parent, true);
                PVEUIManager.Instance.control.ShowTouchlayer();
                // The configured skill list is cleared again after InitItems in Start has used it.
                player.AcOwner.ConfigData.skills.Clear();
                break;
            case 3:
                tutorialExcute.HideMask();
                break;
        }
        step++;
        return null;
    }





}
