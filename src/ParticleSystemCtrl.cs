/*
 * Plays UI effects in two endless loops of coroutines once init is called. Player steps through
 * _transform one entry at a time: it runs each entry's animator for one clip length, then replays
 * its particles for their computed length. ZhuPlay keeps the animator on zhuzhu[0] enabled while
 * the particles on zhuzhu[1] play, then pauses and starts over. ParticleSystemLength gives both
 * loops their wait times.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks.Unity.Timeline;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("sniper/Controller/UICtrl/粒子控制")]
public class ParticleSystemCtrl : MonoBehaviour
{
    /// <summary>
    /// Items played in turn by Player; null entries are skipped.
    /// </summary>
    public Transform[] _transform;

    IEnumerator IE;
    public  float WaiteTime = 0.5f;

    public void init()
    {
        // Every animator is disabled and every particle system stopped first, so each item only
        // plays when its turn comes.
        for (int i = 0; i < _transform.Length; i++)
        {
            if (_transform[i] != null)
            {
                Animator tmpAni = _transform[i].GetComponent<Animator>();

                if (tmpAni != null)
                {
                    tmpAni.enabled = false;
                }

                ParticleSystem ps = _transform[i].GetComponent<ParticleSystem>();
                if (ps != null)
                {
                    ps.Stop();
                }

            }
        }
        IE = Player();
        StartCoroutine(IE);
        StartCoroutine(ZhuPlay());
        // ZhuPlay runs up to its first yield inside StartCoroutine, so zhuzhu must already hold
        // its entries here.
        cur = zhuzhu[0].GetComponent<Image>().material;
    }
    public Transform[] zhuzhu;
    private Material cur;
    /// <summary>
    /// Needs at least two zhuzhu entries: index 0 supplies the animator and index 1 the particle
    /// system that sets how long the animator stays on. It restarts itself after waiting three
    /// times WaiteTime, which is 1.5 s at the default 0.5.
    /// </summary>
    IEnumerator ZhuPlay()
    {
        Animator ani = null;
        ani = zhuzhu[0].GetComponent<Animator>();
        if (ani != null)
        {
            ani.enabled = true;
        }
        ParticleSystem ps = zhuzhu[1].GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.Simulate(0);
            float totalTime = ParticleSystemLength(zhuzhu[1]);
            yield return new WaitForSeconds(totalTime);
        }

        if (ani != null)
        {
            ani.enabled = false;
        }
        yield return new WaitForSeconds(WaiteTime*3);
        StartCoroutine(ZhuPlay());
    }

    IEnumerator Player()
    {


        // For each item: enable its animator, wait for the first clip on layer 0 (0 s if the
        // object is inactive or no clip plays), and disable it. Then replay its particles from the
        // start, wait for their length, and pause for WaiteTime.
        for (int i = 0; i < _transform.Length; i++)
            {
                if (_transform[i] != null)
                {
                    Animator ani = _transform[i].GetComponent<Animator>();
               
                    if (ani != null)
                    {
                        ani.enabled = true;

                        float time = 0;
                        if (ani.gameObject.activeSelf)
                        {
                            AnimatorClipInfo[] clipInfos = ani.GetCurrentAnimatorClipInfo(0);
                            time = clipInfos.Length > 0 ? clipInfos[0].clip.length : 0;
                        }
                        else
                        {
                            time = 0;
                        }

                    yield return new WaitForSeconds(time);
                        ani.enabled = false;
                    }
                
                }
            if (_transform[i] != null)
            {
                ParticleSystem ps = _transform[i].GetComponent<ParticleSystem>();
                if (ps != null)
                {
                    ps.Simulate(0);

                    float totalTime = ParticleSystemLength(_transform[i]); ;
                    yield return new WaitForSeconds(totalTime);
                }
             
            }
            yield return new WaitForSeconds(WaiteTime);
        }
        // After the last item, the stored coroutine is stopped and a new Player run begins, so the
        // sequence repeats.
        StopCoroutine(IE);
        StartCoroutine(Player());
        yield return null;
    }

    void Update()
    {
     
    }

    /// <summary>
    /// Only reads systems on this transform itself, not its children. Systems with emission off are
    /// ignored; with none left the result is 0. Example: delay 0.5, duration 2, lifetime 1 and a
    /// positive rate give 0.5 + max(2, 1) = 2.5.
    /// </summary>
    public static float ParticleSystemLength(Transform transform)
    {
        ParticleSystem[] particleSystemArray = transform.GetComponents<ParticleSystem>();
        float maxTime = 0f;
        foreach (ParticleSystem particleSystem in particleSystemArray)
        {
            if (particleSystem.emission.enabled == true)
            {
                if (particleSystem.main.loop)
                {
                    // A looping system has no end, so -1 is returned at once, whatever the other
                    // systems hold.
                    return -1;
                }
                float totalTime = 0;
                if (particleSystem.emission.rateOverTimeMultiplier <= 0)
                {
                    // With no emission over time, only the start delay plus one particle's
                    // lifetime count.
                    totalTime = particleSystem.main.startDelayMultiplier + particleSystem.main.startLifetimeMultiplier;
                }
                else
                {
                    totalTime = particleSystem.main.startDelayMultiplier +
                                Mathf.Max(particleSystem.main.duration, particleSystem.main.startLifetimeMultiplier);
                }
                if (totalTime > maxTime)
                {
                    maxTime = totalTime;
                }
            }
        }
        return maxTime;
    }
}
