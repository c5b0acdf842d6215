/*
 * Drives the player's damage overlays from HP changes. OnPlayerHpChange flashes the tween overlay
 * on each loss, switches into a low-health mode that Update re-flashes every lowHealthChangeTime,
 * sets the HpRed overlay's opacity from the missing share of HP, and plays heartbeat and injured
 * sounds. The low-health blink and the hit flash share startTime, so a new hit also restarts the
 * blink interval. A coroutine started in Start pulses HpRed's scale for as long as the component
 * runs.
 */
using UnityEngine;
using System.Collections;
using Ixvovik;
using UnityEngine.UI;
using DG.Tweening;

public class HealthIndicator : MonoBehaviour
{
    public AlphaTween tween;
    public Image healthImage;
    public Image HpRed;
    [Tooltip("贫血百分比")]
    public float lowHealthPercent = 30f;
    [Tooltip("贫血闪烁时间")]
    public float lowHealthChangeTime = 0.6f;
    [Tooltip("伤害闪烁时间")]
    public float damageDuration = 0.5f;

    float bloodTime = 100.0f;

    int healthMax = 100;
    public float MaxScale = 1.5f;
    public float MinScale = 1.0f;
    public float ChangeScaleTime = 1.0f;


    private bool isLowHealth;
    private bool beHit;
    private float startTime;

    private void Awake()
    {
        HideAll();
    }

    private void Update()
    {
        // Re-triggers the blink each time lowHealthChangeTime has passed since the last blink or
        // hit.
        if (isLowHealth && Time.time - startTime > lowHealthChangeTime)
        {
            startTime = Time.time;

            tween.FadeTo(0.8f, 0f, lowHealthChangeTime);
        }

        // Clears the hit flash once damageDuration has passed.
        if (beHit && Time.time - startTime > damageDuration)
        {
            beHit = false;
            tween.SetAlpha(0);
        }
    }


    void Start()
    {
        StartCoroutine(Breathing());
    }

    IEnumerator Breathing()
    {
        while(true)
        {
            ShowBreathing();
            // Waits for both halves of the pulse plus 0.05 s (2.05 s with ChangeScaleTime 1), so
            // each pulse ends before the next starts.
            yield return new WaitForSeconds(ChangeScaleTime * 2 + 0.05f);
        }
    }
    void ShowBreathing()
    {
        HpRed.enabled = true;
        HpRed.transform.DOScale(MaxScale, ChangeScaleTime).OnComplete(() =>
        {
            HpRed.transform.DOScale(MinScale, ChangeScaleTime).OnComplete(() =>
            {
                return;
            });
        });
    }

    public void OnPlayerHpChange(float curHp, int totalHp, int delta)
    {
        // Share of HP as a percentage: 25 of 100 gives 25, which is at or below the default
        // threshold of 30.
        float percent = (float)curHp * 100 / totalHp;
        if (delta < 0)  //扣血
        {
            startTime = Time.time;

            // The heartbeat plays only on entering low health, not on every later hit.
            if (percent <= lowHealthPercent && !isLowHealth)
            {
                isLowHealth = true;

                if(ActorManager.Instance.LocalPlayer._aiAgent._sndEffect != null)
                ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.PlayHeartBeat();

                beHit = false;

                tween.FadeTo(0.8f, 0f, lowHealthChangeTime);
            }

            beHit = true;

            tween.FadeTo(0.8f, 0f, damageDuration);

            PVEUIManager.Instance.indicator.playerBeHitShow.clawHit();
        }
        else
        {
            // Only healing above the threshold ends low health; a rise that stays at or below it
            // keeps the blink going.
            if (percent > lowHealthPercent)     //回血
            {
                isLowHealth = false;
            }
        }

        if (curHp <= 0)
        {
            isLowHealth = false;
        }

        if (HpRed != null)
        {
            // Opacity grows with missing HP up to 0.5; for example, 40 of 100 HP gives 0.3.
            HpRed.GetComponent<CanvasGroup>().alpha = (1 - ((float)curHp / (float)totalHp)) * 0.5f;
            float percent1 = ((float)curHp / (float)totalHp);
            // The injured sound plays on every call, gain or loss, while HP is at or below 70
            // percent.
            if (percent1 <= 0.7f && ActorManager.Instance.LocalPlayer._aiAgent._sndEffect != null)
            {
                ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.PlayInjured();
            }
        }
    }

    public void OnGameEnd()
    {

    }

    public void HideAll()
    {
        healthImage.gameObject.SetActive(true);
        tween.SetAlpha(0);
    }
}
