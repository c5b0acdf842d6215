/*
 * Action that kills its own AI through OnDie(true) on start and succeeds on the first update.
 */
using UnityEngine;
using Ixvovik;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("AI 自杀死亡")]
[TaskCategory("HFire")]
public class Suicide : HCanInterruptAction
{
    public override void OnStart()
    {
        _aiAgent.OnDie(true);
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
