/*
 * A projectile that stays inert until Fire arms it, then explodes on the first contact that passes
 * its layer filter, whether the contact arrives as a trigger or as a collision. Fire records the
 * target point and turns the object toward it. OnTriggerEnter and OnCollisionEnter apply the same
 * filter and, on a match, move the blast point to the current position and call Boom. Boom clears
 * the shared _isActive flag first, so later contacts return early unless Fire arms it again, then
 * runs the inherited effect, damage, sound and shake steps, freezes the body and schedules
 * Disapear. KillSelf freezes the object the same way but shows the death effect and deals no
 * damage.
 */
using UnityEngine;
using Ixvovik;

/// <summary>
/// 球类控制
/// </summary>
public class BallController : Explosive {

    // 发射方向
    public Vector3 _movDirection;

    /// <summary>
    /// AI碰撞区域
    /// </summary>
    private Collider _collider;

    /// <summary>
    /// 蓄力特效
    /// </summary>
    public GameObject _chargeEffect;

    /// <summary>
    /// 计时器
    /// </summary>
    private float _timer;

    /// <summary>
    /// 死亡时，信号弹出特效
    /// </summary>
    public GameObject _deadEffect;

    /// <summary>
    /// 人物死亡时，关闭动画
    /// </summary>
    public GameObject _bodyEffect;

    /// <summary>
    /// 可存活时间
    /// </summary>
    public float aliveTime = 2f;


    /// <summary>
    /// 睡眠时间
    /// </summary>
    public float sleepTime = 0.1f;

    /// <summary>
    /// Caches this object's Collider, which Fire, Boom and KillSelf all use; without a Collider on
    /// this object those calls fail on a null reference.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        _collider = GetComponent<Collider>();
    }

    /// <summary>
    /// Empties and drops the inherited targets collection and disarms the object when Unity
    /// destroys it.
    /// </summary>
    void OnDestroy()
    {
        targets.Clear();
        targets = null;
        _isActive = false;
    }

    /// <summary>
    /// 摧毁自身
    /// </summary>
    public void KillSelf()
    {
        // Disabling the collider and making the body kinematic with zero velocity stops further
        // contacts and all motion, the same freeze that Boom performs.
        _collider.enabled = false;

        Rigidbody rig = gameObject.GetComponent<Rigidbody>();
        rig.velocity = Vector3.zero;
        rig.isKinematic = true;
        rig.useGravity = false;
        if (_deadEffect != null)
        {
            _deadEffect.SetActive(true);
        }
        if (_bodyEffect != null)
        {
            _bodyEffect.SetActive(false);
        }
        // Invoke looks up Disapear by name three seconds later, so that method name must stay as
        // it is on this object.
        Invoke("Disapear", 3f);
    }

    /// <summary>
    /// 摧毁自身
    /// </summary>
    public void ExplodeSelf()
    {
        Boom();
    }

    /// <summary>
    /// 发射
    /// </summary>
    /// <param name="position"> 目标点</param>
    public void Fire(Vector3 position)
    {
        // Arming comes first because both contact handlers return early while _isActive is false;
        // _timer restarts at 0, so the sleepTime check against layer 9 starts over.
        _isActive = true;
        _timer = 0;
        // Switching the collider to a trigger makes contacts arrive through OnTriggerEnter instead
        // of OnCollisionEnter.
        _collider.isTrigger = true;

        // Normalizing makes the length 1 whatever the distance, so a target 8 units away and one
        // 80 units away on the same line give the same direction.
        _movDirection = (position - transform.position);
        _movDirection = _movDirection.normalized;
        transform.forward = _movDirection;

        // The target point becomes the blast point here; a contact replaces it with the object's
        // own position before Boom runs.
        _boomPosition = position;

        if(_childEffect != null)
        {
            _childEffect.SetActive(true);
        }
        
        if(_chargeEffect != null)
        {
            _chargeEffect.SetActive(false);
        }
    }

    protected void OnTriggerEnter(Collider others)
    {
        if (!_isActive)
        {
            return;
        }

        bool canExplode = false;

        // Layer 10 always qualifies, and layer 9 qualifies only once _timer has reached sleepTime.
        if (others.gameObject.layer == 10 || others.gameObject.layer == 9)
        {
            if (others.gameObject.layer == 9 && _timer < sleepTime)
            {
                return;
            }

            // 如果是AI碰撞
            canExplode = true;
        }
        else if (others.gameObject.layer == 14)
        {
            // A layer 14 object does not set this off when the owner itself is also on layer 14.
            if (_acOwner.gameObject.layer == 14)
            {
                return;
            }

            canExplode = true;
        }
        else if(others.gameObject.layer == 8)
        {
            // Layer 8 objects carry a HitTriggerAgent, and a hit on the owner's own pawn is
            // ignored; any other layer leaves canExplode false, so nothing happens.
            if (others.gameObject.GetComponent<HitTriggerAgent>().GetOwnerPawn() == _acOwner)
            {
                return;
            }

            canExplode = true;
        }

        if (canExplode)
        {
            _boomPosition = transform.position;
            Boom();
        }
    }

    /// <summary>
    /// Same filter as OnTriggerEnter, for contacts that arrive while the collider is not a trigger.
    /// </summary>
    protected override void OnCollisionEnter(Collision others)
    {
        if (!_isActive)
        {
            return;
        }

        bool canExplode = false;

        if (others.gameObject.layer == 10 || others.gameObject.layer == 9)
        {
            if (others.gameObject.layer == 9 && _timer < sleepTime)
            {
                return;
            }

            // 如果是AI碰撞
            canExplode = true;
        }
        else if (others.gameObject.layer == 14)
        {
            if (_acOwner.gameObject.layer == 14)
            {
                return;
            }

            canExplode = true;
        }
        else if (others.gameObject.layer == 8)
        {
            if (others.gameObject.GetComponent<HitTriggerAgent>().GetOwnerPawn() == _acOwner)
            {
                return;
            }

            canExplode = true;
        }

        if (canExplode)
        {
            _boomPosition = transform.position;
            Boom();
        }
    }

    protected override void Boom()
    {
        // Cleared before anything else so that contacts during the rest of this method, or before
        // removal, cannot start a second explosion.
        _isActive = false;

        ShowExplodeEffect();

        // Damage is applied with the Bazooka prop type.
        TakeDamage(PropManager.PropType.Bazooka);

        // The shared audio source is stopped and reused to play the boom clip once, at full
        // volume.
        if (null != _audioSource)
        {
            _audioSource.Stop();
            _audioSource.clip = _boomAudio;
            _audioSource.volume = 1f;
            _audioSource.loop = false;
            _audioSource.Play();
        }

        if (ShouldShakeCamera())
        {
            ShakeCamera();
        }

        _collider.enabled = false;

        Rigidbody rig = gameObject.GetComponent<Rigidbody>();
        rig.velocity = Vector3.zero;
        rig.isKinematic = true;
        rig.useGravity = false;

        if (_bodyEffect != null)
        {
            _bodyEffect.SetActive(false);
        }

        Invoke("Disapear", 3f);
    }
}
