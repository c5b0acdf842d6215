/*
 * Runs until the agent is already warned, or until the base action's event condition holds while
 * the config's fHandleEvent character at index 2 is '1', then succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

public class CheckPlayerFire : HCanInterruptAction
{
    bool flag;
    public override void OnStart() {
        flag = _aiAgent._botAIConfig.fHandleEvent[2] == '1';
    }
    public override TaskStatus OnUpdate() {
        if(_aiAgent.WarningTriger) {
            return TaskStatus.Success;
        }
        if(CheckEventCondition() && flag) {
            return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }
}
