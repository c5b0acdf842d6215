/// <summary>
/// Single host for the tutorial system. It picks the phase object that matches
/// GlobalMiscData.TutorialPhase, resumes that phase's saved step, and forwards Unity's Update and
/// OnDestroy to it. Phases reach the host through the static UIInstance to read its step and audio
/// source and to call TutorialSave. CreateUITutorial builds the host GameObject on demand, and the
/// host's Start then calls InitTutorial.
/// </summary>
public class TutorialManager : UnityEngine.MonoBehaviour {
    public int step;
    private UnityEngine.AudioSource _audioSource;
    private TutorialPhaseBase _phase;
    private static TutorialManager _instance;
    public TutorialPhase tutorialPhase;

    /// <summary>
    /// Fetched lazily from the same GameObject when not already set.
    /// </summary>
    public UnityEngine.AudioSource tutorialAudioSource {
        get {
            if (this._audioSource == null) {
                this._audioSource = base.GetComponent<UnityEngine.AudioSource>();
            }
            return this._audioSource;
        }
        set {
            this._audioSource = value;
        }
    }

    /// <summary>
    /// Returns true only when it creates a new host. It returns false when the tutorial is at End
    /// or when a GameObject named TutorialManager already exists.
    /// </summary>
    public static bool CreateUITutorial() {
        if (GlobalMiscData.TutorialPhase == TutorialPhase.End) {
            return false;
        }
        UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find("TutorialManager");
        if (gameObject == null) {
            gameObject = new UnityEngine.GameObject("TutorialManager");
            // AddComponent runs Awake on the new component right away, which also assigns the
            // singleton.
            TutorialManager._instance = gameObject.AddComponent<TutorialManager>();
            TutorialManager._instance._audioSource = gameObject.AddComponent<UnityEngine.AudioSource>();
            return true;
        }
        return false;
    }

    public static TutorialManager UIInstance {
        get {
            return TutorialManager._instance;
        }
    }

    private void Awake() {
        // The last manager to wake becomes UIInstance.
        TutorialManager._instance = this;
    }

    public TutorialPhaseBase Phases {
        get {
            return this._phase;
        }
        set {
            this._phase = value;
        }
    }

    public void Start() {
        this.InitTutorial();
    }

    public void InitTutorial() {
        // Status id 0x12c is the same 300 that TutorialSave sends as type. The saved step in int2
        // is reused only when int1 equals the current phase; with a match and int2 = 3 the
        // tutorial resumes at 3, while a mismatch or a missing status starts at 0.
        PlayerModuleStatus playerModuleStatus = UserRoleManager.Instance.GetPlayerModuleStatus(0x12c);
        if (playerModuleStatus == null || playerModuleStatus.int1 != (int)GlobalMiscData.TutorialPhase) {
            this.step = 0;
        }
        else {
            this.step = playerModuleStatus.int2;
        }
        // No prefab is passed, because each phase loads its own.
        UnityEngine.GameObject original = null;
        this._phase = null;
        // Phases without a case here, End included, leave _phase null, so nothing starts and both
        // Update and OnDestroy skip it.
        switch (GlobalMiscData.TutorialPhase) {
            case TutorialPhase.TutorialBattle:
                this._phase = new TutorialBattle();
                break;
            case TutorialPhase.TutorialUpgradeWeaponPart:
                this._phase = new TutorialUpgradeWeaponPart();
                break;
            case TutorialPhase.TutorialEquipWeapon:
                this._phase = new TutorialEquipWeapon();
                break;
            case TutorialPhase.TutorialShoot:
                this._phase = new TutorialShoot();
                break;
            case TutorialPhase.TutorialHeartbeat:
                this._phase = new TutorialHeartbeat();
                break;
            case TutorialPhase.TutorialSkill:
                this._phase = new TutorialSkill();
                break;
            case TutorialPhase.TutorialSkillSecond:
                this._phase = new TutorialSkillSecond();
                break;
            case TutorialPhase.TutorialSkillThird:
                this._phase = new TutorialSkillThird();
                break;
            case TutorialPhase.TutorialReMode:
                this._phase = new TutorialReMode();
                break;
            case TutorialPhase.TutorialBlackListMode:
                this._phase = new TutorialBlackListMode();
                break;
            case TutorialPhase.TutorialBodyArmor:
                this._phase = new TutorialBodyArmor();
                break;
            case TutorialPhase.TutorialBulletFull:
                this._phase = new TutorialBulletFull();
                break;
            case TutorialPhase.TutorialBulletFullSc:
                this._phase = new TutorialBulletFullSc();
                break;
            case TutorialPhase.TutorialBulletFull3rd:
                this._phase = new TutorialBulletFull3rd();
                break;
        }
        if (this._phase != null) {
            this._phase.Start(original, this);
        }
    }

    private void Update() {
        if (this._phase != null) {
            this._phase.Update();
        }
    }

    private void OnDestroy() {
        if (this._phase != null) {
            this._phase.OnDestroy();
            this._phase = null;
        }
        // After this, UIInstance returns null, a case the base Close checks for.
        TutorialManager._instance = null;
    }

    /// <summary>
    /// Sends the phase and step as module status of type 300. Int_1 is the phase as an int, Int_2
    /// is the step, Int_3 is 1 when isEnd is set and 0 otherwise, and Int_4 to Int_6 are always 0.
    /// For example, phase value 5 at step 3, not ended, gives "5", "3" and "0".
    /// </summary>
    public void TutorialSave(TutorialPhase tutorialPhase, int step, bool isEnd) {
        System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
        dictionary.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        dictionary.Add("type", "300");
        dictionary.Add("Int_1", ((int)tutorialPhase).ToString());
        dictionary.Add("Int_2", step.ToString());
        if (isEnd) {
            dictionary.Add("Int_3", "1");
        }
        else {
            dictionary.Add("Int_3", "0");
        }
        dictionary.Add("Int_4", "0");
        dictionary.Add("Int_5", "0");
        dictionary.Add("Int_6", "0");
        // The empty callback discards the reply, so callers never wait on the save.
        module_state.Instance.UpdateModule_State(dictionary, delegate (LitJson.JsonData date) {
        }, null, null);
    }
}
