/*
 * Uses the heal skill via UseSkillByType with no target and switches the state machine to Hiding.
 * It then stays Running for duration (1 s, hidden from the inspector) unless the event condition
 * fails it first.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

//添加可以在editor上创建此节点
[TaskCategory("HFire")]
[TaskDescription("释放治疗技能，会检测技能的释放条件")]
public class Cure : HCanInterruptAction
{
    [HideInInspector]
    public float duration = 1.0f;
    private float startTime;

    public override void OnStart()
    {
        startTime = Time.time;
        _aiAgent.StateMech.SetNextState(AI_STATE.Hiding);
        _aiAgent._weaponManager.UseSkillByType(SKILL.SKILL_TYPE.HEAL, null);
    }

    public override TaskStatus OnUpdate()
    {
        // Elapsed time is checked before the event condition, so once time is up the task
        // succeeds.
        if (Time.time - startTime >= duration)
            return TaskStatus.Success;

        if (CheckEventCondition())
        {
            return TaskStatus.Failure;
        }

        return TaskStatus.Running;
    }
}
