/*
 * Opens the top-up gift popup on click and fades its canvas group in or out over _time seconds;
 * each fade stops running coroutines first, so the two fades never run at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Ixvovik;

public class TopupGiftWidget : MonoBehaviour
{
    public Image imgBg;

    public Label lbText;

    public CanvasGroup group;

    float _time = 0.4f;

    public void OnClickGo()
    {
        PageManager.Instance.PopPage("TopupGiftPopPage");
    }

    public void FadeIn()
    {
        StopAllCoroutines();
        group.alpha = 0;
        StartCoroutine(FadeInAni());
    }

    public void FadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutAni());
    }

    IEnumerator FadeInAni()
    {
        while (group.alpha < 1)
        {
            // Example: at 60 fps each frame adds about 0.042, so a fade from 0 takes about 24
            // frames.
            group.alpha += Time.deltaTime/_time;
            yield return null;
        }
    }

    IEnumerator FadeOutAni()
    {
        while (group.alpha > 0)
        {
            group.alpha -= Time.deltaTime/_time;
            yield return null;
        }
    }
}
