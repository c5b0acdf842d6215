/*
 * Shield skill that adds two things to the base cast: an instant, zero-blend crossfade into the
 * pre-cast animation and the owner's hit sound. Init and finish only defer to the base routine.
 */
using UnityEngine;
using Ixvovik;

public class ShieldDefense : HSkillRoutine
{
    public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
    {
        base.InitWithData(owner, skillBase, skillPower, sType);
    }

    protected override void DoCast()
    {
        base.DoCast();
        _owner.AniAgent.CrossFade("Base.PreCastSkill", 0.0f);
        (_owner as AIBehaviorAgent).BSndEffect.PlayHit();
    }

    protected override void OnFinish()
    {
        base.OnFinish();
    }

}
