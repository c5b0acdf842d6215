/*
 * Succeeds when the owning pawn's type, read at task start, equals the type set on the task;
 * otherwise fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

public class CheckAIType : HConditional {

    public SPawnType type;

    SPawnType selfType;
    public override void OnStart() {
        selfType = _aiAgent.AcOwner.Type;
    }

    public override TaskStatus OnUpdate() {
        if(selfType == type) {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
