/*
 * Provides effect hooks for two anchors: spawning a particle prefab under an anchor, activating an
 * anchor's object, or playing a one-shot sound.
 */
using UnityEngine;

public class PlayEffect : MonoBehaviour {

    public ParticleSystem particleSystem_1,particleSystem_2;

    public Transform EffectPos1,EffectPos2;

    public float Volume = 1f;

    public void AddParticle_1()
    {
        if(particleSystem_1 != null)
        {
            // The clone is parented to the anchor and reset to local zero position and unit scale,
            // so it sits exactly on the anchor. AddParticle_2 does the same with the second
            // anchor.
            ParticleSystem rt = Instantiate<ParticleSystem>(particleSystem_1, EffectPos1.localPosition, Quaternion.identity);
            rt.transform.SetParent(EffectPos1);
            rt.transform.localScale = Vector3.one;
            rt.transform.localPosition = Vector3.zero;
            rt.Play(true);
        }
    }

    public void AddParticle_2()
    {
        if (particleSystem_2 != null)
        {
            ParticleSystem rt = Instantiate<ParticleSystem>(particleSystem_2, EffectPos2.localPosition, Quaternion.identity);
            rt.transform.SetParent(EffectPos2);
            rt.transform.localScale = Vector3.one;
            rt.transform.localPosition = Vector3.zero;
            rt.Play(true);
        }
    }

    public void PlayAudio(AudioClip clip)
    {
        if (clip != null)
        {
            // Adding a new AudioSource on each call lets clips overlap. Each source removes itself
            // after the clip's length in seconds.
            AudioSource _au = gameObject.AddComponent<AudioSource>();
            _au.clip = clip;
            _au.loop = false;
            _au.volume = Volume;
            _au.Play();
            Destroy(_au, clip.length);
        }
    }

    public void PlayEF_1()
    {
        EffectPos1.gameObject.SetActive(true);
    }

    public void PlayEF_2()
    {
        EffectPos2.gameObject.SetActive(true);
    }
}
