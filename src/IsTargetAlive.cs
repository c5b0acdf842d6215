/*
 * Behavior tree condition that succeeds only when the agent's target pawn exists and is alive.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("HFire")]
[TaskDescription("目标是否活着")]
public class IsTargetAlive : Ixvovik.HConditional
{
    public IsTargetAlive ()
    {
    }

    public override TaskStatus OnUpdate ()
    {
        Pawn target = _aiAgent.Target;
        // Having no target also fails.
        if (target != null && target.IsAlived) {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
