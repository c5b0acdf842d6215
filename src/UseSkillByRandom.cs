/*
 * Boss action that picks a random skill ID from the agent on start and fires it at the current
 * target, keeping the returned duration. It also records whether that skill may be interrupted.
 * OnUpdate fails when no skill was picked. A boss event stops an interruptible skill and fails,
 * and any general event fails. Otherwise the task runs until the duration has passed, then
 * succeeds.
 */
using UnityEngine;
using Ixvovik;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskDescription("按照索引使用某个技能，索引由共享变量设置")]
[TaskCategory("HFire")]
public class UseSkillByRandom : HCanInterruptAction_Boss
{
    private int skillID;
    private float _duration;
    private float startTime;
    bool canInterrupt;
    public override void OnStart()
    {
        startTime = Time.time;
        skillID = _aiAgent.GetRandomSkillID();
        // -1 means no skill is available. Nothing is fired, and OnUpdate fails on its first call.
        if (skillID != -1)
        {
            canInterrupt = _aiAgent.CheckSkillCanInterrupt(skillID);
            _duration = _aiAgent._weaponManager.UseSkillByIdAndSetTarget(skillID, _aiAgent.Target.gameObject);
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (skillID == -1)
        {
            return TaskStatus.Failure;
        }
        // For a skill that cannot be interrupted, a boss event is ignored here and only the
        // general event check below can end the task.
        if (CheckBossEventCondition() && canInterrupt)
        {
            _aiAgent._weaponManager.StopSkillById(skillID);
            return TaskStatus.Failure;
        }

        if (CheckEventCondition())
        {
            return TaskStatus.Failure;
        }
        // Inclusive: with a 2 s skill started at t = 5, the task still runs at exactly t = 7.
        if (Time.time - startTime <= _duration)
        {
            return TaskStatus.Running;
        }
        return TaskStatus.Success;
    }
}
