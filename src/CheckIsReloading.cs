/*
 * Succeeds while the agent's master weapon is reloading and fails otherwise, checked every update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

public class CheckIsReloading : HConditional {
    public override TaskStatus OnUpdate() {
        return _aiAgent._weaponManager.MasterWeapon.IsReloading ? TaskStatus.Success : TaskStatus.Failure;
    }
}
