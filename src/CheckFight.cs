/*
 * Waits for an OnAttackStart event from the global dispatcher, then succeeds, or fails if the
 * event's first option is this agent's own pawn. The handler is registered in OnStart and removed
 * in OnUpdate once the event has arrived.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

public class CheckFight :HConditional
{

    bool _startFight = false;
    bool _selfFire;
    public override void OnStart() {
        _startFight = false;
        EventDispatcher.RegEvent(EventKeys.OnAttackStart.ToString(), OnAttackStartEvent);
    }

    object[] OnAttackStartEvent(bool hasCallBack, params object[] options) {
        if(options.Length > 0) {
            Pawn bullet = options[0] as Pawn;
            _selfFire = _aiAgent.AcOwner.Equals(bullet);
        }
        _startFight = true;
        return null;
    }

    public override TaskStatus OnUpdate() {
        if(_startFight) {
            EventDispatcher.UnRegEvent(EventKeys.OnAttackStart.ToString(), OnAttackStartEvent);
            return _selfFire ? TaskStatus.Failure : TaskStatus.Success;
        }

        return TaskStatus.Running;
    }
}
