/*
 * Dog bite melee hit. SkillMeleeAtk spawns it, calls Init and then Fire. Fire deals chest damage
 * to the target, plays the particle effect only for a local-player target and plays the caster's
 * hit sound.
 */
using UnityEngine;
using Ixvovik;

public class SkillItemMeleeAtkDogBite : SkillItemBase
{
    public ParticleSystem particleEffect;

    private SkillMeleeAtk.MeleeAtkDirect _direct;

    private float _skillDamage;

    /// <summary>
    /// options must be caster Pawn, target Pawn, MeleeAtkDirect and a boxed float damage, in that
    /// order; a boxed double or int as damage makes the unboxing cast throw.
    /// </summary>
    public override void Init(params object[] options)
    {
        base.Init(options);

        _skillCaster = (Pawn)options[0];
        _skillTarget = (Pawn)options[1];
        _direct = (SkillMeleeAtk.MeleeAtkDirect)options[2];
        _skillDamage = (float)options[3];

        Transform parentTransform = null;

        switch (_direct)
        {
            case SkillMeleeAtk.MeleeAtkDirect.Left:
                {
                    break;
                }
            case SkillMeleeAtk.MeleeAtkDirect.Right:
                {
                    break;
                }
            default:
                {
                    break;
                }
        }

        // Every direction leaves the parent null, so the item is detached to the scene root.
        transform.SetParent(parentTransform, false);
    }

    public override void Fire()
    {
        base.Fire();

        (_skillCaster.AIAgent as AIBehaviorAgent).BSndEffect.PlayHit();
    }

    protected override void TakeDamage()
    {
        // A missing target, or damage of at most float.Epsilon, deals nothing.
        if (_skillTarget == null || _skillDamage <= float.Epsilon)
        {
            return;
        }

        // The hit point is the target's own position, and the hit direction runs from this item to
        // the target.
        _skillTarget.OnHit(_skillCaster, _skillDamage, _skillTarget.transform.position, _skillTarget.transform.position - transform.position, BodyType.Chest);
    }

    protected override void PlaySkillItemEffect()
    {
        if (particleEffect != null)
        {
            particleEffect.Play();
        }
    }
}
