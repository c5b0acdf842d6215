/*
 * Runs a third skill tutorial, but only on level 100104; on any other level Start returns before
 * base.Start. It gives the player skills 4 and 1, tags both skill buttons, hides the slots and
 * adds TutorialEventBt to the BT button. The first enemy kill reported by TaskManager shows the
 * current mask, hides touch input and sets FTime. While FTime is set, Update holds timeScale at 0
 * every frame. Button presses then reveal slot one and return it, and step 3 clears FTime and
 * resumes time. Winning saves TutorialBlackListMode progress and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSkillThird : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;

    private GameObject _uiRoot;

    private TutorialEvent te;

    AIPlayerBase player;
    Transform p1Parent;
    Transform p2Parent;
    bool isDead;
    bool FTime;
    /// <summary>
    /// The handlers are stored in fields so RegEvent and UnRegEvent add and remove the same
    /// delegate instances.
    /// </summary>
    Task.EventHandler OnKillEvent;
    PVEGameEvents.GameEventHandler GameEventFuction;
    public override void Start(GameObject prefab, TutorialManager manager)
    {
        // This check runs before base.Start, so on other levels no overlay, events or skill
        // changes are set up.
        if (SectionManager.Instance.CurLevelId != 100104)
        {
            return;
        }
        base.Start(prefab, manager);
        PageManager.Instance.tutorial = this;
        OnKillEvent = OnKill;
        GameEventFuction = OnGameEnd;
        RegEvent();
        GameObject go = MonoBehaviour.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialSkillThird")) as GameObject;
        _uiRoot = GameObject.Find("BattleUI");
        go.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        go.transform.SetAsLastSibling();
        if (_uiRoot == null)
        {
            return;
        }
        tutorialExcute = go.GetComponent<TutorialExcute>();
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);

        player = (Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase);
        player.AcOwner.SkillMap.Clear();
        player.AcOwner.ConfigData.skills.Clear();
        player.AcOwner.TutorialUpSkill(4, 1);
        // The skill stores are cleared first, so InitItems receives the list built from skills 4
        // and 1.
        player.AcOwner.TutorialUpSkill(1, 1);
        PVEUIManager.Instance.InitItems(player.AcOwner.ConfigData.skills);

        PVEUIManager.Instance.control.P1.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.P2.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
        p1Parent = PVEUIManager.Instance.control.P1.transform.parent;
        p2Parent = PVEUIManager.Instance.control.P2.transform.parent;
        PVEUIManager.Instance.control.P2.SetActive(false);
        PVEUIManager.Instance.control.P1.SetActive(false);
        PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup>().enabled = false;
        PVEUIManager.Instance.control.btn_bt.gameObject.AddComponent<TutorialEventBt>();


    }
    void RegEvent()
    {
        TaskManager.Instance.onKill += OnKillEvent;
        PVEGameEvents.Instance.OnGameWin += GameEventFuction;
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }
    void UnRegEvent()
    {
        TaskManager.Instance.onKill -= OnKillEvent;
        PVEGameEvents.Instance.OnGameWin -= GameEventFuction;
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }
    public override void OnDestroy()
    {
        this.UnRegEvent();
        base.OnDestroy();
    }
    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        // The handler detaches itself, saves TutorialBlackListMode progress, sets the global
        // phase, notifies adjustManager and closes.
        PVEGameEvents.Instance.OnGameWin -= OnGameEnd;
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBlackListMode, 0, false);
        GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBlackListMode;
        SDK.SniperSDKMgr.GetInstance().adjustManager.Tutorials();
        Close();
    }
    public override void Close()
    {
        this.UnRegEvent();
        base.Close();
    }
    private object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        // Step 1 shows slot one under the overlay with its arrow at offset (-35, 280). Step 2
        // returns it to its parent and restores touch input. Step 3 clears FTime, resumes time and
        // empties the skill list.
        step++;
        switch (step)
        {
            case 1:
                PVEUIManager.Instance.control.P1.gameObject.SetActive(true);

                PVEUIManager.Instance.control.P1.transform.SetParent(tutorialExcute.TutorialStep[step].transform, true);
                tutorialExcute.ShowMask(step);
                tutorialExcute.jiantou[0].GetComponent<RectTransform>().localPosition = PVEUIManager.Instance.control.P1.transform.localPosition + new Vector3(-35, 280, 0);
                break;
            case 2:
                PVEUIManager.Instance.control.P1.transform.SetParent(p1Parent, true);
                PVEUIManager.Instance.control.ShowTouchlayer();
                tutorialExcute.ShowMask(step);
                break;

            case 3:
                FTime = false;
                Time.timeScale = 1;
                tutorialExcute.HideMask();
                player.AcOwner.ConfigData.skills.Clear();
                break;
        }

        return null;
    }
    public override void Update()
    {
        // Setting timeScale every frame while FTime is true overrides any other code that restored
        // it during the pause.
        if (FTime)
        {
            Time.timeScale = 0;
        }


        if (player != null && !player.AcOwner.IsAlived)
        {
            isDead = true;
        }
        // isDead latches, so the mask is hidden every frame after the player dies.
        if (isDead)
        {
            tutorialExcute.HideMask();
        }

        base.Update();
    }
    public void OnKill(TaskEventData eventData)
    {
        // Only victims in the Enemy group trigger the pause. The handler then removes itself from
        // onKill, so later kills do not pause again.
        if (eventData.victim is ActionController)
        {
            Pawn pawn = eventData.victim as Pawn;
            if (pawn.AIAgent._groupId == Ixvovik.GROUP_ID.Enemy)
            {
                tutorialExcute.ShowMask(step);
                PVEUIManager.Instance.control.HideTouchlayer();
                TaskManager.Instance.onKill -= OnKill;
                FTime = true;
                Time.timeScale = 0;
            }

        }
    }
}
