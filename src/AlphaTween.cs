/*
 * Fades one Image, plus a second one when it is assigned, between two alpha values. FadeTo snaps
 * both to the start alpha and hands the fade to CrossFadeAlpha, and Update counts scaled time so
 * that isInTween clears once the duration has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaTween : MonoBehaviour
{
    [HideInInspector]
    public bool isInTween;
    public Image image;
    public Image image2;

    private float dstAlpha;
    private float srcAlpha;
    private float duration;
    private float currDuration;

    public void FadeTo(float src, float dst, float dur)
    {
        isInTween = true;
        dstAlpha = dst;
        duration = dur;
        currDuration = 0;

        image.canvasRenderer.SetAlpha(src);
        // Passing false keeps the cross-fade on scaled time, which matches the Time.deltaTime
        // counter in Update.
        image.CrossFadeAlpha(dstAlpha, duration, false);
        if(image2 != null)
        {
            image2.canvasRenderer.SetAlpha(src);
            image2.CrossFadeAlpha(dstAlpha, duration, false);
        }
    }

    public void SetAlpha( float alpha )
    {
        image.canvasRenderer.SetAlpha(alpha);
        if (image2 != null)
        {
            image2.canvasRenderer.SetAlpha(alpha);
        }
    }

    void Update()
    {
        if(isInTween)
        {
            currDuration += Time.deltaTime;

            if(currDuration>=duration)
            {
                isInTween = false;
            }
        }
    }
}
