/*
 * Starts the master weapon firing when the task starts, then keeps running until the target is
 * dead and more than 0.1 seconds have passed, when it stops fire and succeeds.
 */
using UnityEngine;

public class AttackOnce:HAction
{
    private float _startTime;
	public AttackOnce()
	{
		
	}
	
	public override void OnStart()
	{
		_aiAgent._weaponManager.MasterWeapon.StartFire();
        _startTime = Time.time;
	}
	
	public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
	{
		if(!_aiAgent.Target.IsAlived && ((Time.time - _startTime) > 0.1f ) )
		{
			_aiAgent._weaponManager.MasterWeapon.StopFire();
			return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
		}

		return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
	}
}
