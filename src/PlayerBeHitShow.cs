/*
 * Holds the hit overlays shown when the player takes damage: clawHit fades the at overlay, and
 * JetHit fades fixed entries of the tween and Bulletholes arrays. HideAll, run from Awake, keeps
 * every overlay active at zero alpha so later fades can show them.
 */
using UnityEngine;
using Ixvovik;
using UnityEngine.UI;

public class PlayerBeHitShow : MonoBehaviour
{
    [Tooltip("")]
    public AlphaTween[] tween;
    public AlphaTween[] Bulletholes;
    public AlphaTween at;
    int tweenindex = 0;
    int BulletholesIndex = 0;
    [Tooltip("�˺���˸ʱ��")]
    public float damageDuration = 0.5f;


    private bool beHit;
    private float starTime;

    private void Awake()
    {
        HideAll();
    }

    private void Update()
    {
        // After damageDuration, the overlays at the current indices and at are cleared.
        if (beHit && Time.time - starTime > damageDuration)
        {
            beHit = false;
            tween[tweenindex].SetAlpha(0);
            Bulletholes[BulletholesIndex].SetAlpha(0);
            at.SetAlpha(0);
        }
    }

    public void clawHit()
    {
        at.FadeTo(1f, 0f, damageDuration);

    }

    public void JetHit()
    {
        // Each fade runs only when its array is long enough: at least three tween entries and at
        // least seven bullet holes.
        if (tween.Length >= 3)
        {
            tween[2].FadeTo(0.8f, 0f, damageDuration);
        }
        if (Bulletholes.Length >= 7)
        {
            Bulletholes[6].FadeTo(0.8f, 0f, damageDuration);
        }
    }
    public void HideAll()
    {
        foreach (AlphaTween i in tween)
        {
            i.gameObject.SetActive(true);
            i.SetAlpha(0);
        }
        foreach (AlphaTween i in Bulletholes)
        {
            i.gameObject.SetActive(true);
            i.SetAlpha(0);
        }
        at.SetAlpha(0);
        at.gameObject.SetActive(true);
    }
}
