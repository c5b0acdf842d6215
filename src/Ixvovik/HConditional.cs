/*
 * Base for these conditional tasks: on awake it finds the AIBehaviorAgent among the owner's
 * children for subclasses to use, and by default its update succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

namespace Ixvovik {
public class HConditional : Conditional {
    public string _name;
    protected AIBehaviorAgent _aiAgent;

    public override void OnAwake() {
        _aiAgent = transform.GetComponentInChildren<AIBehaviorAgent>();
    }
    public override void OnStart() {

    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }

    public override void OnEnd() {

    }
}

}
