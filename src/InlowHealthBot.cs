/*
 * Succeeds when the agent is already warned, or when its own pawn is under lowHeathPercent health
 * and the config's fHandleEvent character at index 4 is '1', which also raises the warning and
 * stops movement.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;
using Ixvovik;


[TaskCategory("HFire")]
[TaskDescription("是否自己的血量低于lowHeathPercent")]
public class InLowHealthBot : HConditional {
	[Tooltip("低血量百分比")]
    public float lowHeathPercent = 0.9f;
    bool flag;

    public bool ReturnFailure = false;

    public override void OnStart() {
        flag = _aiAgent._botAIConfig.fHandleEvent[4] == '1';
    }

    public override TaskStatus OnUpdate() {
        if(_aiAgent.WarningTriger) {
            return TaskStatus.Success;
        }
        if (_aiAgent.AcOwner.IsInLowHealth (lowHeathPercent) && flag) {
            _aiAgent.WarningTriger = true;
            _aiAgent._botMoveAgent.StopMove();
            return TaskStatus.Success;
        } else {
            // Otherwise it runs, or fails when ReturnFailure is set.
            return ReturnFailure ? TaskStatus.Failure : TaskStatus.Running;
        }
    }
}
