/*
 * Behavior task that makes the agent idle for a random time. OnStart records the start time, draws
 * a duration between minDuration and maxDuration and switches the state machine to Idle. OnUpdate
 * returns Running until that duration has passed, then returns Success.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;
namespace Ixvovik
{
    /// <summary>
    /// 随机一个时间进入Idle状态 随机范围由节点上配置的minDuration和maxDuration决定
    /// </summary>
    [TaskCategory("HFire")]
    [TaskDescription("随机一个时间进入Idle状态 随机范围由节点上配置的minDuration和maxDuration决定")]
    public class RandomIdle : HAction
    {
        [Tooltip("最小Idle时间")]
        public float minDuration = 1f;
        [Tooltip("最大Idle时间")]
        public float maxDuration = 3f;
        private float actualDuration;
        protected float startTime;
        public override void OnStart()
        {
            base.OnStart();
            startTime = Time.time;
            // The duration is drawn once per run, so each activation waits a different time; with
            // the defaults it is anywhere from 1 to 3 seconds.
            actualDuration = Random.Range(minDuration, maxDuration);
            _aiAgent.StateMech.SetNextState(AI_STATE.Idle, false);
        }

        public override TaskStatus OnUpdate()
        {
            // The wait is measured with Time.time, so it follows scaled game time.
            if (Time.time - startTime >= actualDuration)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }
    }
}
