using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("站立指定时间 持续时间根据节点上配置duration 决定")]
[TaskCategory("HFire")]
public class Stand : HCanInterruptAction
{
    public float duration = 1;

    private float startTime;
    private float time = 0;

    private bool canRandomIdle = true;
    public override void OnStart()
    {
        startTime = Time.time;
        _aiAgent.StateMech.SetNextState(AI_STATE.Idle, false);
        // Random.Range with ints excludes the max, so the next random idle comes 7 to 15 seconds
        // from now.
        time = Time.time + UnityEngine.Random.Range(1, 10) + 6;
    }

    public override TaskStatus OnUpdate()
    {
        // An alert, firing, Aim or an event ends standing early with Success; otherwise it succeeds
        // after duration. canRandomIdle is never set back to true, so random idles stay off afterwards.
        if (CheckEventCondition() || _aiAgent.WarningTriger || _aiAgent.IsFiring || _aiAgent.StateMech.CurrentState == AI_STATE.Aim)
        {
            canRandomIdle = false;
            return TaskStatus.Success;
        }

        if ((Time.time - time) >= 0 && canRandomIdle)
        {
            _aiAgent.StateMech.SetNextState(AI_STATE.RandomIdle, true);
            time = Time.time + UnityEngine.Random.Range(1, 10) + 6;
        }
        if (Time.time - startTime >= duration)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }
}
