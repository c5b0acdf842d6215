/*
 * Puts the state machine into Eat and stays Running until CheckEventCondition returns true. That
 * event ends this task with Success rather than Failure; OnUpdate uses no timer.
 */
using UnityEngine;

using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;

[TaskCategory("HFire")]
[TaskDescription("AI��������״̬ �ᱻ��ǹ���")]
public class HAttack_Interrupt_Idle : HCanInterruptAction
{
	[Tooltip("�������״̬��ʱ��")] public float duration = 0.1f;

	protected float startTime;

	public override void OnStart()
	{
		base.OnStart();

		startTime = Time.time;
		_aiAgent.StateMech.SetNextState(AI_STATE.Eat);
	}
	
	public override TaskStatus OnUpdate()
	{
		if(CheckEventCondition())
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
