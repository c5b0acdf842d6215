/*
 * Throws a needle projectile at the target's bunker or at the local player. PrepareCast picks the
 * aim point and plays the wind-up animation, and DoCast schedules FireNeedling 0.3 seconds later.
 * FireNeedling builds the projectile, hands it to its NeedlingController and drops its own
 * reference. Cancelling stops the charge sound, destroys any held projectile and still starts the
 * cooldown.
 */
using UnityEngine;
using Ixvovik;

/// <summary>
/// 针状手雷
/// </summary>
public class Needling : HSkillRoutine
{
    GameObject _needling;

    Vector3 _targetPosition;

    public override SkillType SType
    {
        get { return SkillType.Needling; }
    }
    bool _drawLine = false;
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
        (_owner as AIBehaviorAgent).BSndEffect.StopPlayCharge();
        // A cancelled throw still costs a full cooldown.
        _lastCastTime = Time.time;
        _inCD = true;
        if (_needling != null)
        {
            _needling.SetActive(false);
            GameObject.Destroy(_needling);
            _needling = null;
        }
    }

    protected override void PrepareCast()
    {
        base.PrepareCast();
        // Checked again after base, which lets the client player through during cooldown, so no
        // owner starts a throw while in cooldown.
        if (_inCD)
        {
            SetNextState(State.NONE);
            return;
        }

        Bunker bunker = null;

        //获取Player身边的堡垒
        if (_skillTarget != null)
        {
            // Requires the target to carry a Pawn component.
            AIAgent agent = _skillTarget.GetComponent<Pawn>().AIAgent;
            if (agent is AIPlayerBase)
                bunker = (agent as AIPlayerBase).CurrentBunker;
        }

        if (bunker == null)
        {
            _targetPosition = ActorManager.Instance.LocalPlayer.transform.position;
        }
        else
        {
            _targetPosition = bunker.gameObject.transform.position;
        }

        (_owner as AIBehaviorAgent).AniAgent.animator.Play("Base.Needling_pre");
        // Warns the local player when it is the target or when the aim point lies within the blast
        // radius.
        if ((_skillTarget != null && ActorManager.Instance.LocalPlayer.gameObject == _skillTarget) || (_targetPosition - ActorManager.Instance.LocalPlayer.transform.position).magnitude < _damageRange)
        {
            PVEUIManager.Instance.indicator.warningIndicator.ShowRPGWarning();
        }
    }

    protected override void OnFinish()
    {
        base.OnFinish();
    }

    /// <summary>
    /// 实际技能释放过程
    /// </summary>
    protected override void DoCast()
    {
        base.DoCast();

        _drawLine = false;
        Invoke("FireNeedling", 0.3f);
    }

    void FireNeedling()
    {
        if (_needling == null)
        {
            _needling = GameObject.Instantiate(ResManager.GetInstance().Load("Item/Needling")) as GameObject;
            _needling.transform.parent = _owner.AcOwner.transform;
            // Parenting first and then zeroing the local position spawns the projectile at the
            // owner before it is detached below.
            _needling.transform.localPosition = Vector3.zero;
            NeedlingController nc = _needling.GetComponent<NeedlingController>();
            nc.Init(_id);
            nc._damage = _damage;
            nc._damageRadius = _damageRange;
            nc._acOwner = _owner.AcOwner;
            Rigidbody body = _needling.GetComponent<Rigidbody>();
            body.isKinematic = false;
            body.useGravity = false;

            // Horizontal direction from this skill's position, e.g. an offset of (3, 5, 4) becomes
            // (0.6, 0, 0.8) times _movSpeed.
            Vector3 vec = _targetPosition - this.transform.position;
            vec.y = 0;
            vec = vec.normalized * nc._movSpeed;

            body.velocity = vec;
            _needling.transform.parent = null;

            var drawer = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/ranger")) as GameObject;
            drawer.GetComponent<Projector>().orthographicSize = _damageRange;
            // Adds the target position to the prefab's own position rather than replacing it.
            drawer.transform.position += _targetPosition;
            nc._rangDrawer = drawer;

            nc.Fire(_targetPosition);
        }
        // Leaves the projectile to its controller, so the next throw creates a new one.
        _needling = null;
    }
}
