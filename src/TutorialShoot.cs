/*
 * Drives a shooting tutorial phase. Start loads the TutorialShoot overlay under BattleUI, tags the
 * UI buttons with TutorialEvent and shows the mask for the manager's current step. Each
 * TutorialButtonEvent advances step through TutorialFunc. A CameraMoveEvent sets isMove, which
 * lets Update turn the player towards a live pawn on step 1 until a target is acquired; acquiring
 * one jumps step to 2. Update also locks the camera after step 0 and keeps the fire button hidden
 * below step 3.
 */
using System.Collections.Generic;
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class TutorialShoot : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;

    private GameObject _uiRoot;

    private TutorialEvent te;

    Transform SliderParent;
    AIPlayerBase player;
    bool isMove;
    float step1time;
    bool isFirstStep = true;
    Pawn targetPawn;
    public override void Start(GameObject prefab, TutorialManager manager)
    {
        base.Start(prefab, manager);
        player = (Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase);
        PVEUIManager.Instance.control.SniperSlider.gameObject.SetActive(false);
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        PageManager.Instance.tutorial = this;
        RegEvent();
        GameObject go = MonoBehaviour.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialShoot")) as GameObject;
        _uiRoot = GameObject.Find("BattleUI");
        go.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        go.transform.SetAsLastSibling();
        // step1time marks when the phase began; Update measures the 45-second hint on step 0 from
        // it.
        step1time = Time.time;
        if (_uiRoot == null)
        {
            return;
        }
        Button[] allButton = _uiRoot.GetComponentsInChildren<Button>();
        for (int i = 0; i < allButton.Length; i++)
        {

            // A TutorialEvent is added only where one is missing, so a button is not given a
            // second copy by this loop.
            TutorialEvent evt = allButton[i].gameObject.GetComponent<TutorialEvent>();
            if (evt == null)
            {
                allButton[i].gameObject.AddComponent<TutorialEvent>();
            }
        }
        PVEUIManager.Instance.control.SniperSlider.gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.bottom.btn_Fire.gameObject.AddComponent<TutorialEvent>();
        tutorialExcute = go.GetComponent<TutorialExcute>();
        // The phase resumes from the manager's step rather than from 0, and the mask for that step
        // is shown at once.
        this.step = manager.step;
        tutorialExcute.ShowMask(this.step);

    }
    public override void OnDestroy()
    {
        this.UnRegEvent();
        base.OnDestroy();
    }
    public override void Close()
    {
        tutorialExcute.HideMask();
        PVEGameEvents.Instance.OnGameWin -= OnGameEnd;
        this.UnRegEvent();
        base.Close();
    }
    private void RegEvent()
    {
        EventDispatcher.RegEvent("CameraMoveEvent",CameraMove);
        PVEGameEvents.Instance.OnGameWin += OnGameEnd;
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }
    private object[] CameraMove(bool hasCallback, object[] options)
    {
        // Reports progress to the SDK's gaManager as the current phase name followed by "-2", then
        // sets isMove so Update may start auto-aiming.
        SDK.SniperSDKMgr.GetInstance().gaManager.TutorialCheck(GlobalMiscData.TutorialPhase.ToString()+"-"+2);
        isMove = true;
        return null;
    }
    private void UnRegEvent()
    {
        EventDispatcher.UnRegEvent("CameraMoveEvent", CameraMove);
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }
    private object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        // Each button event adds one to step. Steps 1 to 3 show the mask of that index, 4 hides
        // it, and 5 opens the win page, restores normal time, clears weaponDict and closes the
        // phase. Values above 5 fall through with no action.
        step++;
        switch (step)
        {
            case 1:
                tutorialExcute.ShowMask(step);
                break;
            case 2:
                tutorialExcute.ShowMask(step);
                break;
            case 3:
                tutorialExcute.ShowMask(step);
                break;
            case 4:
                tutorialExcute.HideMask();
                break;

            case 5:
                PVEUIManager.Instance.winPage.gameObject.SetActive(true);
                Time.timeScale = 1f;
                StorageManager.Instance.weaponDict.Clear();
                Close();
                break;
        }

        return null;
    }
    public override void Update()
    {

        if (step == 0)
        {
            // After more than 45 seconds still on step 0, sub-mask 1 of step 0's element is shown;
            // isFirstStep keeps it from repeating.
            if (Time.time - step1time > 45 &&isFirstStep)
            {
                tutorialExcute.TutorialStep[step].GetComponent<TutorialSubExcute>().ShowMask(1);
                isFirstStep = false;
            }

        }
        if (step>=5)
        {
            Time.timeScale = 1f;
        }
        base.Update();

        if (step!=0)
        {
            // From step 1 onward the camera is locked and forced to a 90 degree pitch every frame.
            PVECameraController.Instance.LockCamera();
            player._cameraController.transform.localEulerAngles = new Vector3(90,0,0);
        }
        Pawn p = player.Target;
        if (player.Target==null&&step==1&& isMove)
        {
            PVEUIManager.Instance.control.OnlyHideTouchlayer();
            // The loop leaves targetPawn set to the last entry of AlivedPawns. With an empty list
            // it keeps its previous value.
            for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
            {

                targetPawn = Pawn.AlivedPawns[i];
            }
        }
        if (p==null&&targetPawn!=null&&isMove&&step==1)
        {
            // Aims at a point 0.7 units along x and 0.2 units below the pawn. Rate 3 with unscaled
            // time means that at 60 fps each frame covers about 5% of the remaining turn, even
            // when timeScale is 0.
            LookAtTarget(GetLookAtTargetEuler(player.transform, new Vector3(targetPawn.transform.position.x + 0.7f, targetPawn.transform.position.y - 0.2f, targetPawn.transform.position.z)), 3f);
        }
        // Once the player has a target on step 1, step becomes 2 and the sniper slider returns.
        // The player then faces a point 0.04 along x and 1.6 below the target's head.
        if (p&&step==1)
        {
            step = 2;
            if (tutorialExcute != null)
            {
                PVEUIManager.Instance.control.SniperSlider.gameObject.SetActive(true);
                player.transform.LookAt(new Vector3(p.AIAgent.AcOwner._head.transform.position.x + 0.04f, p.AIAgent.AcOwner._head.transform.position.y - 1.6f, p.AIAgent.AcOwner._head.transform.position.z), new Vector3(0, 1f, 0f));
                tutorialExcute.ShowMask(this.step);
               
            }
        }
        if (step < 3)
        {
            // Reapplied every frame while step is 0, 1 or 2.
            PVEUIManager.Instance.control.bottom.btn_Fire.gameObject.SetActive(false);
        }
        if (player != null && !player.AcOwner.IsAlived)
        {
            tutorialExcute.HideMask();
        }
    }

    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        // On a win, entry 102022 is dropped from weaponDict if it is present, and the other
        // entries are kept.
        if (StorageManager.Instance.weaponDict.ContainsKey(102022))
        {
            StorageManager.Instance.weaponDict.Remove(102022);
        }

    }


    /// <summary>
    /// Returns the rotation whose forward axis points from self towards targetPoint, with world up.
    /// </summary>
    private Quaternion GetLookAtTargetEuler(Transform self, Vector3 targetPoint)
    {
        Vector3 tt = targetPoint - self.position;
        Quaternion look = Quaternion.LookRotation(tt);
        return look;
    }

    /// <summary>
    /// Returns true when the target's Euler angles match the player's within 0.0001. Otherwise it
    /// takes one Slerp step and returns false, so callers repeat it each frame.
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
