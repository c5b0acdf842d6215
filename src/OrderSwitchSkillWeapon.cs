/*
 * OnUpdate returns Success on every tick without consulting duration or _startTime, so the node
 * ends on its first update.
 */
using UnityEngine;

using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;

[TaskCategory("HFire")]
public class OrderSwitchSkillWeapon : HCanInterruptAction
{
    [Tooltip("该节点将会持续的时间")] public float duration = 1.0f;
	
	private float _startTime;

	public override void OnStart()
	{
		_startTime = Time.time;
	}

	public override TaskStatus OnUpdate()
	{
		return TaskStatus.Success;
	}

	public override void OnEnd ()
	{
		base.OnEnd ();
	}
}
