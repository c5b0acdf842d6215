/// <summary>
/// Runs the reward mode tutorial on the main menu UI. Before anything else it skips ahead to the
/// black-list phase if chapter 2 is unlocked. It then shows the tutorial only when the reward gate
/// stage was just won: it blocks the survival mode page, places the prefab on top and tags the
/// page's buttons. From a resumed step of 0, the first TutorialButtonEvent hides the mask, saves
/// and sets the black-list phase, re-enables the page and closes.
/// </summary>
public class TutorialReMode : TutorialPhaseBase {
    private TutorialExcute tutorialExcute;
    private UnityEngine.GameObject _uiRoot;
    private TutorialEvent te;
    private PageBase pb;

    public override void Start(UnityEngine.GameObject prefab, TutorialManager manager) {
        // This save does not end Start. The reward gate below is still checked, and the overlay
        // can still appear.
        if (StageManager.Instance.IsChapterUnLocked(2)) {
            TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBlackListMode, 0, false);
            GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBlackListMode;
        }
        // Uses the same gate as the black-list tutorial but with the RewardMode static value:
        // stage N won and stage N+1 never played.
        if (!StageManager.Instance.IsStageLevelPlayed((int)StaticValueManager.Instance.GetStaticValue(StaticType.RewardMode) + 1) && StageManager.Instance.IsStageLevelWin((int)StaticValueManager.Instance.GetStaticValue(StaticType.RewardMode))) {
            EventDispatcher.SendEvent("SurvivalModePage_OpenOrCloseEnable", new object[]{
                        false
                    });
            base.Start(prefab, manager);
            PageManager.Instance.tutorial = this;
            this.RegEvent();
            UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialReward")) as UnityEngine.GameObject;
            this._uiRoot = UnityEngine.GameObject.Find("MainUIRoot");
            gameObject.transform.SetParent(this._uiRoot.GetComponent<UnityEngine.RectTransform>(), false);
            gameObject.transform.SetAsLastSibling();
            if (this._uiRoot == null) {
                return;
            }
            this.pb = this._uiRoot.GetComponentInChildren<PageBase>();
            UnityEngine.UI.Button[] componentsInChildren = this.pb.GetComponentsInChildren<UnityEngine.UI.Button>();
            for (int i = 0; i < componentsInChildren.Length; i++) {
                TutorialEvent tutorialEvent = componentsInChildren[i].gameObject.GetComponent<TutorialEvent>();
                if (tutorialEvent == null) {
                    componentsInChildren[i].gameObject.AddComponent<TutorialEvent>();
                }
            }
            this.tutorialExcute = gameObject.GetComponent<TutorialExcute>();
            // Resumes from the manager's step, and ShowMask ignores any index past the prefab's
            // steps.
            this.step = manager.step;
            this.tutorialExcute.ShowMask(this.step);
        }
    }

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

    private object[] TutorialFunc(bool hasCallBack, object[] options) {
        this.step++;
        switch (this.step) {
            case 1:
                this.tutorialExcute.HideMask();
                // Only the stored progress and the global phase change here. A
                // TutorialBlackListMode is created by the next InitTutorial, not by this handler.
                TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBlackListMode, 0, false);
                GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBlackListMode;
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
}
