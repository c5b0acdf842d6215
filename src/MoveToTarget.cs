/*
 * Chases the agent's Target at speed2 while playing the move animation. It re-issues MoveTo every
 * update while the target is farther than distance, and succeeds within that range. If the owner
 * dies, it stops the behavior tree and fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using Ixvovik;

[TaskDescription("AI会试图移动到当前设置的目标")]
[TaskCategory("HFire")]
public class MoveToTarget : HAction
{
    protected WayPoint wayPoint;
    public float distance = 3;

    public override void OnStart()
    {

        _aiAgent._botMoveAgent.SetMoveSpeed(this._aiAgent.AcOwner.ConfigData.speed2);
        Animator animator = transform.GetComponent<Animator>();
        animator.CrossFade("Base.Move.Default", 0);
    }

    public override TaskStatus OnUpdate()
    {
        if (!_aiAgent.AcOwner.IsAlived)
        {
            _aiAgent.StopBT();
            return TaskStatus.Failure;
        }
        // Measured each update, so a moving target is followed. With distance 3, a target 5 units
        // away gets a new MoveTo, while one 2 units away ends the task.
        var dis = Vector3.Distance(transform.position, _aiAgent.Target.transform.position);
        if (dis > distance)
        {
            _aiAgent._botMoveAgent.MoveTo(_aiAgent.Target.transform.position, distance);
        }
        else
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }
}
