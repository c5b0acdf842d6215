/*
 * Behavior tree condition that succeeds while the agent's owning pawn is alive and fails
 * otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("HFire")]
[TaskDescription("自己是否活着")]
public class IsSelfAlive : Ixvovik.HConditional
{
    public IsSelfAlive ()
    {
    }

    public override TaskStatus OnUpdate ()
    {
        if (_aiAgent.AcOwner.IsAlived) {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
