/*
 * Focus fire on the agent's target. OnStart saves the master weapon's hit percent, sets it to 100,
 * aims at the target and starts firing. OnUpdate refills the weapon with a fast reload below 2
 * rounds and re-aims when the agent's target changes. It stays Running until the owner dies or the
 * event condition fires. OnEnd stops fire, restores the saved hit percent and clears the agent's
 * target.
 */
using UnityEngine;

using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("HFire")]
[TaskDescription("佣兵集火")]
public class FocusAttack : HCanInterruptAction
{
	/// <summary>
	/// Set only by a start that found a target and cleared in OnEnd; while it is false, OnUpdate
	/// fails.
	/// </summary>
	bool isFiring;
	GameObject target = null;
    int percent = 0;

    public override void OnStart()
	{
		target = null;

		if(_aiAgent.Target == null)
			return;

		isFiring = true;
		_aiAgent.StateMech.SetNextState(AI_STATE.Firing);

		target = _aiAgent.Target.gameObject;

        // Saved so OnEnd can restore the weapon's own accuracy.
        percent = _aiAgent._weaponManager.MasterWeapon._hitPercent;
        _aiAgent._weaponManager.MasterWeapon.SetBotHitPercent(100);
        _aiAgent._weaponManager.MasterWeapon.SetTarget(target);

        _aiAgent._weaponManager.MasterWeapon.StartFire();
	}

	public override TaskStatus OnUpdate()
	{
		if(!_aiAgent.AcOwner.IsAlived)
			return TaskStatus.Failure;
		
		if(!isFiring)
			return TaskStatus.Failure;
		
		if(CheckEventCondition())
		{
			return TaskStatus.Failure;
		}

		HWeapon currWeapon = _aiAgent._weaponManager.MasterWeapon;
		if(currWeapon.CurrAmmo < 2)
		{
			// Fire is restarted after the fast reload so shooting continues without a gap.
			currWeapon.FastReload();
			currWeapon.StartFire();
		}	

        // A null agent target keeps the weapon on the previous target.
        if (_aiAgent.Target != target && _aiAgent.Target != null)
        {
            currWeapon.StopFire(false);
            currWeapon.SetTarget(_aiAgent.Target.gameObject);
            currWeapon.StartFire();
            target = _aiAgent.Target.gameObject;
        }

		return TaskStatus.Running;
	}
	
	public override void OnEnd()
	{
		_aiAgent.StateMech.SetNextState(AI_STATE.Idle);
		
		// The hit percent is restored only when fire was started, which is when it was overridden.
		if(isFiring)
		{
			_aiAgent._weaponManager.MasterWeapon.StopFire(false);
			isFiring = false;
			_aiAgent._weaponManager.MasterWeapon.SetBotHitPercent(percent);
		}

        target = null;
        // Clearing the agent's target means the next task starts without one.
        _aiAgent.SetTarget(null);
    }
}
