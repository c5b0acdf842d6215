/*
 * Zombie jet throw. Unless in cooldown, PrepareCast creates the jet in the owner's left hand if
 * none is held and picks a target position: the owner's target, else the local player's bunker,
 * else the player. DoCast plays the throw animation, and 0.3 s later ThrowJet configures the
 * GrenadeController, detaches the jet, launches it on a ballistic arc and fires it. OnCancel
 * starts the cooldown and destroys a held jet.
 */
using UnityEngine;
using Ixvovik;

public class ZombieSkill_hjet : HSkillRoutine
{
    private GameObject _jet;
    public float lob = 1.4f;

    private Vector3 _targetPosition;
    private bool _drawLine;

    public override SkillType SType {
        get {
            return SkillType.Jet;
        }
    }

    public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
    {
        base.InitWithData(owner, skillBase, skillPower, sType);
    }

    protected override void OnPrepare()
    {
        base.OnPrepare();
    }

    protected override void OnCancel()
    {
        base.OnCancel();

        _lastCastTime = Time.time;
        // Cancelling counts as a cast for the cooldown, which starts now.
        _inCD = true;

        if (null != _jet)
        {
            _jet.SetActive(false);
            GameObject.Destroy(_jet);
            _jet = null;
        }
    }

    protected override void PrepareCast()
    {
        base.PrepareCast();

        if (_inCD)
        {
            SetNextState(State.NONE);
            return;
        }

        // A jet still held from an earlier prepare is reused.
        if (null == _jet)
        {
            _jet = GameObject.Instantiate(ResManager.GetInstance().Load("Item/jet")) as GameObject;
            _jet.transform.SetParent(_owner.AcOwner._leftHand);
            _jet.transform.localPosition = Vector3.zero;
        }

        if (_owner.Target != null)
        {
            _targetPosition = _owner.Target.transform.position;
        }
        else
        {
            Bunker b = (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer).CurrentBunker; 
            if( b == null)
            {
                _targetPosition = ActorManager.Instance.LocalPlayer.transform.position;
            }
            else
            {
                _targetPosition = b.gameObject.transform.position;
            }
        }
    }

    protected override void OnFinish()
    {
        base.OnFinish();
    }

    protected override void DoCast()
    {
        base.DoCast();

        (_owner as AIBehaviorAgent).AniAgent.animator.Play("Base.Grenade_Throw");
        _drawLine = false;

        Invoke("ThrowJet", 0.3f);
    }

    void ThrowJet()
    {
        if (_jet == null)
        {
            // If the jet was destroyed in the 0.3 s gap, prepare runs again; in cooldown no jet is
            // created and the throw is skipped.
            PrepareCast();
            if (_jet == null)
            {
                return;
            }
        }

        GrenadeController controller = _jet.GetComponent<GrenadeController>();

        if ((_owner as AIBehaviorAgent).BSndEffect != null)
        {
            (_owner as AIBehaviorAgent).BSndEffect.PlayHit();
        }

        controller.Init(_id);

        controller._damage = _damage;
        controller._damageRadius = _damageRange;
        _jet.transform.SetParent(null);

        // A current skill target overrides the position chosen during prepare.
        _targetPosition = (_skillTarget == null) ? _targetPosition : _skillTarget.transform.position;

        // a is the physics step length and c = lob·Ceil(1/a) steps, which is 70 with 0.02 s steps
        // and lob 1.4; d is the per-step gravity term. With these, f brings the jet onto the
        // target after c steps if nothing else acts on it.
        float a = UnityEngine.Time.fixedDeltaTime;
        float b = UnityEngine.Mathf.Ceil(1f / a);
        float c = lob * b;
        UnityEngine.Vector3 d = a * a * UnityEngine.Physics.gravity;
        UnityEngine.Vector3 e = _targetPosition;
        UnityEngine.Vector3 f = (_jet.transform.position + (c * c + c) * d / 2f - e) * -1f / c / a;

        Rigidbody jetRigidbody = _jet.GetComponent<Rigidbody>();
        jetRigidbody.isKinematic = false;
        jetRigidbody.useGravity = true;
        jetRigidbody.velocity = f;

        _drawLine = true;
        controller._rangDrawer = null;
        controller._acOwner = _owner.AcOwner;
        
        controller.Fire(_targetPosition);

        // Clearing _jet hands the jet to its GrenadeController, so a later cancel no longer
        // destroys it.
        _jet = null;
    }
}
