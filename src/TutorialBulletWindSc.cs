/*
 * A tutorial phase that runs only on level 100402. It overlays a mask prefab on the battle UI and
 * hides the pause button and skill panels. It strips the local player's skills down to the one
 * granted by TutorialUpSkill(1, 1), and tags input controls with tutorial event components. Each
 * tutorial button event advances step: the first reveals the skill panel and the mask hint, and
 * the second hides the mask. Update also hides the mask 30 unscaled seconds after the first step.
 * Winning or losing unsubscribes, saves the next tutorial phase and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBulletWindSc : TutorialPhaseBase {
    private TutorialExcute tutorialExcute;
    private GameObject _uiRoot;
    private TutorialEvent te;
    AIPlayerBase player;
    private PVEGameEvents.GameEventHandler GameEventFuction;
    private float StartTime;
    private bool istime;
    
    public override void Start (GameObject prefab, TutorialManager manager)
    {
        // On other levels this returns before base.Start, so the phase does nothing and registers
        // no handlers.
        if (FrameWork.Singleton<SectionManager>.Instance.CurLevelId != 100402) return;
        base.Start (prefab, manager);
        FrameWork.Singleton<PageManager>.Instance.tutorial = this;
        GameObject mask = GameObject.Instantiate (ResManager.GetInstance ().Load ("Prefabs/Tutorial/TutorialWindSc")) as GameObject;
        _uiRoot = GameObject.Find ("BattleUI");
        mask.transform.SetParent (_uiRoot.GetComponent<RectTransform>(), false);
        // Placed last among its siblings so the mask draws over the rest of the battle UI.
        mask.transform.SetAsLastSibling ();
        if (_uiRoot == null) {
            return;
        }
        tutorialExcute =mask.GetComponent<TutorialExcute>();
        PVEUIManager.Instance.control.Pause.gameObject.SetActive (false);
        player = Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;

        SkillUIItem[] skillitems = PVEUIManager.Instance.control.P1.GetComponentsInChildren<SkillUIItem> ();
        for (int i = 0; i < skillitems.Length; i++) {
            skillitems [i].gameObject.AddComponent<TutorialEvent> ();
            skillitems [i].gameObject.SetActive (false);
        }
        // The skill map and config list are cleared before the single tutorial skill is added, so
        // InitItems builds UI for that skill alone.
        player.AcOwner.SkillMap.Clear ();
        player.AcOwner.ConfigData.skills.Clear ();
        PVEUIManager.Instance.control.ClearSkillMap ();
        player.AcOwner.TutorialUpSkill (1, 1);

        PVEUIManager.Instance.InitItems (player.AcOwner.ConfigData.skills);
        PVEUIManager.Instance.control.SniperSlider.gameObject.AddComponent<TutorialEvent> ();
        PVEUIManager.Instance.control.P2.gameObject.SetActive (false);
        PVEUIManager.Instance.control.P1.SetActive (false);
        PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup> ().enabled = false;
        PVEUIManager.Instance.control.btn_bt.gameObject.AddComponent<TutorialEventBt>();
        PVEUIManager.Instance.control.Fire.gameObject.AddComponent<TutorialEvent> ();
        // Kept in a field so the same delegate instance can be removed in OnGameEnd; both game
        // events share it.
        GameEventFuction = new PVEGameEvents.GameEventHandler (OnGameEnd);

        RegEvent ();
    }

    void RegEvent() {
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin += GameEventFuction;
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose += GameEventFuction;
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }

    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
                FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= GameEventFuction;
                FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose -= GameEventFuction;
                // Saves and records TutorialBulletWind3rd as the next phase before closing, on a
                // win and on a loss alike.
                TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBulletWind3rd, 0, false);
                GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBulletWind3rd;
                SDK.SniperSDKMgr.GetInstance().adjustManager.Tutorials();
                Close();
    }

    void UnRegEvent() {
        // Only the button event is removed here; the game events are removed in OnGameEnd.
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }

    public override void OnDestroy(){
        UnRegEvent ();
        base.OnDestroy ();
    }

    private object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        switch (step){
            case 0:
                PVEUIManager.Instance.control.P1.SetActive(true);
                PVEUIManager.Instance.control.P1.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
                tutorialExcute.ShowMask(step);
                    PVEUIManager.Instance.control.SniperSlider.enabled = true;
                // The global phase is set to End at this first step, before the game has finished.
                GlobalMiscData.TutorialPhase = TutorialPhase.End;
                 // Starts the 30-second window checked in Update. It uses unscaled time, so it
                 // keeps running while the game is paused or slowed.
                 StartTime = Time.unscaledTime;
                istime = true;
                player.AcOwner.ConfigData.skills.Clear();
                break;
            case 1:
                tutorialExcute.HideMask();
                break;
        }
        // step advances on every event, so events after the second change only the counter.
        step++;
        return null;
    }

    public override void Update()
    {
        base.Update();
        // The checks on istime and on step being greater than 0 make this fire once, and only
        // after the first button event.
        if ((Time.unscaledTime - StartTime) > 30f && istime && step > 0 )
        {
            tutorialExcute.HideMask ();
            istime = false;
        }
    }
}
