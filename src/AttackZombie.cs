/*
 * Starts a weapon attack in the Firing state when the task starts. It returns Success once
 * AttackInterval (4 seconds) has passed, or Failure as soon as the owner is dead.
 */
using Ixvovik;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

/// <summary>
/// 攻击黑板中target行为
/// </summary>
public class AttackZombie : HAction
{
	private float lastAttackTime;
	private float AttackInterval = 4f;
	
	public override void OnStart()
	{
		StartAttack();
	}

	public override TaskStatus OnUpdate()
	{
		if (!_aiAgent.AcOwner.IsAlived)
		{
			return TaskStatus.Failure;
		}
		
		// The test is strictly greater, so an attack started at t=10 reports Success on the first
		// tick after t=14.
		if (Time.time - lastAttackTime > AttackInterval)
        {
            return TaskStatus.Success;
		}

		return TaskStatus.Running;
	}

	public void StartAttack()
    {
        _aiAgent.StateMech.SetNextState(AI_STATE.Firing, true);
        _aiAgent._weaponManager.MasterWeapon.StartAttack();
        lastAttackTime = Time.time;
    }
}
