using UnityEngine;
using Ixvovik;

/// <summary>
/// Sound attack for a flying bot. Unless in cooldown, PrepareCast records the target position,
/// plays a pooled warm-up effect at the skill point, shows the jet warning on the HUD and projects
/// a range circle at the target that destroys itself after 4 s. DoCast plays the cast animation and
/// hit sound. After castAniSecs, RealSkillCast instantiates skillPrefab at the current skill point
/// and has its SkillItemLineToTarget explode at the recorded position. OnPost removes the circle if
/// it still exists.
/// </summary>
public class SkillFlySoundAtk : HSkillRoutine
{
    public GameObject skillPrepareEffect;
    public GameObject skillPrefab;
    private GameObject _rangeDrawer;
    public float castAniSecs = 0.8f;

    private Vector3 _targetPosition;

    public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
    {
        base.InitWithData(owner, skillBase, skillPower, sType);
    }

    protected override void PrepareCast()
    {
        base.PrepareCast();
        // In cooldown, the routine requests state NONE and skips the effect, the warning and the
        // range circle.
        if (_inCD)
        {
            SetNextState(State.NONE);
            return;
        }

        PlayPrepareEffect();
        PVEUIManager.Instance.indicator.warningIndicator.ShowJetWarning();
        DrawRang();
        // This is a delayed destroy: the circle lasts 4 s unless OnPost removes it earlier.
        DestoryRang(4f);
    }

    protected override void DoCast()
    {
        base.DoCast();

        if (_skillTarget == null)
            return;

        _owner.AniAgent.CrossFade("Base.UseSkill.Cast", 0.1f);
        (_owner as BotAgent_Fly).BSndEffect.PlayHit();

        Invoke("RealSkillCast", castAniSecs);
    }

    Transform GetSkillStartPoint()
    {
        Transform startPoint = _owner.AcOwner.skillPoint;
        if (startPoint == null)
        {
            startPoint = _owner.transform;
        }

        return startPoint;
    }

    void PlayPrepareEffect()
    {
        if (skillPrepareEffect != null)
        {
            // _targetPosition is set only inside this branch, so without skillPrepareEffect both
            // the range circle and the blast use the previous position.
            if (_skillTarget != null)
                _targetPosition = _skillTarget.transform.position;
            else
                _targetPosition = ActorManager.Instance.LocalPlayer.transform.position;

            GameObject effectObj = PoolUtils.Spawn(skillPrepareEffect, GetSkillStartPoint().position, Quaternion.identity, EPoolType.Effect);

            PoolUtils.Despawn(effectObj, _prepareDuration, EPoolType.Effect);
        }
    }

    protected override void OnPost()
    {
        base.OnPost();
        if (null != _rangeDrawer)
        {
            GameObject.Destroy(_rangeDrawer);
        }
    }

    void RealSkillCast()
    {
        GameObject skillItem = GameObject.Instantiate(skillPrefab, GetSkillStartPoint().position, Quaternion.identity);

        SkillItemLineToTarget skillItemLineToTarget = skillItem.GetComponent<SkillItemLineToTarget>();
        if (skillItemLineToTarget == null)
        {
            PoolUtils.Despawn(skillItem, EPoolType.Effect);
            return;
        }

        skillItemLineToTarget.Init(_id);
        skillItemLineToTarget._acOwner = _owner.AcOwner;
        skillItemLineToTarget._damage = _damage;
        // The blast radius here is fixed at 2 units, while the range circle is sized by
        // _damageRange.
        skillItemLineToTarget._damageRadius = 2.0f;

        // Fire explodes at once at the position chosen during prepare, not at the target's current
        // one.
        skillItemLineToTarget.Fire(_targetPosition);
    }

    void DrawRang()
    {
        if ( _owner.IsLocalPlayer || _owner.IsOfflinePlayer || _owner.IsClientPlayer)
            _rangeDrawer = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/ranger")) as GameObject;
        else
            _rangeDrawer = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/ranger_enemy")) as GameObject;

        _rangeDrawer.GetComponent<Projector>().orthographicSize = _damageRange;
        _rangeDrawer.transform.position += _targetPosition;
    }

    void DestoryRang(float delaytime)
    {
        if (null != _rangeDrawer) {
            GameObject.Destroy(_rangeDrawer, delaytime);
        }
    }
}
