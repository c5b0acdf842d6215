/*
 * Drives a fired rocket. Fire aims it at a target point, starts its trail and the PortEffect
 * particles, and makes its collider a trigger; Update makes the collider solid once sleepTime has
 * passed. The trigger and collision callbacks run the same layer filter, and a hit that passes it
 * records the current position and calls Boom. Boom clears _isActive, applies damage and effects,
 * and schedules the hide calls. PortEffect must be assigned before Fire.
 */
using UnityEngine;
using Ixvovik;

public class RocketController : Explosive
{
    public float _movSpeed = 1f;
    public float _movMaxSpeed = 10f;
    public float _movMaxAccel = 6f;
    public GameObject _trail;
    public float aliveTime = 2f;
    public float sleepTime = 0.1f;
    public Vector3 _movDirection;

    private Collider _collider;
    private float _timer;
    private GameObject _portEffect;
    public GameObject _rocketBullet;

    protected override void Awake()
    {
        base.Awake();
        _collider = GetComponent<Collider>();
        _trail.SetActive(false);
    }

    void OnDestroy()
    {
        targets.Clear();
        targets = null;
        _isActive = false;
    }

    public void Fire(Vector3 position)
    {
        _isActive = true;
        // Resetting the timer restarts the sleepTime grace for each launch.
        _timer = 0f;
        _collider.isTrigger = true;

        _trail.SetActive(true);
        // The direction is the unit vector from the current position toward the target. The target
        // stays as _boomPosition until a real hit overwrites it with the position at contact.
        _movDirection = (position - transform.position).normalized;
        transform.forward = _movDirection;
        _boomPosition = position;

        PortEffect.SetActive(true);
        ParticleSystem particle = PortEffect.GetComponent<ParticleSystem>();
        particle.Play();
    }

    void Update()
    {
        // The timer runs every frame, active or not. With sleepTime 0.1 s at 60 frames per second,
        // the collider stays a trigger for about six frames after Fire.
        _timer += Time.deltaTime;
        if (_isActive && _timer >= sleepTime)
        {
            _collider.isTrigger = false;
        }
    }

    public GameObject PortEffect
    {
        get
        {
            return _portEffect;
        }
        set
        {
            _portEffect = value;
        }
    }

    protected void OnTriggerEnter(Collider others)
    {
        if (!_isActive) return;

        bool activeExplso = false;
        // Layers 10 and 9 both detonate, but a layer 9 contact within sleepTime of Fire is
        // ignored.
        if (others.gameObject.layer == 10 || others.gameObject.layer == 9)
        {
            if (others.gameObject.layer == 9 && _timer < sleepTime)
            {
                return;
            }
            activeExplso = true;
        }
        else if (others.gameObject.layer == 14)
        {
            // Layer 14 contacts are ignored when the owner itself is on layer 14.
            if (_acOwner.gameObject.layer == 14)
            {
                return;
            }
            activeExplso = true;
        }
        else if (others.gameObject.layer == 8)
        {
            // Layer 8 objects must carry a HitTriggerAgent, and contacts owned by this rocket's
            // own owner are skipped. Contacts on any other layer never detonate.
            if (others.gameObject.GetComponent<HitTriggerAgent>().GetOwnerPawn() == _acOwner)
            {
                return;
            }
            activeExplso = true;
        }

        if (activeExplso)
        {
            _boomPosition = transform.position;
            Boom();
        }
    }

    protected override void OnCollisionEnter(Collision others)
    {
        // This applies the same filter as OnTriggerEnter to solid collisions, which happen after
        // Update turns the trigger off.
        if (!_isActive) return;

        bool activeExplso = false;
        if (others.gameObject.layer == 10 || others.gameObject.layer == 9)
        {
            if (others.gameObject.layer == 9 && _timer < sleepTime)
            {
                return;
            }
            activeExplso = true;
        }
        else if (others.gameObject.layer == 14)
        {
            if (_acOwner.gameObject.layer == 14)
            {
                return;
            }
            activeExplso = true;
        }
        else if (others.gameObject.layer == 8)
        {
            if (others.gameObject.GetComponent<HitTriggerAgent>().GetOwnerPawn() == _acOwner)
            {
                return;
            }
            activeExplso = true;
        }

        if (activeExplso)
        {
            _boomPosition = transform.position;
            Boom();
        }
    }

    protected override void Boom()
    {
        // Clearing _isActive first makes every later callback return at once, so a rocket
        // detonates only once per Fire.
        _isActive = false;
        ShowExplodeEffect();
        TakeDamage(PropManager.PropType.Bazooka);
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
        if (null != _rangDrawer)
        {
            Destroy(_rangDrawer);
        }
        _trail.SetActive(false);
        // Invoke calls methods by name after a delay: the rocket body hides at 1.5 s, then
        // Disapear runs at 2 s.
        Invoke("RocDisapear", 1.5f);
        Invoke("Disapear", 2f);
    }

    protected void RocDisapear()
    {
        _rocketBullet.SetActive(false);
    }
}
