/*
 * Runs a scripted jump entrance. OnStart sets the Jump state, stops the move agent and hands the
 * jump, with duration, to the JumpController on the shared target object. OnUpdate only times the
 * jump: it returns Failure if the owner dies and Success once duration has elapsed. OnEnd returns
 * to Idle and clears the jumping flag.
 */
using UnityEngine;

namespace Ixvovik
{
	/// <summary>
	/// ai跳跃出场
	/// </summary>
	[BehaviorDesigner.Runtime.Tasks.TaskDescription("AI跳跃出场")]
	[BehaviorDesigner.Runtime.Tasks.TaskCategory("HFire")]
	public class JumpTo : HCanInterruptAction
	{
		[BehaviorDesigner.Runtime.Tasks.Tooltip("黑板变量 路由对象")]
		public BehaviorDesigner.Runtime.SharedGameObject target;
		private bool _isJumping;
        private float _jumpStageTime;
        [BehaviorDesigner.Runtime.Tasks.Tooltip("跳跃持续总时间，")]
        public float duration = 5.0f;
        
		public override void OnStart()
		{
            base.OnStart();
			_aiAgent.StateMech.SetNextState(AI_STATE.Jump, false);
            _aiAgent._botMoveAgent.StopMove();

            JumpController jump = target.Value.GetComponent<JumpController>();
            jump.Jump(_aiAgent, target.Value, duration);

            _isJumping = true;
            _jumpStageTime = Time.time;
		}

		public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
		{
			if (!_aiAgent.AcOwner.IsAlived)
			{
				return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
			}
			
			// _isJumping is false only before OnStart or after OnEnd, so this guards ticks that
			// arrive outside a started jump.
			if (!_isJumping)
            {
                return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
			}
            
			if (Time.time - _jumpStageTime < duration)
			{
                return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
			}
			else
			{
				return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
			}
		}

		public override void OnEnd()
		{
			base.OnEnd();
			_aiAgent.StateMech.SetNextState(AI_STATE.Idle, false);
			_isJumping = false;
		}
	}
}
