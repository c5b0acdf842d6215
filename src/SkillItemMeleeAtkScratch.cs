/*
 * Claw scratch melee hit, set up like the bite but tilted by direction. Init takes the same four
 * options and rolls the item about its local Z axis. Fire deals chest damage, plays particles only
 * for a local-player target and plays the caster's hit sound.
 */
using UnityEngine;
using Ixvovik;

public class SkillItemMeleeAtkScratch : SkillItemBase
{
    public ParticleSystem particleEffect;

    private SkillMeleeAtk.MeleeAtkDirect _direct;

    private float _skillDamage;

    public float rotateAngle = 75;//抓烙角度

    public override void Init(params object[] options)
    {
        base.Init(options);

        _skillCaster = (Pawn)options[0];
        _skillTarget = (Pawn)options[1];
        _direct = (SkillMeleeAtk.MeleeAtkDirect)options[2];
        _skillDamage = (float)options[3];

        Transform parentTransform = null;
        float angle = rotateAngle;

        // Left and any other value tilt by +rotateAngle and Right by its negative; with the
        // default of 75 that is 75 or -75 degrees about Vector3.forward.
        switch (_direct)
        {
            case SkillMeleeAtk.MeleeAtkDirect.Left:
                {
                    angle = rotateAngle;
                    break;
                }
            case SkillMeleeAtk.MeleeAtkDirect.Right:
                {
                    angle = -rotateAngle;
                    break;
                }
            default:
                {
                    angle = rotateAngle;
                    break;
                }
        }

        // The parent is null for every direction, and at the root the local rotation set next is
        // also the world rotation.
        transform.SetParent(parentTransform, false);
        transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    public override void Fire()
    {
        base.Fire();

        (_skillCaster.AIAgent as AIBehaviorAgent).BSndEffect.PlayHit();
    }

    protected override void TakeDamage()
    {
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
