/*
 * Succeeds when the agent is already warned, or when it has found a bullet, which also raises
 * WarningTriger; otherwise runs, or fails if ReturnFailure is set.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

public class CheckFoundBullet : HConditional
{
    public bool ReturnFailure = false;

    public override TaskStatus OnUpdate() {
        if(_aiAgent.WarningTriger) {
            return TaskStatus.Success;
        }

        if(_aiAgent.FoundBullet) {
            _aiAgent.WarningTriger = true;
            return TaskStatus.Success;
        } else {
            return ReturnFailure ? TaskStatus.Failure : TaskStatus.Running;
        }
    }

    /// <summary>
    /// FoundBullet is cleared whenever the task ends.
    /// </summary>
    public override void OnEnd() {
        _aiAgent.FoundBullet = false;
    }
}
