/*
 * Runs a skill tutorial phase. Start loads the TutorialSkill overlay, rebuilds the player's skills
 * from skills 1 and 2, tags the move and skill buttons with TutorialEvent, and hides both skill
 * slots. Update waits for the move button to appear, reparents it into the current step's overlay
 * and shows that mask once. A Player_MoveEnd event makes an alive "Official(Clone)" pawn the
 * target, shows the mask and freezes time. The next button press advances step, hides the mask and
 * resumes time. Winning saves TutorialBattle progress and closes the phase.
 */
using UnityEngine;
using UnityEngine.UI;
using SDK;

public class TutorialSkill : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;

    private GameObject _uiRoot;

    private TutorialEvent te;

    float time;
    bool isTrack;
    Pawn tarckPawn;
    AIPlayerBase player;

    Transform p1Parent;
    Transform p2Parent;
    Transform moveBtnParent;
    bool showmask=true;
    bool ismove = true;
    bool isAP = true;
    public override void Start(GameObject prefab, TutorialManager manager)
    {
        base.Start(prefab, manager);
        PageManager.Instance.tutorial = this;
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        GameObject go = MonoBehaviour.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialSkill")) as GameObject;
        _uiRoot = GameObject.Find("BattleUI");
        go.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        go.transform.SetAsLastSibling();
        if (_uiRoot == null)
        {
            return;
        }
        player = (Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase);
        // Both skill stores are cleared first, so the list passed to InitItems comes from the two
        // TutorialUpSkill calls.
        player.AcOwner.SkillMap.Clear();
        player.AcOwner.ConfigData.skills.Clear();
        player.AcOwner.TutorialUpSkill(1, 1);
        player.AcOwner.TutorialUpSkill(2, 1);
        PVEUIManager.Instance.InitItems(player.AcOwner.ConfigData.skills);

        PVEUIManager.Instance.control.moveBtn.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.P1.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.P2.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
        // The original parents of the move button and both skill slots are recorded before any
        // reparenting under the overlay.
        this.moveBtnParent = PVEUIManager.Instance.control.moveBtn.transform.parent;
        this.p1Parent = PVEUIManager.Instance.control.P1.transform.parent;
        this.p2Parent = PVEUIManager.Instance.control.P2.transform.parent;
        PVEUIManager.Instance.control.P1.SetActive(false);
        PVEUIManager.Instance.control.P2.SetActive(false);
        tutorialExcute = go.GetComponent<TutorialExcute>();
        step = 0;
        PVEGameManager.Instance.BtHeartShootValue = 0;
        // With the layout group disabled, it no longer positions the skill slots while they are
        // hidden or moved.
        PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup>().enabled = false;
        RegEvent();

    }
    public override void OnDestroy()
    {
        this.UnRegEvent();
        base.OnDestroy();
    }
    public override void Close()
    {

        PVEGameEvents.Instance.OnGameWin -= OnGameEnd;
        this.UnRegEvent();
        base.Close();
    }
    /// <summary>
	/// 所有事件注册方法都放到此处
	/// </summary>
	private void RegEvent()
    {
        PVEGameEvents.Instance.OnGameWin += OnGameEnd;
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
        EventDispatcher.RegEvent(TutorialEventType.Player_MoveEnd.ToString(), TutorialSkillFunc);
    }
    /// <summary>
	/// 所有事件反注册方法都放到此处
	/// </summary>
	private void UnRegEvent()
    {
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
        EventDispatcher.UnRegEvent(TutorialEventType.Player_MoveEnd.ToString(), TutorialSkillFunc);
    }
    private object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        // A button press advances step, hides the mask and restores timeScale to 1 after
        // TutorialSkillFunc froze it. The pause button is kept hidden.
        step++;
        tutorialExcute.HideMask();
        Time.timeScale = 1f;

        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        return null;
    }
    private object[] TutorialSkillFunc(bool hasCallBack, object[] options)
    {
        if (tutorialExcute != null)
        {
            // If several alive pawns carry that name, the last one in AlivedPawns becomes the
            // target. Camera waggle is switched off before time freezes under the mask.
            PVECameraController.Instance.isBeWaggle = false;
            for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
            {
                if (Pawn.AlivedPawns[i].name== "Official(Clone)")
                {
                    player._target = Pawn.AlivedPawns[i];
                }
            }
            tutorialExcute.ShowMask(step);
            Time.timeScale = 0f;

        }
        return null;
    }
    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        // Progress is saved as TutorialBattle and the phase is closed before the global phase is
        // updated.
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBattle, 0, false);
        Close();
        GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBattle;
    }
    public override void Update()
    {
        //第一步对话后，点击操作移动、点击结束教学
        if (PVEUIManager.Instance.control.moveBtn.activeSelf && ismove)
        {
            // Clearing ismove makes the move-button reparent and mask happen once, on the first
            // frame the button is active.
            ismove =false;
            PVEUIManager.Instance.control.moveBtn.transform.SetParent(tutorialExcute.TutorialStep[step].transform, true);
            tutorialExcute.ShowMask(step);
            PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        }
    base.Update();
    // The BT indicator is hidden every frame after the base update.
    PVEUIManager.Instance.indicator.HideShowBTshow(false);
    }

    /// <summary>
    /// Returns the rotation pointing self's forward axis at targetPoint, with world up.
    /// </summary>
    private Quaternion GetLookAtTargetEuler(Transform self, Vector3 targetPoint)
    {
        Vector3 tt = targetPoint - self.position;
        Quaternion look = Quaternion.LookRotation(tt);
        return look;
    }

    /// <summary>
    /// Returns true once the Euler angles match within 0.0001; otherwise it slerps one
    /// unscaled-time step and returns false.
    /// </summary>
    private bool LookAtTarget(Quaternion target, float speed)
    {
        var left = target.eulerAngles;
        var right = player.transform.rotation.eulerAngles;
        if ((left - right).magnitude > 0.0001f)
        {
            player.transform.rotation = Quaternion.Slerp(player.transform.rotation, target, Time.unscaledDeltaTime * speed);
            return false;
        }
        return true;
    }
}
