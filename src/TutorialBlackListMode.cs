/// <summary>
/// Runs the black-list mode tutorial on the main menu UI, but only when the player has just won the
/// black-list gate stage. Start blocks the survival mode page, places the tutorial prefab on top
/// and tags every button on the current page with TutorialEvent. It then shows the mask for the
/// saved step and at once moves the saved progress on to the body armor phase. Every
/// TutorialButtonEvent from a tagged button reaches TutorialFunc, and from a resumed step of 0 the
/// first one removes the mask, re-enables the page and closes the phase.
/// </summary>
public class TutorialBlackListMode : TutorialPhaseBase {
    private TutorialExcute tutorialExcute;
    private UnityEngine.GameObject _uiRoot;
    private TutorialEvent te;
    private PageBase pb;

    public override void Start(UnityEngine.GameObject prefab, TutorialManager manager) {
        // Gate: stage N must be won and stage N+1 never played, where N is the BlackList static
        // value. For example, N = 10 needs stage 10 won and stage 11 unplayed. If the gate fails,
        // Start returns without calling base.Start, so no handler is registered and nothing is
        // shown.
        if (!StageManager.Instance.IsStageLevelPlayed((int)StaticValueManager.Instance.GetStaticValue(StaticType.BlackList) + 1) && StageManager.Instance.IsStageLevelWin((int)StaticValueManager.Instance.GetStaticValue(StaticType.BlackList))) {
            // The survival mode page is disabled before the overlay appears, and TutorialFunc
            // sends true again when the phase ends.
            EventDispatcher.SendEvent("SurvivalModePage_OpenOrCloseEnable", new object[]{
                        false
                    });
            base.Start(prefab, manager);
            PageManager.Instance.tutorial = this;
            this.RegEvent();
            UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialBlackListMode")) as UnityEngine.GameObject;
            this._uiRoot = UnityEngine.GameObject.Find("MainUIRoot");
            gameObject.transform.SetParent(this._uiRoot.GetComponent<UnityEngine.RectTransform>(), false);
            gameObject.transform.SetAsLastSibling();
            if (this._uiRoot == null) {
                return;
            }
            // Only the first PageBase under the root is scanned. Buttons that already carry a
            // TutorialEvent are skipped, so no button gets a second one.
            this.pb = this._uiRoot.GetComponentInChildren<PageBase>();
            UnityEngine.UI.Button[] componentsInChildren = this.pb.GetComponentsInChildren<UnityEngine.UI.Button>();
            for (int i = 0; i < componentsInChildren.Length; i++) {
                TutorialEvent tutorialEvent = componentsInChildren[i].gameObject.GetComponent<TutorialEvent>();
                if (tutorialEvent == null) {
                    componentsInChildren[i].gameObject.AddComponent<TutorialEvent>();
                }
            }
            this.tutorialExcute = gameObject.GetComponent<TutorialExcute>();
            this.step = manager.step;
            // The mask index is the step resumed from TutorialManager.step, so a saved step brings
            // back the matching highlight.
            this.tutorialExcute.ShowMask(this.step);
            // Progress is saved and the global phase is set to TutorialBodyArmor here, before any
            // click. The stored state therefore already points at the next phase while this one is
            // still on screen.
            TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBodyArmor, 0, false);
            GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBodyArmor;
        }
    }

    /// <summary>
    /// Close unregisters the handler the same way, so after either teardown path a later button
    /// event no longer reaches this phase.
    /// </summary>
    public override void OnDestroy() {
        this.UnRegEvent();
        base.OnDestroy();
    }

    public override void Close() {
        this.UnRegEvent();
        base.Close();
    }

    private void RegEvent() {
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(this.TutorialFunc));
    }

    private void UnRegEvent() {
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(this.TutorialFunc));
    }

    /// <summary>
    /// Each button event adds one to step. From a resumed step of 0, the first click gives 1, which
    /// ends the tutorial.
    /// </summary>
    private object[] TutorialFunc(bool hasCallBack, object[] options) {
        this.step++;
        switch (this.step) {
            case 1:
                this.tutorialExcute.HideMask();
                EventDispatcher.SendEvent("SurvivalModePage_OpenOrCloseEnable", new object[]{
                            true
                        });
                this.Close();
                break;
            case 2:
                break;
        }
        return null;
    }

    /// <summary>
    /// Tags every button on the given page in the same way Start does.
    /// </summary>
    private void AddEvent(PageBase page) {
        UnityEngine.UI.Button[] componentsInChildren = page.GetComponentsInChildren<UnityEngine.UI.Button>();
        for (int i = 0; i < componentsInChildren.Length; i++) {
            TutorialEvent tutorialEvent = componentsInChildren[i].gameObject.GetComponent<TutorialEvent>();
            if (tutorialEvent == null) {
                componentsInChildren[i].gameObject.AddComponent<TutorialEvent>();
            }
        }
    }
}
