/*
 * Pulses a UI element in an endless loop. Its scale grows to MaxScalc times its starting scale and
 * back, and at the same time its Image alpha fades to Alpha and back; each leg takes _Time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ButtonAnimatorCtrl : MonoBehaviour
{
    Vector3 curscalc = Vector3.zero;
    float curalpha;

    public float MaxScalc = 1f;
    public float _Time = 1;
    public float Alpha = 0.5f;

    void Start()
    {
        curscalc = transform.localScale;
        curalpha = transform.GetComponent<Image>().color.a;

        StartAni();
    }

    void StartAni()
    {
        transform.DOScale(MaxScalc * curscalc, _Time).OnComplete(() => 
        {
            transform.DOScale(curscalc,_Time);
        });

        transform.GetComponent<Image>().DOFade(Alpha, _Time).OnComplete(() => 
        {
            transform.GetComponent<Image>().DOFade(curalpha, _Time).OnComplete(() =>
            {
                // Only the fade chain restarts the loop, so both chains line up again every 2 ×
                // _Time.
                StartAni();
            });
        });
    }

    void Update()
    {

    }
}
