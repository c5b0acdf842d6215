/*
 * Puts the state machine into Idle for duration seconds (default 0.1) and then succeeds. If the
 * event condition fires first, the task fails.
 */
using UnityEngine;

using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;

[TaskCategory("HFire")]
[TaskDescription("AI进入闲置状态 持续时间根据节点上配置duration决定")]
public class HIdle : HCanInterruptAction
{
	[Tooltip("进入空闲状态的时间")] public float duration = 0.1f;

	protected float startTime;

	public override void OnStart()
	{
		base.OnStart();
		
		startTime = Time.time;
		_aiAgent.StateMech.SetNextState(AI_STATE.Idle);
	}
	
	public override TaskStatus OnUpdate()
	{
		// Elapsed time is checked before the event condition, so once time is up Success wins.
		if(Time.time - startTime >= duration)
			return TaskStatus.Success;
		
		if(CheckEventCondition())
		{
			return TaskStatus.Failure;
		}

		return TaskStatus.Running;
	}
	
	public override void OnEnd()
	{
		base.OnEnd();
	}
}
