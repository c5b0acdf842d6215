/// <summary>
/// Runs the in-battle reload and aim tutorial on the BattleUI. Start hides the pause button,
/// registers for button events and the game-win event, places the prefab on top and tags the reload
/// button. Update watches ammo, elapsed time, the task level's event id and aiming to show the step
/// 0 mask and then the step 1 mask, freezing time at step 1. TutorialFunc moves on when a button
/// event arrives, whether it comes from the reload button or from Update itself. Winning the battle
/// saves the upgrade weapon part phase and closes this one.
/// </summary>
public class TutorialHeartbeat : TutorialPhaseBase {
    private TutorialExcute tutorialExcute;
    private UnityEngine.GameObject _uiRoot;
    private TutorialEvent te;
    private int MaxHeartValue;
    private float time;
    private AIPlayerBase player;
    private bool isReload;
    private float ReloadTime;
    private bool isFire = true;
    private bool isTime = true;
    private bool isFirstStep = true;
    private bool isheart = true;

    public override void Start(UnityEngine.GameObject prefab, TutorialManager manager) {
        base.Start(prefab, manager);
        PageManager.Instance.tutorial = this;
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        RegEvent();
        UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialHeartbeat")) as UnityEngine.GameObject;
        this._uiRoot = UnityEngine.GameObject.Find("BattleUI");
        gameObject.transform.SetParent(this._uiRoot.GetComponent<UnityEngine.RectTransform>(), false);
        gameObject.transform.SetAsLastSibling();
        if (this._uiRoot == null) {
            return;
        }
        this.player = (Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase);
        PVEUIManager.Instance.control.bottom.btn_Reload.gameObject.AddComponent<TutorialEvent>();
        this.tutorialExcute = gameObject.GetComponent<TutorialExcute>();
        // Always starts from step 0, whatever step the manager saved.
        this.step = 0;
    }

    public override void OnDestroy() {
        this.UnRegEvent();
        base.OnDestroy();
    }

    public override void Close() {
        PVEGameEvents.Instance.OnGameWin -= new PVEGameEvents.GameEventHandler(this.OnGameEnd);
        this.UnRegEvent();
        base.Close();
    }

    private void RegEvent() {
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(this.TutorialFunc));
        PVEGameEvents.Instance.OnGameWin += new PVEGameEvents.GameEventHandler(this.OnGameEnd);
    }

    private void UnRegEvent() {
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(this.TutorialFunc));
    }

    private object[] TutorialFunc(bool hasCallBack, object[] options) {
        this.step++;
        switch (this.step) {
            case 1:
                // Step 1 disables the reload button's TutorialEvent component and removes the
                // mask. It also clears the reload timer, so Update does not send a second event.
                PVEUIManager.Instance.control.bottom.btn_Reload.gameObject.GetComponent<TutorialEvent>().enabled = false;
                this.tutorialExcute.HideMask();
                PVEUIManager.Instance.control.ShowTouchlayer();
                this.isReload = false;
                this.ReloadTime = 0f;
                break;
            case 2:
                this.tutorialExcute.HideMask();
                PVEUIManager.Instance.control.bottom.btn_Reload.gameObject.GetComponent<TutorialEvent>().enabled = false;
                // Undoes the time freeze that Update sets for step 1.
                UnityEngine.Time.timeScale = 1f;
                PVEUIManager.Instance.control.ShowTouchlayer();
                break;
        }
        return null;
    }

    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args) {
        // Progress jumps to TutorialUpgradeWeaponPart step 0 as soon as the battle is won,
        // whatever the current step is.
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialUpgradeWeaponPart, 0, false);
        this.Close();
    }

    public override void Update() {
        base.Update();
        // The step 0 mask appears only once: the first time the master weapon, cast to HWeaponBase
        // for the bolting check, has 2 or fewer rounds and is not bolting.
        if (this.player._weaponManager.MasterWeapon.CurrAmmo <= 2 && this.step == 0 && this.isFirstStep && !((HWeaponBase)this.player._weaponManager.MasterWeapon).IsBolting && this.tutorialExcute != null) {
            this.isFirstStep = false;
            // The time the mask appears is recorded so that the step can advance on its own later.
            this.ReloadTime = UnityEngine.Time.time;
            this.isReload = true;
            this.tutorialExcute.ShowMask(this.step);
        }
        // Advances 4 s after the mask appears (for example, shown at 12.0 s and sent after 16.0
        // s), or at once when the task level reaches event 1. A ReloadTime of 0 counts as unset.
        if ((UnityEngine.Time.time - this.ReloadTime > 4f && this.isReload && this.ReloadTime != 0f) || (TaskLevel.Instance.CurEventID == 1 && this.isReload)) {
            this.isReload = false;
            this.ReloadTime = 0f;
            EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[0]);
        }
        // Records the time event 1 was first seen during step 1, which gives a 0.5 s grace period
        // before the aim prompt.
        if (TaskLevel.Instance.CurEventID == 1 && this.isTime && this.step == 1) {
            this.isTime = false;
            this.time = UnityEngine.Time.time;
        }
        // Shows the step 1 mask once the player is aiming at a target in the enemy group, more
        // than 0.5 s after event 1 began and outside a routine animation. Time stays frozen until
        // the next button event.
        if (this.player.Target != null && this.player._weaponManager.MasterWeapon.IsAiming && TaskLevel.Instance.CurEventID == 1 && this.step == 1 && UnityEngine.Time.time - this.time > 0.5f && !GameRoutineAnimation.Instance.ISPlayerAniamtor() && this.player.Target.AIAgent._groupId == Ixvovik.GROUP_ID.Enemy) {
            this.tutorialExcute.ShowMask(this.step);
            PVEUIManager.Instance.control.HideTouchlayer();
            UnityEngine.Time.timeScale = 0f;
        }
    }
}
