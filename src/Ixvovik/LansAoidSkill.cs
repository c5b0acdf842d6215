using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

namespace Ixvovik {
    /// <summary>
    /// 换炸弹躲避bot的技能攻击
    /// </summary>
    [TaskDescription("检查是否能有条件的激活躲避bot技能攻击")]
    [TaskCategory("HFire")]
    public class LansAoidSkill : HConditional {
        public HAIEventFlag _flag;
        protected bool _checkResult = false;

        public override void OnStart() {
            _checkResult = false;
            HEventTimer evt = _aiAgent._evtTimers[(int)_flag];

            // A triggered timer is consumed here and makes the check succeed.
            if (evt != null && evt.IsTrigger) {
                _checkResult = true;
                evt.Reset();
            }
        }

        public override TaskStatus OnUpdate() {
            float num = UnityEngine.Random.Range(0f, 1f);

            // A triggered event always passes the check. Otherwise each update succeeds at random
            // with a 20 percent chance.
            if (_checkResult) {
                return TaskStatus.Success;
            } else if (num < 0.2) {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
