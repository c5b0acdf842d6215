/// <summary>
/// Turns UI input on its GameObject into tutorial progress. A Button click, an EventTrigger
/// pointer-up, or a Slider pushed past a phase-specific threshold each send TutorialButtonEvent and
/// report the current phase and step through TutorialCheck. Each of the three input kinds has its
/// own flag, so each raises the event at most once per component instance. Listening again
/// therefore needs a new component.
/// </summary>
public class TutorialEvent : UnityEngine.MonoBehaviour {
    private bool isNoDoubleClick = true;
    private bool isNoDoubleFire = true;
    private bool isOnChangeSlider = true;

    /// <summary>
    /// Wires up only the inputs found on the same GameObject. If none of them is present, the
    /// component does nothing.
    /// </summary>
    private void Start() {
        UnityEngine.UI.Button component = base.GetComponent<UnityEngine.UI.Button>();
        if (component != null) {
            component.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
        }
        UnityEngine.UI.Slider sl = base.GetComponent<UnityEngine.UI.Slider>();
        if (sl != null) {
            sl.onValueChanged.AddListener(delegate(float value) {
                this.OnChageValue(sl, value);
            });
        }
        UnityEngine.EventSystems.EventTrigger component2 = base.GetComponent<UnityEngine.EventSystems.EventTrigger>();
        if (component2 == null) {
            return;
        }
        // A new PointerUp entry is appended, and any existing trigger entries stay in place.
        UnityEngine.EventSystems.EventTrigger.Entry entry = new UnityEngine.EventSystems.EventTrigger.Entry();
        entry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerUp;
        entry.callback.AddListener(new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(this.OnClick));
        component2.triggers.Add(entry);
    }

    /// <summary>
    /// The flag is set before sending, so only the first click on this component raises the event
    /// and the report.
    /// </summary>
    private void OnClick() {
        if (this.isNoDoubleClick) {
            this.isNoDoubleClick = false;
            EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[0]);
            // The report is the phase name, a dash and the current phase's step; for example,
            // TutorialShoot at step 2 gives "TutorialShoot-2".
            SDK.SniperSDKMgr.GetInstance().gaManager.TutorialCheck(GlobalMiscData.TutorialPhase.ToString() + "-" + TutorialManager.UIInstance.Phases.TutorialStep);
        }
    }

    /// <summary>
    /// The EventTrigger path passes the event data as the single option and uses its own flag. On
    /// an object with both a Button and an EventTrigger, each path can fire once.
    /// </summary>
    private void OnClick(UnityEngine.EventSystems.BaseEventData arg0) {
        if (this.isNoDoubleFire) {
            this.isNoDoubleFire = false;
            EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[]{
                        arg0
                    });
            SDK.SniperSDKMgr.GetInstance().gaManager.TutorialCheck(GlobalMiscData.TutorialPhase.ToString() + "-" + TutorialManager.UIInstance.Phases.TutorialStep);
        }
    }

    /// <summary>
    /// Only the shoot and bullet-full phases react here. In TutorialShoot the slider must pass 0.9,
    /// so 0.95 disables it and fires once. In TutorialBulletFull and TutorialBulletFullSc a value
    /// above 0.1 is enough, and below the threshold nothing happens.
    /// </summary>
    private void OnChageValue(UnityEngine.UI.Slider sl, float a) {
        if (GlobalMiscData.TutorialPhase == TutorialPhase.TutorialShoot) {
            if (a > 0.9f) {
                // The slider is disabled whenever it passes the threshold, which stops further
                // dragging even after the event has already fired.
                sl.enabled = false;
            }
            if (a > 0.9f && this.isOnChangeSlider) {
                this.isOnChangeSlider = false;
                EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[0]);
                SDK.SniperSDKMgr.GetInstance().gaManager.TutorialCheck(GlobalMiscData.TutorialPhase.ToString() + "-" + TutorialManager.UIInstance.Phases.TutorialStep);
            }
        }
        else if (GlobalMiscData.TutorialPhase == TutorialPhase.TutorialBulletFull || GlobalMiscData.TutorialPhase == TutorialPhase.TutorialBulletFullSc) {
            if (a > 0.1f) {
                sl.enabled = false;
            }
            if (a > 0.1f && this.isOnChangeSlider) {
                this.isOnChangeSlider = false;
                EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[0]);
                SDK.SniperSDKMgr.GetInstance().gaManager.TutorialCheck(GlobalMiscData.TutorialPhase.ToString() + "-" + TutorialManager.UIInstance.Phases.TutorialStep);
            }
        }
    }
}
