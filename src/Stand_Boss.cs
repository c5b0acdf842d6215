/*
 * Boss idle action: OnStart puts the agent in Idle and stamps the time. OnUpdate fails on any boss
 * or general event, and otherwise succeeds after duration seconds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("Balu站立指定时间 持续时间根据节点上配置duration 决定")]
[TaskCategory("HFire")]
public class Stand_Boss : HCanInterruptAction_Boss
{
    public float duration = 1;

    private float startTime;
    public override void OnStart()
    {
        startTime = Time.time;
        _aiAgent.StateMech.SetNextState(AI_STATE.Idle, false);
    }

    public override TaskStatus OnUpdate()
    {
        // Both event checks run on every update before the timer, so either can cut the stand
        // short with Failure.
        if (CheckBossEventCondition())
        {
            return TaskStatus.Failure;
        }

        if (CheckEventCondition())
        {
            return TaskStatus.Failure;
        }
        if (Time.time - startTime < duration)
        {
            return TaskStatus.Running;
        }
        return TaskStatus.Success;
    }
}
