/*
 * Small state machine that uses the skill at the shared index against the agent's target and waits
 * for the skill's duration. The first update applies shared pre and post durations if either is
 * non-zero, then moves to UseSkill. UseSkill waits until the skill is in range and usable, or
 * fails when out of range with OnlyReportFailureOnOutofRange set. It then fires the skill and
 * moves to SkillUpdate with the returned duration. SkillUpdate fails on an event and moves to
 * Finish once the duration has passed. Finish succeeds, and OnEnd resets to None.
 */
using UnityEngine;
using Ixvovik;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskDescription("按照索引使用某个技能，索引由共享变量设置")]
[TaskCategory("HFire")]
public class UseSkillByIndex : HCanInterruptAction
{
    public enum EUseSkillState
    {
        None,
        WaitStart,
        UseSkill,
        SkillUpdate,
        Finish,
    }
    /// <summary>
    /// Index into the weapon manager's SkillList, used both for the range and cooldown checks and
    /// for firing.
    /// </summary>
    public SharedInt skillIndex;
    //释放该技能前摇时间
    public SharedFloat preDuration;
    //释放该技能后摇时间
    public SharedFloat postDuration;
    //超出范围是否返回失败，而不是等待玩家进入范围
    public bool OnlyReportFailureOnOutofRange;

    private EUseSkillState curState;
    private float stateStartTime;
    private float stateDuration;
    private float skillDuration;

    private bool isRunningSkill;

    /// <summary>
    /// Each transition restarts the state timer, so stateDuration always counts from entering the
    /// new state.
    /// </summary>
    private void SwitchNextState(EUseSkillState state, float duration)
    {
        curState = state;
        stateDuration = duration;
        stateStartTime = Time.time;
    }

    public override void OnStart()
    {
        isRunningSkill = false;
        curState = EUseSkillState.None;
    }

    public override TaskStatus OnUpdate()
    {
        switch (curState)
        {
            case EUseSkillState.None:
                // When both shared values are 0, the skill keeps its own timing parameters.
                if (preDuration.Value != 0 || postDuration.Value != 0)
                {
                    _aiAgent._weaponManager.ResetSkillParam(skillIndex.Value, preDuration.Value, postDuration.Value);
                }
                // This switch returns Running, so the skill is first attempted on the next update.
                SwitchNextState(EUseSkillState.UseSkill, 0);
                break;
            case EUseSkillState.WaitStart:
                SwitchNextState(EUseSkillState.WaitStart, 0);
                break;
            case EUseSkillState.UseSkill:
                // With the flag on, a skill that is in range but still in cooldown keeps the task
                // waiting rather than failing.
                if (OnlyReportFailureOnOutofRange &&
                    _aiAgent._weaponManager.SkillList[skillIndex.Value].InCD &&
                    _aiAgent._weaponManager.SkillList[skillIndex.Value].IsInSkillRange()
                    )
                {
                    return TaskStatus.Running;
                }

                // Out of range fails only with the flag on; otherwise the task waits for range.
                if (!_aiAgent._weaponManager.SkillList[skillIndex.Value].IsInSkillRange())
                {
                    return OnlyReportFailureOnOutofRange ? TaskStatus.Failure : TaskStatus.Running;
                }

                // Not usable yet means keep waiting. The task can stay in this state indefinitely.
                if (!_aiAgent._weaponManager.CanUseSkillByIndex(skillIndex.Value))
                {
                    return TaskStatus.Running;
                }

                if (_aiAgent != null)
                {
                    skillDuration = _aiAgent.UseSkillByIndex(skillIndex.Value, _aiAgent.Target.gameObject);
                }

                // A non-positive duration from UseSkillByIndex is treated as a failed cast.
                if (skillDuration <= 0)
                {
                    return TaskStatus.Failure;
                }

                SwitchNextState(EUseSkillState.SkillUpdate, skillDuration);
                isRunningSkill = true;
                break;
            case EUseSkillState.SkillUpdate:
                if (!isRunningSkill)
                {
                    return TaskStatus.Failure;
                }

                if (CheckEventCondition())
                {
                    return TaskStatus.Failure;
                }

                // Strict comparison. A 1.5 s skill cast at t = 10.0 moves to Finish on the first
                // update after 11.5, and Success comes on the following update.
                if ((Time.time - stateStartTime) > stateDuration)
                {
                    SwitchNextState(EUseSkillState.Finish, 0);
                }
                break;
            case EUseSkillState.Finish:
                return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        isRunningSkill = false;
        curState = EUseSkillState.None;
    }
}
