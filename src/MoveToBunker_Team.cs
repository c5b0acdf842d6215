/*
 * Action whose update calls the base update and always returns Running, so it only ends when the
 * tree stops it.
 */
using UnityEngine;
using Ixvovik;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class MoveToBunker_Team : HAction {
    // move state
    protected bool _isMoving;

    public override void OnStart() {
    }

    public override TaskStatus OnUpdate() {
        base.OnUpdate();
        return TaskStatus.Running;
    }

    public override void OnEnd() {
        base.OnEnd();
    }
}
