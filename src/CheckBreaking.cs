/*
 * Succeeds when the boss agent's pending BossEvent equals _flag, checked once at task start, and
 * fails otherwise; the agent must be a BossAgent.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

[TaskCategory("HFire")]
[TaskDescription("检测只有当flag的标志位为true时,才返回成功")]
public class CheckBreaking : HConditional {

    public HAIEventFlag_Boss _flag;
    protected bool _checkResult = false;
    public override void OnStart() {
        _checkResult = false;
        HAIEventFlag_Boss evt = (_aiAgent as BossAgent).BossEvent;
        // A match is consumed by resetting BossEvent to None, so a later check does not see the
        // same event.
        if (evt == _flag) {
            _checkResult = true;
            (_aiAgent as BossAgent).BossEvent = HAIEventFlag_Boss.None;
        }
    }

    public override TaskStatus OnUpdate() {
        if (!_checkResult) {
            return TaskStatus.Failure;
        }
        return TaskStatus.Success;
    }
}
