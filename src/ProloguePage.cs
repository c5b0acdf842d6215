/*
 * Handles the prologue's continue action based on the loaded scene. From the first tutorial scene
 * it stops the music, sets sub-level 1020 and loads the second tutorial; from the third it opens
 * GameMainPage in UIScene.
 */
using UnityEngine;
using System.Timers;
using Ixvovik;


public class ProloguePage : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnEnterNextPrologue()
    {
        if (Application.loadedLevelName == GameRoot.TUTORIAL_01)
        {

            UIAudioManager.Instance.StopBgMusic();

            SectionManager.Instance.SetSubLevelId(1020);

            PageManager.Instance.GoScene(GameRoot.TUTORIAL_02);
        }
        if (Application.loadedLevelName == GameRoot.TUTORIAL_03)
        {
            PageManager.Instance.GoScene("UIScene", "GameMainPage");
        }
    }
}
