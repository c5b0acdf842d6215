/*
 * Succeeds only when the agent reports a target that is alive and whose game object is active;
 * every other case fails.
 */
using UnityEngine;
using Ixvovik;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace Ixvovik {
    /// <summary>
    /// 玩家是否有目标
    /// </summary>
    [TaskDescription("玩家是否有目标")]
    [TaskCategory("HFire")]
    public class HasTarget : HConditional {
        public override TaskStatus OnUpdate() {
            // HasTarget is checked first, so _target is read only when the agent reports one.
            if(_aiAgent.HasTarget()) {
                if(_aiAgent._target.IsAlived && _aiAgent._target.gameObject.activeSelf) {
                    return TaskStatus.Success;
                } else {
                    return TaskStatus.Failure;
                }
            } else {
                return TaskStatus.Failure;
            }
        }
    }
}
