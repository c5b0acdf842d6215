/*
 * A barrel that explodes where it stands: Fire arms it and booms at its own position, using the
 * boom clip and AudioSource set up in Awake, a 225 shake distance and its own fixed camera-shake
 * settings.
 */
using UnityEngine;
using Ixvovik;

/// <summary>
/// 木桶控制脚本
/// </summary>
public class BarrelController : Explosive
{
    protected override void Awake()
    {
        base.Awake();

        _boomAudio = ResManager.GetInstance().Load("Audio/Boom") as AudioClip;
        _audioSource = gameObject.AddComponent<AudioSource>();

        _maxShakeDistance = 225f;
    }

    public void Fire()
    {
        _isActive = true;

        //爆炸位置 
        _boomPosition = transform.position;
        Boom();
    }
    /// <summary>
    /// 震动镜头
    /// </summary>
    protected override void ShakeCamera()
    {
        PVECameraController.Instance.ShakeCamera(90, 1f, 11, 0.7f);
    }
}
