/*
 * Waits for a StartExecut event whose first option is this agent's owner pawn, then succeeds. The
 * handler is registered at task start and unregisters itself on the first matching event.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

public class CheckRecieverCommanderOrder : HConditional {
    bool _start = false;
    Pawn self;
    public override void OnStart() {
        _start = false;
        EventDispatcher.RegEvent(EventKeys.StartExecut.ToString(), StartExecut);
        self = _aiAgent.AcOwner;
    }

    object[] StartExecut(bool hasCallBack, params object[] options) {
        // Events for other pawns or with a null first option are ignored, and the handler stays
        // registered.
        if(options[0] != null && options[0].Equals(self)) {
            _start = true;
            Debug.Log("处决者：" + self.name + "开始处决人质！！");
            EventDispatcher.UnRegEvent(EventKeys.StartExecut.ToString(), StartExecut);
        }
        return null;
    }

    public override TaskStatus OnUpdate() {
        if(_start) {
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }
}
