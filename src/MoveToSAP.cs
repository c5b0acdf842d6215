/*
 * Resumes movement, enters the Move state at speed2 and paths to specialAP, succeeding once
 * navigation ends. OnUpdate returns only Success or Running, so a dead agent never makes it fail.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using Ixvovik;

public class MoveToSAP : HAction
{
    public override void OnStart()
    {
        _aiAgent._botMoveAgent.ContinueMove(0f);
        _aiAgent.StateMech.SetNextState(AI_STATE.Move);
        _aiAgent._botMoveAgent.SetMoveSpeed(this._aiAgent.AcOwner.ConfigData.speed2);
        _aiAgent._botMoveAgent.MoveTo(_aiAgent.specialAP);
    }

    public override TaskStatus OnUpdate()
    {
        if (_aiAgent._botMoveAgent.IsNavAgentMoveEnd())
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }
}
