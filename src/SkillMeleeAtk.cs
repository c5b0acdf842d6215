/*
 * Melee skill. PrepareCast plays the attack sound unless in cooldown. When a target exists, DoCast
 * spawns the pooled skillPrefab, picks a random left or right direction, and hands caster, target,
 * direction and float damage to its SkillItemBase before firing it.
 */
using UnityEngine;
using Ixvovik;

public class SkillMeleeAtk : HSkillRoutine
{
    public GameObject skillPrefab;

    protected override void DoCast()
    {
        base.DoCast();

        if(_skillTarget == null)
            return;

        PlaySkillEffect();
    }

    protected override void PrepareCast()
    {
        base.PrepareCast();

        if (_inCD)
        {
            return;
        }

        (_owner as AIBehaviorAgent).BSndEffect.PlayAttack(-1);
    }

    void PlaySkillEffect()
    {
        GameObject skillEffect = PoolUtils.Spawn(skillPrefab, EPoolType.Effect);

        SkillItemBase skillItem = skillEffect.GetComponent<SkillItemBase>();

        // A prefab without SkillItemBase is returned to the pool after 2 s.
        if (skillItem == null)
        {
            PoolUtils.Despawn(skillEffect, 2.0f, EPoolType.Effect);
            return;
        }

        MeleeAtkDirect direct = CalcAtkDirect();

        skillItem.Init(new object[] { _owner.AcOwner, _skillTarget.GetComponent<Pawn>(), direct, (float)_damage });

        skillItem.Fire();
    }

    MeleeAtkDirect CalcAtkDirect()
    {
        MeleeAtkDirect direct = MeleeAtkDirect.Left;
        // Random.Range with ints excludes the upper bound, so hb is 0 or 1. That gives an even
        // split between Left and Right, and None is never chosen.
        int hb = Random.Range(0, 2);
        if (hb == 1)
        {
            direct = MeleeAtkDirect.Right;
        }

        return direct;
    }

    public enum MeleeAtkDirect
    {
        None,
        Left,
        Right,
    }
}
