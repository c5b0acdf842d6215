/// <summary>
/// Per-step highlight holder for sub-tutorials. ShowMask shows only the object at the given index
/// and ignores indices past the end of the array.
/// </summary>
public class TutorialSubExcute : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject[] InTutorialStep;

    public void ShowMask(int index) {
        if (index < this.InTutorialStep.Length) {
            for (int i = 0; i < this.InTutorialStep.Length; i++) {
                this.InTutorialStep[i].SetActive(false);
            }
            this.InTutorialStep[index].SetActive(true);
        }
    }
}
