/*
 * Reports the Focus skill type and replaces the base prepare step. Cooldown still blocks owners
 * that are not the client player, but _onSkill is never set, and the local player hears the
 * focus-attack sound.
 */
using UnityEngine;
using Ixvovik;

public class FocusAttackSkill : HSkillRoutine {
    public override SkillType SType
    {
        get
        {
            return SkillType.Focus;
        }
    }

    protected override void  PrepareCast()
    {
        if (_inCD && !_owner.IsClientPlayer)
        {
            SetNextState(State.NONE);
            return;
        }
        
        _startPrepareTime = Time.time;

        SetNextState(State.PREPARE);

        if (_owner.IsLocalPlayer) _owner._sndEffect.PlayFocusAttack();

    }

    protected override void  DoCast()
    {

        base.DoCast();

        AIPlayer player = _owner as AIPlayer;
        if (player == null) return;
    }

    /// <summary>
    /// Always reports false, so callers see this skill as idle even mid-cast.
    /// </summary>
    public override bool IsRunning()
    {
        return false;
    }
}
