/*
 * Plays a character's voice, action and ambience clips through six AudioSource components that
 * Awake adds to this GameObject, and each public method sends its clip to a fixed slot in that
 * array. Slot 0 is shared by most one-shot sounds and by the looped footsteps, so starting any of
 * them cuts off whatever slot 0 was playing. Slot 1 carries kill confirmations and cover entry,
 * slot 2 the heartbeat loop and tip sounds, slot 3 the looped BT sound, and slot 5 the rain loop.
 * Every play method, and the footstep and heartbeat stops, act only while
 * UIAudioManager.Instance.BeEnabled is true, and most single clips are skipped when unassigned.
 */
using UnityEngine;

public class CharSndEffect : MonoBehaviour {
    //增加人物音效， 提示音效等
    [Tooltip("连击")]
    public AudioClip[] _comboKill;              //连杀
    [Tooltip("爆头")]
    public AudioClip[] _headKill;               //爆头
    [Tooltip("胜利走")]
    public AudioClip _winGo;                     //走动
    [Tooltip("胜利动作")]
    public AudioClip _winYes;                    //胜利动作
    [Tooltip("进入掩体")]
    public AudioClip _enterCrounch;              //进入掩体 
    [Tooltip("走动")]
    public AudioClip _Run;                       //走动
    [Tooltip("心跳")]
    public AudioClip _heartbeat;                 //心跳
    [Tooltip("普通杀死一个怪物")]
    public AudioClip _killOne;                   //普通杀死怪物
    [Tooltip("爆头杀死一个怪物")]
    public AudioClip _headkillOne;               //爆头杀死怪物
    [Tooltip("使用医疗道具")]
    public AudioClip _useMedickit;               //使用医疗道具
    [Tooltip("使用子弹道具装填")]
    public AudioClip _useBulletkit;               //使用子弹道具
    [Tooltip("使用霸体道具")]
    public AudioClip _useBTkit;                  //使用BT道具
    [Tooltip("集火")]
    public AudioClip _focusAttack;                 //集火 
    [Tooltip("急促呼吸")]
    public AudioClip _Breath_01;               //急促呼吸
    [Tooltip("屏息")]
    public AudioClip _Breath_02;                 //屏息
    [Tooltip("受击")]
    public AudioClip _Hit;                       //受击
    [Tooltip("濒死 ")]
    public AudioClip _Injured;                   //濒死
    [Tooltip("霸体开始 ")]
    public AudioClip _BtStart;                  //霸体开始
    [Tooltip("霸体持续 ")]
    public AudioClip _BtContinue;                //霸体持续
    [Tooltip("霸体消失 ")]
    public AudioClip _BtEnd;                     //霸体消失
    [Tooltip("下雨特效")]
    public GameObject _Rain;        //下雨特效
    [Tooltip("下雨音效")]
    public AudioClip _RainSound;        //下雨音效
    /// <summary>
    /// Probability per call that PlayCombo or PlayHeadShot adds a voice line. With 0.9, a
    /// Random.value below 0.9 plays one, so about nine calls in ten do.
    /// </summary>
    public float _commboChance = 0.9f;            //连杀概率

    /// <summary>
    /// Awake fills these six slots, so it must have run before any Play or Stop method; until then
    /// every element is null.
    /// </summary>
    AudioSource[] _audioSource = new AudioSource[6];

    private void Awake()
    {
        for (int i = 0; i < _audioSource.Length; i++)
        {
            // Each AddComponent call adds a separate AudioSource, so the GameObject ends up with
            // six sources that can sound at the same time.
            _audioSource[i] = gameObject.AddComponent<AudioSource>();
        }
    }

    private void OnDestroy()
    {

    }

    /// <summary>
    /// The comboIndex argument is overwritten by a random pick, so the caller's value has no
    /// effect. The chance-gated voice line goes to slot 0 and the kill sound to slot 1, so both can
    /// play together.
    /// </summary>
    public void PlayCombo(int comboIndex)
    {
        //连杀
        if (_comboKill.Length == 0)
        {
            // An empty _comboKill returns here, before the _killOne branch, so the kill sound is
            // silent too in that case.
            return;
        }

        if (UIAudioManager.Instance.BeEnabled && _commboChance > Random.value)
        {
            // Integer Random.Range excludes its upper bound. With three clips the index is 0, 1 or
            // 2.
            comboIndex = Random.Range(0, _comboKill.Length);
            _audioSource[0].clip = _comboKill[comboIndex];
            // Setting loop to false matters because slot 0 may still have loop set to true from
            // PlayFootStep. The other slot-0 one-shots reset it for the same reason.
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
        if (UIAudioManager.Instance.BeEnabled && _killOne != null)
        {
            _audioSource[1].clip = _killOne;
            _audioSource[1].loop = false;
            _audioSource[1].Play();

        }

    }

    /// <summary>
    /// Follows the same pattern as PlayCombo with the headshot pool and _headkillOne. An empty
    /// _headKill also silences _headkillOne.
    /// </summary>
    public void PlayHeadShot()
    {
        //爆头
        if (_headKill.Length == 0)
        {
            return;
        }
        if (UIAudioManager.Instance.BeEnabled && _commboChance > Random.value)
        {
            int comboIndex = Random.Range(0, _headKill.Length);
            _audioSource[0].clip = _headKill[comboIndex];
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
        if (UIAudioManager.Instance.BeEnabled && _headkillOne != null)
        {
            _audioSource[1].clip = _headkillOne;
            _audioSource[1].loop = false;
            _audioSource[1].Play();
        }
    }

    /// <summary>
    /// Loops on slot 0 until StopFootStep runs, or until any other slot-0 sound replaces the clip.
    /// </summary>
    public void PlayFootStep()
    {
        //走动
        if (UIAudioManager.Instance.BeEnabled && _Run != null)
        {
            _audioSource[0].clip = _Run;
            _audioSource[0].loop = true;
            _audioSource[0].Play();
        }

    }

    public void StopFootStep()
    {
        //走动
        if (UIAudioManager.Instance.BeEnabled)
        {
            _audioSource[0].clip = null;
            _audioSource[0].Stop();
        }
    }

    public void PlayHeartBeat()
    {
        //心跳
        if (UIAudioManager.Instance.BeEnabled && _heartbeat != null)
        {
            // The heartbeat uses slot 2, so slot-0 sounds don't interrupt it.
            _audioSource[2].clip = _heartbeat;
            _audioSource[2].loop = true;
            _audioSource[2].Play();
        }
    }

    public void StopHeartBeat()
    {

        if (UIAudioManager.Instance.BeEnabled)
        {
            _audioSource[2].Stop();
            _audioSource[2].clip = null;
        }
    }

    public void PlayWinYes()
    {
        if (UIAudioManager.Instance.BeEnabled && _winYes != null)
        {
            _audioSource[0].clip = _winYes;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }

    }

    public void PlayWinGo()
    {
        if (UIAudioManager.Instance.BeEnabled && _winGo != null)
        {
            _audioSource[0].clip = _winGo;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }

    public void PlayUseMedic()
    {
        // The clip is tested through UnityEngine.Object's bool conversion, which is false for an
        // unassigned or destroyed asset. This has the same effect as the != null checks elsewhere.
        if (UIAudioManager.Instance.BeEnabled && _useMedickit)
        {
            _audioSource[0].clip = _useMedickit;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }

    public void PlayUseBullet()
    {
        if (UIAudioManager.Instance.BeEnabled && _useBulletkit)
        {
            _audioSource[0].clip = _useBulletkit;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }

    public void PlayUseBT()
    {
        if (UIAudioManager.Instance.BeEnabled && _useBTkit)
        {
            _audioSource[0].clip = _useBTkit;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }

    public void PlayEnterCrounch()
    {
        //进入掩体
        if (UIAudioManager.Instance.BeEnabled && _enterCrounch != null)
        {
            _audioSource[1].clip = _enterCrounch;
            _audioSource[1].loop = false;
            _audioSource[1].Play();
        }
    }


    public void PlayFocusAttack()
    {
        //集火
        if (UIAudioManager.Instance.BeEnabled && _focusAttack != null)
        {
            _audioSource[0].clip = _focusAttack;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }

    public void PlayTipSound(AudioClip ac)
    {
        if (UIAudioManager.Instance.BeEnabled)
        {
            // PlayOneShot layers ac on slot 2 at full volume without changing that source's clip,
            // so a running heartbeat loop keeps playing.
            _audioSource[2].PlayOneShot(ac, 1f);
        }
    }

    public void PlayBreath_01()
    {
        if (UIAudioManager.Instance.BeEnabled && _Breath_01 != null)
        {
            _audioSource[0].clip = _Breath_01;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }

    public void PlayBreath_02()
    {
        if (UIAudioManager.Instance.BeEnabled && _Breath_02 != null)
        {
            _audioSource[0].clip = _Breath_02;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }

    public void PlayHit()
    {
        if (UIAudioManager.Instance.BeEnabled && _Hit != null)
        {
            _audioSource[0].clip = _Hit;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }

    }

    public void PlayInjured()
    {
        if (UIAudioManager.Instance.BeEnabled && _Injured != null)
        {
            _audioSource[0].clip = _Injured;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }

    public void PlayBtStart()
    {
        if (UIAudioManager.Instance.BeEnabled && _BtStart != null)
        {
            _audioSource[0].clip = _BtStart;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }

    public void PlayBtContinue()
    {
        if (UIAudioManager.Instance.BeEnabled && _BtContinue != null)
        {
            // The BT loop gets its own slot 3, so one-shot sounds on slot 0 don't end it.
            // PlayBtEnd is the only method here that stops it, and only when _BtEnd is set and
            // sound is enabled.
            _audioSource[3].clip = _BtContinue;
            _audioSource[3].loop = true;
            _audioSource[3].Play();
        }

    }

    public void PlayBtEnd()
    {
        if (UIAudioManager.Instance.BeEnabled && _BtEnd != null)
        {
            // Slot 3 is stopped first so the loop ends before the end clip starts on slot 0.
            _audioSource[3].Stop();
            _audioSource[0].clip = _BtEnd;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }

    public void RainDay()
    {
        // _Rain must be assigned and a GameObject named LevelConfig must exist, or this method
        // throws a NullReferenceException.
        _Rain.gameObject.SetActive(true);
        //播放下雨音效
        PlayRain();
        // With worldPositionStays set to true, the effect keeps its world position but is detached
        // from this character, so it no longer moves with it. StopRain only deactivates it, so it
        // stays under LevelConfig.
        _Rain.gameObject.transform.SetParent(GameObject.Find("LevelConfig").transform, true);
    }

    public void StopRain()
    {
        // Unlike the play methods, this is not gated by BeEnabled, so it always stops slot 5.
        _Rain.gameObject.SetActive(false);
        _audioSource[5].Stop();
    }


    public void PlayRain()
    {
        if (UIAudioManager.Instance.BeEnabled && _RainSound != null)
        {

            _audioSource[4].Stop();

            // Rain loops on slot 5, apart from every character sound.
            _audioSource[5].clip = _RainSound;
            _audioSource[5].loop = true;
            _audioSource[5].Play();
        }
    }


}
