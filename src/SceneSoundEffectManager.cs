/*
 * Plays one scene sound effect at a time through an AudioSource that Awake adds to this object,
 * behind a singleton that each Awake overwrites. PlaySceneSEBySoundType maps the requested enum
 * value to an inspector clip, plays it only when the sound setting is 1 and nothing is already
 * playing, and records it in _currentSE. Update clears _currentSE once playback has stopped.
 */
using UnityEngine;
using Ixvovik;

public class SceneSoundEffectManager : MonoBehaviour
{

    /// <summary>
    /// 已登记的音效组
    /// </summary>
    private AudioSource _effectAudioSource;

    /// <summary>
    /// 目前播放中的音效组
    /// </summary>
    private AudioClip _currentSE;

    /// =========================================  单例
    private static SceneSoundEffectManager _instance;

    public static SceneSoundEffectManager Instance
    {
        get
        {
            return _instance;
        }
    }
    /// ============================================================ 单例

    /// ========================================================================== 各个场景音效
    public AudioClip _CarBoomSE;//"Audio/SE/Scene/CarBoom");
    public AudioClip _SniperAimSE;//"Audio/SE/Scene/1-sniper-aim");
    public AudioClip _CivilianShockSE;//"Audio/SE/Scene/Cry");
    public AudioClip _EnemyShockSE;//"Audio/SE/Scene/BeetleRadar");

    /// ========================================================================== 各个场景音效


    private void Awake()
    {
        _instance = this;

        _effectAudioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySceneSEBySoundType(SceneSoundEffect sse)
    {
        int state = LocalDataManager.Instance.GetSettingSoundState();
        // Only sound state 1 plays anything. Within it, a request that arrives while the source is
        // still playing is dropped, not queued.
        if (state == 1)
        {
            /// ==============================  防冲突播放
            if (_effectAudioSource.isPlaying)
                return;
            /// ==============================

            AudioClip clip = null;
            // A value without a case leaves clip null, so nothing plays and _currentSE keeps its
            // old value.
            switch (sse)
            {
                case SceneSoundEffect.CarBoomSE:
                    clip = _CarBoomSE;
                    break;
                case SceneSoundEffect.SniperAimSE:
                    clip = _SniperAimSE;
                    break;
                case SceneSoundEffect.CivilianShockSE:
                    clip = _CivilianShockSE;
                    break;
                case SceneSoundEffect.EnemyShockSE:
                    clip = _EnemyShockSE;
                    break;
                default:
                    break;
            }

            if (clip != null)
            {
                _currentSE = clip;

                /// ================================  播放音效
                _effectAudioSource.Stop();
                _effectAudioSource.loop = false;
                _effectAudioSource.clip = clip;
                // The civilian shock clip starts after a one-second delay; every other clip starts
                // at once.
                if (sse == SceneSoundEffect.CivilianShockSE)
                {
                    _effectAudioSource.PlayDelayed(1.0f);
                }
                else
                {
                    _effectAudioSource.Play();
                }
                /// =================================
            }
        }
    }

    private void Update()
    {
        // Once the source has finished, the record of the current effect is dropped.
        if(_effectAudioSource.isPlaying == false&& _currentSE !=null)
        {
            _currentSE = null;
        }
    }
}
