/*
 * Sends the agent at speed2 to the last attack point and succeeds on arrival. If the owner dies,
 * the behavior tree is disabled and the task keeps returning Running, never Failure.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using Ixvovik;

public class MoveToLastAP1 : HAction
{
    public override void OnStart()
    {
        _aiAgent._botMoveAgent.SetMoveSpeed(this._aiAgent.AcOwner.ConfigData.speed2);
        _aiAgent.StateMech.SetNextState(AI_STATE.Move);
        _aiAgent._botMoveAgent.MoveTo(_aiAgent.GetLastAttackPoint());
    }

    public override TaskStatus OnUpdate()
    {
        if (_aiAgent.AcOwner.IsAlived)
        {
            if (_aiAgent._botMoveAgent.IsNavAgentMoveEnd())
            {
                return TaskStatus.Success;
            }
        }
        else
            _aiAgent.CurBt.DisableBehavior();
        return TaskStatus.Running;
    }
}
