/*
 * Looks up the agent's event timer for _flag once at task start and succeeds only if it had
 * triggered, failing otherwise. A triggered timer is reset, so each trigger satisfies one check.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

[TaskCategory("HFire")]
[TaskDescription("检测只有当flag的标志位为true时,才返回成功")]
public class CheckEventFlag : HConditional {

    public HAIEventFlag _flag;
    protected bool _checkResult = false;

    public override void OnStart() {
        _checkResult = false;
        HEventTimer evt = _aiAgent._evtTimers[(int)_flag];

        if (evt != null && evt.IsTrigger) {
            _checkResult = true;
            evt.Reset();
        }
    }

    public override TaskStatus OnUpdate() {
        if (!_checkResult) {
            return TaskStatus.Failure;
        } else {
            // For the player warning flag, success also raises WarningTriger and stops the bot's
            // movement.
            if (_flag == HAIEventFlag.PlayerTrigerWarning) {
                _aiAgent.WarningTriger = true;
                _aiAgent._botMoveAgent.StopMove();
            }
        }

        return TaskStatus.Success;
    }    
}
