/*
 * Roar action: OnStart rolls against roarPercent and, on success, switches the state machine to
 * Roar. OnUpdate fails at once if no roar was chosen, shakes the camera once after 1 s, and runs
 * for a fixed 1.5 s. After that it fails on the event condition or a dead owner and otherwise
 * succeeds.
 */
using UnityEngine;

using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;

namespace Ixvovik
{
	[TaskCategory("HFire")]
	[TaskDescription("AI会进入咆哮状态")]
	public class Roar : HCanInterruptAction
	{
		[Tooltip("咆哮持续总时间，由动画决定")] private float duration = 1.5f;

        bool _isRoaring = false;
		float _roarStageTime = 0;
        public float roarPercent = 1.0f;

        float roarElapse = 0f;
        bool shaked = false;

		public override void OnStart()
		{
            base.OnStart();
			_isRoaring = false;
			_roarStageTime = Time.time;
            roarElapse = Time.time;
            shaked = false;

			// With roarPercent 0.3 about 30% of runs roar; the others fail on their first tick.
			if(Random.Range(0f, 1f) < roarPercent)
            {
                _aiAgent.StateMech.SetNextState(AI_STATE.Roar);
                _isRoaring = true;
            }
		}

		public override TaskStatus OnUpdate()
		{
			if(!_isRoaring)
				return TaskStatus.Failure;

            // shaked limits the camera shake to one per run; OnStart resets it.
            if(!shaked && Time.time - roarElapse > 1f)
            {
                shaked = true;
                PVECameraController.Instance.ShakeCamera(30, 0.02f, 13, 0.9f);
            }

			// During the roar neither the event condition nor death ends the task.
			if(Time.time - _roarStageTime < duration)
				return TaskStatus.Running;

			if(CheckEventCondition())
				return TaskStatus.Failure;
            if (!_aiAgent.AcOwner.IsAlived)
                return TaskStatus.Failure;
			return TaskStatus.Success;
		}

		public override void OnEnd()
		{
			base.OnEnd();
		}
	}
}
