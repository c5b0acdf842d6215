/*
 * Succeeds when the agent has no current attack bunker or that bunker's hidePoseType equals the
 * chosen type; fails otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

public class CheckHideType : HConditional {

    public EHiddenPoseType type;

    public override TaskStatus OnUpdate() {
        if(_aiAgent._curAtkBunker == null || type == _aiAgent._curAtkBunker.hidePoseType) {
            return TaskStatus.Success;
        } else {
            return TaskStatus.Failure;
        }
    }
}
