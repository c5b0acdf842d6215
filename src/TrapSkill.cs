/*
 * Explosives that share one damage routine. Explosive holds the damage, radius, audio and owner
 * settings. Its Boom shows the effect, damages everything in the sphere around _boomPosition,
 * plays the boom clip, may shake the camera and destroys the object 2 s later. GrenadeController
 * freezes on a qualifying contact and booms after a delay, and PoisonController keeps damaging on
 * a timer after that blast. NeedlingController booms at its first qualifying contact or removes
 * itself after _lifeTime. Contacts do nothing until a subclass's Fire sets _isActive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;

public class NeedlingController : Explosive
{
    public GameObject _trail;

    public Vector3 _movDirection;

    public GameObject[] _particles;

    protected float _timeCounter;



    private Collider _collider;



    public float _movSpeed = 1.0f;

    public float _movMaxSpeed = 10;

    public float _movMaxAccel = 6.0f;

    public float _lifeTime = 3;

    public float _effectLife = 0.3f;

    public float aliveTime = 2.0f;

    public float sleepTime = 0.1f;

    /// <summary>
    /// Counts from Fire and gates both the sleepTime and _lifeTime checks.
    /// </summary>
    private float _timer = 0;



    private int _pIdx = 0;



    protected override void Awake()
    {
        base.Awake();

        _collider = GetComponent<Collider>();

        if (_trail != null)
            _trail.SetActive(false);
    }

    void OnDestroy()
    {
        targets.Clear();
        targets = null;
        _isActive = false;
    }


    /// <summary>
    /// Resets the timers and particle index, makes the collider a trigger, shows the trail, faces
    /// the needle toward position, and uses position as the boom point until a contact replaces it.
    /// </summary>
    public void Fire(Vector3 position)
    {
        _isActive = true;

        _timer = 0;
        _timeCounter = 0;

        _pIdx = 0;
        _collider.isTrigger = true;

        if (_trail != null)
            _trail.SetActive(true);

        _movDirection = (position - transform.position).normalized;

        transform.forward = _movDirection;

        _boomPosition = position;
    }

    void Update()
    {
        _timer += Time.deltaTime;

        if (_isActive)
        {
            _timeCounter += Time.deltaTime;
            // Spawns one effect every _effectLife seconds, with at most one per frame, and keeps
            // the remainder: with 0.3 and a 0.5 s frame, the counter goes from 0.5 to 0.2. Once
            // the index passes the last prefab it is clamped, so the last effect repeats.
            if (_timeCounter >= _effectLife)
            {
                _timeCounter -= _effectLife;
                ShowNeedlingEffect(_pIdx);
                _pIdx++;
            }

            // Expiring without a hit destroys the object at once, not after Boom's 2 s delay.
            if (_timer > _lifeTime)
            {
                if (null != _rangDrawer)
                    GameObject.Destroy(_rangDrawer);

                if (_trail != null)
                    _trail.SetActive(false);

                Disapear();
            }
        }
    }

    protected void OnTriggerEnter(Collider others)
    {
        if (!_isActive)
            return;

        // Ignores layer 9 for the first sleepTime seconds, layer 14 when the owner is also on 14,
        // and layer 8 parts that belong to the owner. Any other contact on these layers booms at
        // the current position.
        bool bBoom = false;
        if (others.gameObject.layer == 10 || others.gameObject.layer == 9)
        {
            if (others.gameObject.layer == 9 && _timer < sleepTime)
            {
                return;
            }

            bBoom = true;
        }
        else if (others.gameObject.layer == 14)
        {
            //friendly fire
            if (_acOwner.gameObject.layer == 14)
                return;

            bBoom = true;
        }
        else if (others.gameObject.layer == 8)
        {
            if (others.gameObject.GetComponent<HitTriggerAgent>().GetOwnerPawn() == _acOwner)
                return;

            bBoom = true;
        }

        if (bBoom)
        {
            _boomPosition = transform.position;
            Boom();
            return;
        }
    }

    protected override void OnCollisionEnter(Collision others)
    {
        if (!_isActive)
            return;

        bool bBoom = false;

        if (others.gameObject.layer == 10 || others.gameObject.layer == 9)
        {
            if (others.gameObject.layer == 9 && _timer < sleepTime)
            {
                return;
            }

            bBoom = true;
        }
        else if (others.gameObject.layer == 14)
        {
            //friendly fire
            if (_acOwner.gameObject.layer == 14)
                return;

            bBoom = true;
        }
        else if (others.gameObject.layer == 8)
        {
            if (others.gameObject.GetComponent<HitTriggerAgent>().GetOwnerPawn() == _acOwner)
                return;

            bBoom = true;
        }

        if (bBoom)
        {
            _boomPosition = transform.position;
            Boom();
        }
    }

    protected void ShowNeedlingEffect(int idx)
    {
        if (_particles != null && _particles.Length > 0)
        {
            idx = Mathf.Clamp(idx, 0, _particles.Length - 1);

            if (_particles[idx] != null)
            {
                GameObject go = PoolUtils.Spawn(_particles[idx], transform.position, Quaternion.identity, EPoolType.Effect);
                PoolUtils.Despawn(go, 3.0f, EPoolType.Effect);
            }
        }
    }


    /// <summary>
    /// Does the base sequence but leaves the mesh and collider enabled and hides the trail instead;
    /// the object is destroyed 2 s later.
    /// </summary>
    protected override void Boom()
    {
        _isActive = false;

        ShowExplodeEffect();
        TakeDamage(PropManager.PropType.Bazooka);

        if (null != _audioSource)
        {
            _audioSource.Stop();
            _audioSource.clip = this._boomAudio;
            _audioSource.loop = false;
            _audioSource.Play();
        }

        if (ShouldShakeCamera())
        {
            ShakeCamera();
        }

        if (null != _rangDrawer)
            Destroy(_rangDrawer);

        if (_trail != null)
            _trail.SetActive(false);

        Invoke("Disapear", 2.0f);
    }
}

public class Explosive : MonoBehaviour
{
    private int _skillID;

    public GameObject _explodeEffect;

    public GameObject _rangDrawer;

    public float _damage = 999;

    public float _shakeSize = 2;

    public float _maxShakeDistance = 100;

    public float _damageRadius;

    public AudioClip _boomAudio;

    public Pawn _acOwner;

    public GameObject _childEffect;

    protected List<Pawn> targets;

    /// <summary>
    /// Centre of the damage sphere and of the shake distance test. The explosion effect itself
    /// spawns at transform.position.
    /// </summary>
    protected Vector3 _boomPosition;

    protected bool _isActive = false;



    protected GameObject _cacheGameObject;

    protected AudioSource _audioSource;



    protected virtual void Awake()
    {
        _cacheGameObject = gameObject;

        _audioSource = GetComponent<AudioSource>();

        targets = new List<Pawn>();
    }

    public void Init(int skillID)
    {
        _skillID = skillID;
    }

    protected virtual void OnCollisionEnter(Collision others)
    {
        if (!_isActive)
            return;

        if (others.gameObject.layer == 10 || others.gameObject.layer == 9)
        {
            Boom();
        }
    }


    /// <summary>
    /// Clearing _isActive first stops further contacts from re-triggering the blast. The object,
    /// and the AudioSource playing the boom clip on it, lasts 2 s more before Disapear runs.
    /// </summary>
    protected virtual void Boom()
    {
        _isActive = false;

        ShowExplodeEffect();
        TakeDamage(PropManager.PropType.Bazooka);

        if (null != _audioSource)
        {
            _audioSource.Stop();
            _audioSource.clip = this._boomAudio;
            _audioSource.loop = false;
            _audioSource.Play();
        }

        if (ShouldShakeCamera())
        {
            ShakeCamera();
        }

        if (null != _rangDrawer)
            Destroy(_rangDrawer);

        MeshRenderer meshRender = this.gameObject.GetComponentInChildren<MeshRenderer>();
        Collider colider = this.gameObject.GetComponent<Collider>();
        if (colider != null)
        {
            colider.enabled = false;
        }
        if (meshRender != null)
        {
            meshRender.enabled = false;
        }

        if (_childEffect != null)
        {
            _childEffect.SetActive(false);
        }
        Invoke("Disapear", 2.0f); 

    }

    protected virtual void Disapear()
    {
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Handles colliders on layers 8, 14 and 16. A HitTriggerAgent resolves to its owner and plays
    /// its hit effect; otherwise the Pawn on the collider is used. Barrel damage hits every pawn
    /// once, the owner included, while other types skip the owner and its teammates.
    /// </summary>
    protected virtual void TakeDamage(PropManager.PropType propType)
    {
        targets.Clear();

        float dmg = _damage;
        Collider[] colliders = Physics.OverlapSphere(_boomPosition, _damageRadius);
        for (int i = 0; i < colliders.Length; i++)
        {
            int layer = colliders[i].gameObject.layer;

            if (layer == 8 || layer == 14 || layer == 16)
            {
                HitTriggerAgent triggerAgent = colliders[i].gameObject.GetComponent<HitTriggerAgent>();
                Pawn p;
                if (triggerAgent != null)
                {
                    p = triggerAgent.GetOwnerPawn();
                    triggerAgent.HitEffect();
                }
                else
                {
                    p = colliders[i].gameObject.GetComponent<Pawn>();
                }

                if (p != null)
                {
                    bool hit = false;
                    if (propType == PropManager.PropType.Barrel)
                    {
                        if (null != p && !targets.Contains(p))
                        {
                            hit = true;
                        }
                    }
                    else
                    {
                        if (null != p && p != _acOwner && !targets.Contains(p))
                        {
                            hit = true;

                            if (_acOwner is ActionController && p is ActionController)
                            {
                                if (ActorManager.Instance.IsTeamMate(_acOwner as ActionController, p as ActionController))
                                {
                                    hit = false;
                                }
                            }
                        }
                    }

                    // Damage becomes 0 when the owner is the client player, and is halved when the
                    // target is the owner, which only Barrel allows: 999 becomes 499.5. dmg is
                    // reset after every collider.
                    if (hit)
                    {
                        if(_acOwner != null  && _acOwner._aiAgent != null && _acOwner._aiAgent.IsClientPlayer )
                        {
                            dmg = 0;
                        }

                        if (_acOwner == p)
                        {
                            dmg /= 2;
                        }
                        p.OnHit(_acOwner, dmg, p.gameObject.transform.position, p.transform.position - transform.position, BodyType.Chest, colliders[i].gameObject, false);

                        targets.Add(p);
                    }
                }
            }
            else if (layer == 9)
            {
                OnHitBunker(colliders[i].gameObject, dmg);
            }

            dmg = _damage;
        }
    }
    public virtual void OnHitBunker(GameObject hit, float damage)
    {
        HObject hObject = hit.transform.GetComponent<HObject>();
        
       
    }

    protected virtual void OnHitPawn()
    {
    }

    /// <summary>
    /// Shake strength is _shakeSize times 15, which is 30 by default.
    /// </summary>
    protected virtual void ShakeCamera()
    {
        PVECameraController.Instance.ShakeCamera(this._shakeSize * 15, 1, 9, 0.25f);
    }

    /// <summary>
    /// Compares squared distance with _maxShakeDistance, so the default 100 means within 10 units.
    /// With no local player there is no shake.
    /// </summary>
    protected virtual bool ShouldShakeCamera()
    {
        if (null == ActorManager.Instance.LocalPlayer)
        {
            return false;
        }

        return (ActorManager.Instance.LocalPlayer.transform.position - _boomPosition).sqrMagnitude <= _maxShakeDistance;
    }


    protected virtual void ShowExplodeEffect()
    {
        if (_explodeEffect != null)
        {
              GameObject go = PoolUtils.Spawn(_explodeEffect, transform.position, Quaternion.identity, EPoolType.Effect);
              PoolUtils.Despawn(go, 3.5f, EPoolType.Effect);

           
        }
    }
}
/// <summary>
/// After the blast the grenade stays hidden and calls TakeDamage every poisonTick seconds until
/// poisonStayTime has passed, then destroys itself.
/// </summary>
public class PoisonController : GrenadeController
{
    public GameObject _poisionEffect;
    [HideInInspector]
    [Tooltip ("毒效果持续时长")]
    public float poisonStayTime = 5.0f;
    [HideInInspector]
    [Tooltip("每次伤害的间隔时间")]
    public float poisonTick = 1.0f;
    [HideInInspector]
    [Tooltip("每次造成的伤害值")]
    public int poisonDamage = 5;

    float _elapsed;
    int _tickCount;
    bool _isBoomed = false;

    /// <summary>
    /// Unlike the base, it schedules no Disapear, because LateUpdate ends its life. It also expects
    /// the MeshRenderer and Collider on this object itself.
    /// </summary>
    protected override void Boom()
    {
        if (_lightEffect != null)
        {
            _lightEffect.SetActive(false);
        }
        _isActive = false;

        ShowExplodeEffect();
        TakeDamage(PropManager.PropType.Bazooka);

        if (null != _audioSource)
        {
            _audioSource.Stop();
            _audioSource.clip = this._boomAudio;
            _audioSource.loop = false;
            _audioSource.Play();
        }

        if (ShouldShakeCamera())
        {
            ShakeCamera();
        }

        if (null != _rangDrawer)
            Destroy(_rangDrawer);

        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<Collider>().enabled = false;

        _isBoomed = true;
        // Set after the blast's own TakeDamage, so only later ticks use a third: 999 becomes 333.
        _damage = _damage / 3;
    }

    protected override void ShowExplodeEffect()
    {
        base.ShowExplodeEffect();
        if (_poisionEffect != null)
        {
            GameObject go = PoolUtils.Spawn(_poisionEffect, transform.position, Quaternion.identity, EPoolType.Effect);
            PoolUtils.Despawn(go, poisonStayTime, EPoolType.Effect);
        }

        
    }


    void LateUpdate()
    {
        if (!_isBoomed)
        {
            return;
        }
       
        _elapsed += Time.deltaTime;
        // The n-th tick fires once _elapsed passes n × poisonTick. With 1 s ticks over 5 s, ticks
        // land after 1, 2, 3 and 4 s, plus a fifth only if the frame crossing 5 s overshoots it.
        if (_elapsed > (_tickCount + 1) * poisonTick)
        {
            _tickCount++;
            TakeDamage(PropManager.PropType.Grenade);
        }

        if (_elapsed >= poisonStayTime)
        {
            Disapear();
        }
    }
}
#region
/// <summary>
/// While armed, its collider is a trigger for sleepTime seconds and solid afterwards, and any
/// qualifying trigger or collision contact calls ReadyBoom.
/// </summary>
public class GrenadeController : Explosive
{
    float _timer = 0;

    public AudioClip _cdAudio;
    public GameObject _lightEffect;
    public int SkillID { get; set; }
    private AutoRotate _rotate;
    private Collider _collider;
    public float explodeDelayTime = 7f;
    public float sleepTime = 0.1f;

    /// <summary>
    /// Requires an AutoRotate component, which stays off until Fire.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        this._collider = GetComponent<Collider>();
        this._rotate = GetComponent<AutoRotate>();
        this._rotate.enabled = false;

        if (this._lightEffect != null)
        {
            this._lightEffect.SetActive(true);
        }
    }

    protected void OnTriggerEnter(Collider others)
    {
        if (!_isActive)
            return;

         bool bBoom = false;
        // Layers 10 and 9 wait for sleepTime. Layer 14 is ignored when the owner is on 14, and
        // layer 8 when the part belongs to the owner.
        if (others.gameObject.layer == 10 || others.gameObject.layer == 9)
        {
            if (_timer < sleepTime)
            {
                return;
            }
            bBoom = true;
        }
        else if (others.gameObject.layer == 14)
        {
            //friendly fire
            if (_acOwner.gameObject.layer == 14)
                return;

            bBoom = true;
        }
        else if (others.gameObject.layer == 8)
        {
            if (others.gameObject.GetComponent<HitTriggerAgent>().GetOwnerPawn() == _acOwner)
                return;

            bBoom = true;
        }
 
        if (bBoom)
        {
            ReadyBoom();
        }
    }

    /// <summary>
    /// Layers 10 and 9 qualify here without the sleepTime wait.
    /// </summary>
    protected void OnTriggerStay(Collider others)
    {
        if (!_isActive)
            return;

        bool bBoom = false;
        if (others.gameObject.layer == 10 || others.gameObject.layer == 9)
        {
            bBoom = true;
        }
        else if (others.gameObject.layer == 14)
        {
            //friendly fire
            if (_acOwner.gameObject.layer == 14)
                return;

            bBoom = true;
        }
        else if (others.gameObject.layer == 8)
        {
            if (others.gameObject.GetComponent<HitTriggerAgent>().GetOwnerPawn() == _acOwner)
                return;

            bBoom = true;
        }

        if (bBoom)
        {
            ReadyBoom();
        }
    }

    protected override void OnCollisionEnter(Collision others)
    {
        if (!_isActive)
            return;

        // A contact that sets it off deactivates the grenade in ReadyBoom, so later contacts are
        // ignored; any other contact leaves it live.
        bool bBoom = false;
        if (others.gameObject.layer == 10 || others.gameObject.layer == 9)
        {
            if (others.gameObject.layer == 9 && _timer < sleepTime)
            {
                return;
            }

            bBoom = true;
        }
        else if (others.gameObject.layer == 14)
        {
            //friendly fire
            if (_acOwner.gameObject.layer == 14)
                return;

            bBoom = true;
        }
        else if (others.gameObject.layer == 8)
        {
            if (others.gameObject.GetComponent<HitTriggerAgent>().GetOwnerPawn() == _acOwner)
                return;

            bBoom = true;
        }

        if (bBoom)
        {
            ReadyBoom();
        }
    }

    /// <summary>
    /// The grenade freezes where it made contact and stops rotating, and that spot becomes the boom
    /// point. The countdown clip plays only with a positive delay, an AudioSource and a clip. Boom
    /// then runs after explodeDelayTime, 7 s by default.
    /// </summary>
    private void ReadyBoom()
    {
        _isActive = false;
        Rigidbody rb = gameObject.GetComponent<Rigidbody>();
        rb.useGravity = false;
        rb.isKinematic = true;
        
        if (this.explodeDelayTime > 0 &&
            null != _audioSource &&
            this._cdAudio != null)
        {
            _audioSource.clip = this._cdAudio;
            _audioSource.loop = false;
            _audioSource.Play();
        }

        _rotate.enabled = false;
        _boomPosition = transform.position;
        Invoke("Boom", this.explodeDelayTime);
    }

    protected override void Boom()
    {
        if (_lightEffect != null)
        {
            _lightEffect.SetActive(false);
        }
        base.Boom();
    }

    /// <summary>
    /// position is only a provisional boom point; ReadyBoom replaces it.
    /// </summary>
    public void Fire(Vector3 position)
    {
        _isActive = true;

        _rotate.enabled = true;
        _timer = 0;
        this._collider.isTrigger = true;
        _boomPosition = position;
    }


    /// <summary>
    /// Once sleepTime has passed while armed, the collider becomes solid, so collisions are
    /// reported as well as triggers.
    /// </summary>
    void Update()
    {
        _timer += Time.deltaTime;

        if (_isActive && _timer >= sleepTime)
        {
            this._collider.isTrigger = false;
        }
    }

    void OnDestroy()
    {
        targets.Clear();
        targets = null;
    }
}
#endregion
