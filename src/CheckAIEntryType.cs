/*
 * Compares the agent config's entry behavior value, read at task start, with the entryType set on
 * the task, succeeding on a match and failing otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

public class CheckAIEntryType : HConditional {

    public AIEntryBehavior entryType;

    int behaviourType = -1;
    public override void OnStart() {
        behaviourType = _aiAgent._botAIConfig.fEntryBehavior;
    }

    public override TaskStatus OnUpdate() {
        if(behaviourType == (int)entryType) {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
