/*
 * Behavior tree action whose every update returns success.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

// 成功
public class Success : HAction
{
    public Success()
    {
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
