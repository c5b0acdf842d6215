/*
 * Keeps running each update until the agent's BeHit flag is true, then succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

public class CheckBeHit : HConditional {
    public override TaskStatus OnUpdate() {
        return _aiAgent.BeHit ? TaskStatus.Success : TaskStatus.Running;
    }
}
