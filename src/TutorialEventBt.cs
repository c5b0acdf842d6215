/// <summary>
/// Button listener that sends TutorialButtonEvent once per component, but only while the local
/// player's master weapon is not reloading. It logs the phase and step instead of reporting them.
/// </summary>
public class TutorialEventBt : TutorialEvent {
    private bool isNoDoubleClick = true;

    private void Start() {
        UnityEngine.UI.Button component = base.GetComponent<UnityEngine.UI.Button>();
        if (component != null) {
            component.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
        }
    }

    private void OnClick() {
        // A click during a reload is ignored and leaves the flag set, so a later click can still
        // fire.
        if (this.isNoDoubleClick && !Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon.IsReloading) {
            this.isNoDoubleClick = false;
            EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[0]);
            UnityEngine.Debug.Log(string.Concat(new object[]{"@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@", GlobalMiscData.TutorialPhase, "!!!!!!!!!!!!!!!!!!!", TutorialManager.UIInstance.Phases.TutorialStep}));
        }
    }
}
