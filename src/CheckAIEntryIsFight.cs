/*
 * Succeeds when the agent config's entry behavior value equals 3 and fails otherwise; the value is
 * read once at task start.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

public class CheckAIEntryIsFight : HConditional {

    bool isFight;
    public override void OnStart() {
        isFight = _aiAgent._botAIConfig.fEntryBehavior == 3;
    }

    public override TaskStatus OnUpdate() {
        if(isFight) {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
