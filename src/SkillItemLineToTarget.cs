/*
 * Explosive that detonates as soon as it is fired. Fire turns it toward the given point, records
 * that point as the blast position and calls Boom. Boom shows a pooled explode effect there for 2
 * s and deals damage as the Bazooka prop type. It also switches the audio source to the one-shot
 * boom clip, shakes the camera when allowed and removes any range indicator.
 */
using UnityEngine;

public class SkillItemLineToTarget : Explosive
{
    public GameObject _chargeEffect;

    private float _timer;
    public float showDuration = 2.0f;
    public float aliveTime = 2.0f;

    protected override void Awake()
    {
        base.Awake();
    }

    void OnDestroy()
    {
        // The targets list is cleared before the reference is dropped.
        targets.Clear();
        targets = null;
        _isActive = false;
    }
    
    public void Fire(Vector3 position)
    {
        _isActive = true;

        transform.LookAt(position);

        _boomPosition = position;

        Boom();
    }

    protected override void ShowExplodeEffect()
    {
        if (_explodeEffect != null)
        {
            GameObject particle = PoolUtils.Spawn(_explodeEffect, _boomPosition, Quaternion.identity, EPoolType.Effect);
            PoolUtils.Despawn(particle, 2.0f, EPoolType.Effect);
        }
    }

    protected override void Boom()
    {
        _isActive = false;

        ShowExplodeEffect();

        TakeDamage(PropManager.PropType.Bazooka);

        if (null != _audioSource)//播放爆炸音效
        {
            _audioSource.Stop();
            _audioSource.clip = _boomAudio;
            _audioSource.loop = false;
            _audioSource.Play();
        }

        if (ShouldShakeCamera()) {
            ShakeCamera();
        }

        if (null != _rangDrawer) {
            GameObject.Destroy(_rangDrawer);
        }
    }
}
