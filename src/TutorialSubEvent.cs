/// <summary>
/// Button listener for sub-tutorials. The first click on each component sends
/// SubTutorialButtonEvent instead of TutorialButtonEvent and reports nothing, and later clicks are
/// ignored.
/// </summary>
public class TutorialSubEvent : TutorialEvent {
    private bool isSubNoDoubleClick = true;

    private void Start() {
        UnityEngine.UI.Button component = base.GetComponent<UnityEngine.UI.Button>();
        if (component != null) {
            component.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
        }
    }

    private void OnClick() {
        if (this.isSubNoDoubleClick) {
            this.isSubNoDoubleClick = false;
            EventDispatcher.SendEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new object[0]);
        }
    }
}
