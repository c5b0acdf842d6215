/*
 * After 0.1 seconds, sets sub-level 1030 and starts asynchronously loading the TUTORIAL_03 scene.
 */
using UnityEngine;

public class LoadingChase : MonoBehaviour {

	void Start () {
        Invoke("LoadNextScene", 0.1f);
	}


    void LoadNextScene() {
        SectionManager.Instance.SetSubLevelId(1030);
        Application.LoadLevelAsync(GameRoot.TUTORIAL_03);
    }
}
