/*
 * Ranged poison attack for a flying bot, run in two phases by the HSkillRoutine state machine.
 * Unless in cooldown, PrepareCast picks a target position (the skill target, else the local
 * player), sets a spawn point just in front of the skill point and plays a pooled warm-up effect
 * there. DoCast plays the cast animation and attack sound, then after castAniSecs RealSkillCast
 * spawns a pooled projectile at that stored point and hands it to LineMoveToAtkController.
 * _startPoint carries data from prepare to cast.
 */
using UnityEngine;
using Ixvovik;

public class SkillFlyPoisonAtk : HSkillRoutine
{
    public GameObject skillPrepareEffect;
    private GameObject _rangeDrawer;
    public GameObject skillPrefab;
    public float castAniSecs = 0.8f;

    private Vector3 _targetPosition;
    private Vector3 _startPoint = Vector3.zero;

    public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
    {
        base.InitWithData(owner, skillBase, skillPower, sType);
    }

    protected override void PrepareCast()
    {
        base.PrepareCast();
        // In cooldown the routine asks for state NONE and skips the warm-up effect.
        if (_inCD)
        {
            SetNextState(State.NONE);
            return;
        }

        PlayPrepareEffect();
    }

    protected override void DoCast()
    {
        base.DoCast();

        if (_skillTarget == null)
            return;

        _owner.AniAgent.CrossFade("Base.UseSkill.Cast", 0.1f);
        (_owner as BotAgent_Fly).BSndEffect.PlayAttack(-1);

        // Invoke looks RealSkillCast up by name after castAniSecs (0.8 s by default), so renaming
        // that method stops the projectile silently.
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
            Vector3 startPoint = GetSkillStartPoint().position;

            if (_skillTarget != null)
                _targetPosition = _skillTarget.transform.position;
            else
                _targetPosition = ActorManager.Instance.LocalPlayer.transform.position;
            // Moves the spawn point 0.1 units toward the target: a start of (0,2,0) and a target
            // of (0,2,10) give (0,2,0.1).
            startPoint += (_targetPosition - startPoint).normalized * 0.1f;
            // This is only updated when skillPrepareEffect is set; otherwise RealSkillCast uses
            // the previous value, which starts as Vector3.zero.
            _startPoint = startPoint;

            GameObject effectObj = PoolUtils.Spawn(skillPrepareEffect, _startPoint, Quaternion.identity, EPoolType.Effect);

            PoolUtils.Despawn(effectObj, _prepareDuration, EPoolType.Effect);
        }
    }

    protected override void OnFinish()
    {
        base.OnFinish();
        if (null != _rangeDrawer)
        {
            GameObject.Destroy(_rangeDrawer);
        }
    }

    void DrawRanger()
    {
        if ( _owner.IsLocalPlayer || _owner.IsOfflinePlayer || _owner.IsClientPlayer)
            _rangeDrawer = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/ranger")) as GameObject;
        else
            _rangeDrawer = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/ranger_enemy")) as GameObject;

        _rangeDrawer.GetComponent<Projector>().orthographicSize = _damageRange;
        // += keeps the prefab's own position as an offset from the target.
        _rangeDrawer.transform.position += _targetPosition;
    }

    void RealSkillCast()
    {
        Transform startPoint = GetSkillStartPoint();

        GameObject skillItem = PoolUtils.Spawn(skillPrefab, _startPoint, Quaternion.identity, EPoolType.Effect);

        LineMoveToAtkController controller = skillItem.GetComponent<LineMoveToAtkController>();
        // A prefab without LineMoveToAtkController, or a target gone during the delay, goes straight
        // back to the pool.
        if (controller == null || _skillTarget == null)
        {
            PoolUtils.Despawn(skillItem, EPoolType.Effect);
            return;
        }

        // Range and damage come from the base routine; damage is cast to float for the controller.
        controller.Init(_owner.AcOwner, _skillTarget.GetComponent<Pawn>(), _startPoint, _damageRange, (float)_damage);

        controller.Fire();
    }
}
