/// <summary>
/// Holds the per-step highlight objects of a tutorial prefab. Phases use it to show one object by
/// index or hide them all, and the UI uses it to raise the next step.
/// </summary>
public class TutorialExcute : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject[] TutorialStep;
    public UnityEngine.GameObject[] jiantou;

    public void ShowMask(int index) {
        // An index at or past the array length changes nothing, so the previous highlight stays
        // on.
        if (index < this.TutorialStep.Length) {
            for (int i = 0; i < this.TutorialStep.Length; i++) {
                this.TutorialStep[i].SetActive(false);
            }
            this.TutorialStep[index].SetActive(true);
        }
    }

    /// <summary>
    /// Raises the same event and report that a tagged button would.
    /// </summary>
    public void NextStep() {
        EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[0]);
        SDK.SniperSDKMgr.GetInstance().gaManager.TutorialCheck(GlobalMiscData.TutorialPhase.ToString() + "-" + TutorialManager.UIInstance.Phases.TutorialStep);
    }

    public void HideMask() {
        for (int i = 0; i < this.TutorialStep.Length; i++) {
            this.TutorialStep[i].SetActive(false);
        }
    }
}
