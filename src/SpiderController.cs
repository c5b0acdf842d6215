/*
 * Drives a spider bomb that walks along the navigation mesh to a target point and explodes. Fire
 * shows the bomb warning, records the target and starts the NavMeshAgent at speed 5. While it is
 * active, Update calls KillSelf once the owner is no longer alive or its AI state is Dead. A
 * contact that passes the layer filter records the current position and calls Boom. Boom and
 * KillSelf both stop the agent, hide the skin, play the explosion sound and effect and close the
 * warning, but only Boom applies damage and may shake the camera. Both clear _isActive first, so
 * later contacts and Update checks do nothing.
 */
using UnityEngine;
using Ixvovik;

public class SpiderController : Explosive
{
    public float _movSpeed = 1f;
    public float _movMaxSpeed = 10f;
    public float _movMaxAccel = 6f;
    public float aliveTime = 2f;
    public float sleepTime = 0.1f;
    public Vector3 _movDirection;
    public UnityEngine.AI.NavMeshAgent _navAgent;
    public Renderer _skin;

    private Collider _collider;
    private float _timer;

    protected override void Awake()
    {
        base.Awake();
        _collider = GetComponent<Collider>();
    }

    void OnDestroy()
    {
        targets.Clear();
        targets = null;
        _isActive = false;
    }

    public void KillSelf()
    {
        // KillSelf runs when the owner dies. It does the same shutdown as Boom but has no
        // TakeDamage call and no camera shake.
        _navAgent.Stop(true);
        _isActive = false;
        _skin.enabled = false;
        ShowExplodeEffect();
        if (null != _audioSource)
        {
            _audioSource.Stop();
            _audioSource.clip = _boomAudio;
            _audioSource.loop = false;
            _audioSource.Play();
        }
        if (_childEffect != null)
        {
            _childEffect.SetActive(false);
        }
        if (null != _rangDrawer)
        {
            Destroy(_rangDrawer);
        }
        Invoke("Disapear", 2f);
        PVEUIManager.Instance.indicator.warningIndicator.CloseBombWarning(false);
    }

    public void Fire(Vector3 position)
    {
        // The warning opened here is closed at the end of Boom or KillSelf, whichever runs.
        PVEUIManager.Instance.indicator.warningIndicator.ShowBombWarning();
        _isActive = true;
        _timer = 0f;
        _collider.isTrigger = true;

        _movDirection = (position - transform.position).normalized;
        transform.forward = _movDirection;
        _boomPosition = position;
        _navAgent.SetDestination(position);
        _navAgent.speed = 5f;
    }

    void Update()
    {
        _timer += Time.deltaTime;
        // The owner check runs only while the spider is active. KillSelf clears _isActive, so it
        // runs at most once per Fire.
        if (_isActive)
        {
            if (!_acOwner.IsAlived || _acOwner._aiAgent.StateMech.CurrentState == AI_STATE.Dead)
            {
                KillSelf();
                return;
            }
        }
    }

    protected void OnTriggerEnter(Collider others)
    {
        if (!_isActive) return;

        bool activeExplso = false;
        // Unlike OnCollisionEnter, a layer 9 trigger contact detonates with no sleepTime grace,
        // and layer 10 triggers are ignored.
        if (others.gameObject.layer == 9)
        {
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
            // Layer 8 objects must carry a HitTriggerAgent, and the owner's own hit triggers are
            // skipped.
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
        if (!_isActive) return;

        bool activeExplso = false;
        if (others.gameObject.layer == 10 || others.gameObject.layer == 9)
        {
            // Layer 9 collisions within sleepTime of Fire are ignored, since Fire resets _timer to
            // zero.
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
        _navAgent.Stop(true);
        _isActive = false;
        _skin.enabled = false;
        ShowExplodeEffect();
        TakeDamage(PropManager.PropType.Bazooka);
        if (null != _audioSource)
        {
            _audioSource.Stop();
            _audioSource.clip = _boomAudio;
            _audioSource.loop = false;
            _audioSource.Play();
        }
        if (_childEffect != null)
        {
            _childEffect.SetActive(false);
        }
        if (ShouldShakeCamera())
        {
            ShakeCamera();
        }
        if (null != _rangDrawer)
        {
            Destroy(_rangDrawer);
        }
        Invoke("Disapear", 2f);
        PVEUIManager.Instance.indicator.warningIndicator.CloseBombWarning(false);
    }
}
