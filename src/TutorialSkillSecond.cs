/*
 * Runs a second skill tutorial. Start gives the player skills 3 and 4, sets god so the player
 * cannot be harmed, tags the BT, move and skill buttons, and hides both skill slots. A
 * Player_MoveEnd event starts scripted hits of 40 then 50 HP. After them, Update reveals skill
 * slot one under the overlay and pauses time. Button presses then advance step. Step 2 returns
 * slot one, resumes time and starts a two-second timer, after which Update sets step 3 with slot
 * two. Step 4 returns slot two, and step 5 ends the button flow.
 */
using UnityEngine;
using UnityEngine.UI;
using SDK;

public class TutorialSkillSecond : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;

    private GameObject _uiRoot;

    private TutorialEvent te;

    float time;
    float BeHitTime;
    AIPlayerBase player;
    Transform p1Parent;
    Transform p2Parent;
    Transform moveBtnParent;
    bool isFirstBeHit;
    bool isSecondBeHit;
    bool isDead;
    bool isBt;

    bool isShowMove = true;
    public override void Start(GameObject prefab, TutorialManager manager)
    {
        base.Start(prefab, manager);
        PageManager.Instance.tutorial = this;
        RegEvent();
        GameObject go = MonoBehaviour.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialSkillSecond")) as GameObject;
        _uiRoot = GameObject.Find("BattleUI");
        go.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        go.transform.SetAsLastSibling();
        if (_uiRoot == null)
        {
            return;
        }
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);

        player = (Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase);
        player.AcOwner.SkillMap.Clear();
        player.AcOwner.ConfigData.skills.Clear();
        player.AcOwner.TutorialUpSkill(3, 1);
        player.AcOwner.TutorialUpSkill(4, 1);

        // god stays true until step 2 of TutorialFunc clears it.
        player.god = true;
        PVEUIManager.Instance.InitItems(player.AcOwner.ConfigData.skills);

        PVEUIManager.Instance.control.btn_bt.gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.P1.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.P2.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();

        PVEUIManager.Instance.control.moveBtn.AddComponent<TutorialEvent>();
        // Parents are saved so TutorialFunc can return P1 and P2 to them after they are shown
        // under the overlay.
        p1Parent = PVEUIManager.Instance.control.P1.transform.parent;
        p2Parent = PVEUIManager.Instance.control.P2.transform.parent;
        moveBtnParent = PVEUIManager.Instance.control.moveBtn.transform.parent;
        PVEUIManager.Instance.control.P1.SetActive(false);
        PVEUIManager.Instance.control.P2.SetActive(false);
        PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup>().enabled = false;
        tutorialExcute = go.GetComponent<TutorialExcute>();
        PVEGameManager.Instance.BtHeartShootValue = 0;
        step = 0;

    }

    public override void OnDestroy()
    {
        this.UnRegEvent();
        base.OnDestroy();
    }
    public override void Close()
    {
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
    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {

        // The handler removes itself from OnGameWin first. It then saves TutorialReMode progress,
        // sets the global phase, notifies the SDK's adjustManager and closes.
        PVEGameEvents.Instance.OnGameWin -= OnGameEnd;
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialReMode, 0, false);
        GlobalMiscData.TutorialPhase = TutorialPhase.TutorialReMode;
        SniperSDKMgr.GetInstance().adjustManager.Tutorials();
        Close();
    }
    private object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        // There is no case 3, because Update sets step to 3. The press that follows lands on case
        // 4.
        step++;
        switch (step)
        {
            case 1:
                tutorialExcute.HideMask();
                break;
            case 2:
                PVEUIManager.Instance.control.P1.transform.SetParent(p1Parent, true);
                Time.timeScale = 1f;

                tutorialExcute.HideMask();
                PVEUIManager.Instance.control.ShowTouchlayer();
                // Recording Time.time arms the two-second timer in Update. time stays 0 until
                // then, which keeps that check from firing.
                time = Time.time;
                // The player is forced back to the Std state and loses god, so real damage applies
                // from here.
                player.StateMech._state = AI_STATE.Std;
                player.god = false;
                break;
            case 4:
                PVEUIManager.Instance.control.P2.transform.SetParent(p2Parent, true);
                tutorialExcute.ShowMask(step);
                PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup>().enabled = true;
                break;

            case 5:
                Time.timeScale = 1f;

                tutorialExcute.HideMask();
                PVEUIManager.Instance.control.ShowTouchlayer();
                player.AcOwner.ConfigData.skills.Clear();
                // Unregistering here stops further button and move-end events. OnGameWin stays
                // subscribed for the save.
                this.UnRegEvent();
                break;
        }

        return null;
    }
    private object[] TutorialSkillFunc(bool hasCallBack, object[] options)
    {
        // Arms the scripted hits: BeHitTime is the reference for the first, which lands 5 seconds
        // later.
        isFirstBeHit = true;
        BeHitTime = Time.time;
        return null;
    }
    public override void Update()
    {
        //第一步对话后，点击操作移动、点击结束教学
        if (PVEUIManager.Instance.control.moveBtn.activeSelf && isShowMove)
        {
            // Runs once, on the first frame the move button is active; isShowMove then blocks
            // repeats.
            PVEUIManager.Instance.control.moveBtn.transform.SetParent(tutorialExcute.TutorialStep[step].transform, true);
            tutorialExcute.ShowMask(step);
            isShowMove = false;
        }

        // The first hit deals 40 HP and restarts BeHitTime, handing over to the second hit 3
        // seconds later. The Hit state is entered only when the master weapon is not aiming.
        if (Time.time - BeHitTime > 5 && isFirstBeHit)
        {
            if (!player._weaponManager.MasterWeapon.IsAiming)
            {
                player.StateMech.SetNextState(AI_STATE.Hit, false);
            }
            player.AcOwner.HPChange(-40);
            PVEUIManager.Instance.OnPlayerHpChange(player.AcOwner._hitPoint.Value, player.AcOwner.ConfigData.hp, -40);
            BeHitTime = Time.time;
            isFirstBeHit = false;
            isSecondBeHit = true;
        }
        if (Time.time - BeHitTime > 3 && isSecondBeHit)
        {
            if (!player._weaponManager.MasterWeapon.IsAiming)
            {
                player.StateMech.SetNextState(AI_STATE.Hit, false);
            }
            // The second hit deals 50 HP and clears both flags, so no further scripted hits occur.
            player.AcOwner.HPChange(-50);
            PVEUIManager.Instance.OnPlayerHpChange(player.AcOwner._hitPoint.Value, player.AcOwner.ConfigData.hp, -50);
            BeHitTime = Time.time;
            isFirstBeHit = false;
            isSecondBeHit = false;
            if (tutorialExcute != null)
            {
                PVEUIManager.Instance.control.P1.SetActive(true);
                PVEUIManager.Instance.control.P1.transform.SetParent(tutorialExcute.TutorialStep[step].transform, true);
                tutorialExcute.ShowMask(step);
                // The arrow sits at P1's local position plus (-40, 280), e.g. P1 at (100, -300)
                // puts it at (60, -20).
                tutorialExcute.jiantou[0].GetComponent<RectTransform>().localPosition = PVEUIManager.Instance.control.P1.transform.localPosition + new Vector3(-40, 280, 0);
                PVEUIManager.Instance.control.HideTouchlayer();
                // Time.time is scaled, so this pause also stops the timers above from advancing.
                Time.timeScale = 0f;
            }
        }

        // Fires once, at least 2 seconds after step 2 began, when the weapon is not reloading and
        // the player is standing. Resetting time to 0 disarms it.
        if (Time.time - time > 2 && time != 0&&!player._weaponManager.MasterWeapon.IsReloading&& player.IsStand())
        {
            if (HeartCD.Instance.Isbx)
            {
                PVEUIManager.Instance.control.EndBreathIcon();
            }
            time = 0;
            step = 3;
            PVEUIManager.Instance.control.P2.SetActive(true);
            PVEUIManager.Instance.control.P2.transform.SetParent(tutorialExcute.TutorialStep[step].transform, true);
            // BtHeartShootValue changes from 0 to 1 here. isBt then keeps the else branch from
            // hiding the BT indicator.
            PVEGameManager.Instance.BtHeartShootValue = 1;
            tutorialExcute.ShowMask(step);
            // The second arrow is offset (-35, 280) from P2's local position.
            tutorialExcute.jiantou[1].GetComponent<RectTransform>().localPosition = PVEUIManager.Instance.control.P2.transform.localPosition + new Vector3(-35, 280, 0);
            PVEUIManager.Instance.control.HideTouchlayer();
            Time.timeScale = 0f;
            isBt = true;
        }
        else if (!isBt)
        {
            PVEUIManager.Instance.indicator.HideShowBTshow(false);
        }
        if (player != null && !player.AcOwner.IsAlived)
        {
            // isDead latches, so the mask stays hidden every frame after the player dies.
            isDead = true;
        }
        if (isDead)
        {
            tutorialExcute.HideMask();
        }

        // HP below 20 is set to 10, e.g. 15 becomes 10.
        if (player.AcOwner.HP<20)
        {
            player.AcOwner.HP = 10;
        }
        base.Update();
    }

}
