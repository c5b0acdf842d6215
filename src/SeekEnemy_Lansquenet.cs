/*
 * Action that puts the agent into Aim and searches for an enemy when it starts. A found Pawn
 * becomes both the agent's target and the master weapon's target. OnUpdate runs for duration
 * seconds, then succeeds if a target was found and fails otherwise.
 */
using UnityEngine;
using Ixvovik;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("HFire")]
public class SeekEnemy_Lansquenet : HCanInterruptAction
{
    public float duration = 1;
    private bool isFindTarget;
    private float startTime;
    public override void OnStart()
    {
        base.OnStart();

        isFindTarget = false;
        // Aim is requested before the search, so the state changes even when no enemy is found.
        _aiAgent.StateMech.SetNextState(AI_STATE.Aim, false);
        // A result that is not a Pawn becomes null through "as" and is treated as no target.
        Pawn target = _aiAgent.SeekEnemy() as Pawn;
        if (target != null)
        {
            _aiAgent.SetTarget((target));
            _aiAgent._weaponManager.MasterWeapon.SetTarget(target.gameObject);
            isFindTarget = true;
        }

        startTime = Time.time;

    }
    public override TaskStatus OnUpdate()
    {

        // No event check here, so the task always runs its full duration before reporting.
        if (Time.time - startTime < duration)
        {
            return TaskStatus.Running;
        }
        if (isFindTarget)
        {
            return TaskStatus.Success;

        }
        else
        {
            return TaskStatus.Failure;
        }

    }

    public override void OnEnd()
    {
        base.OnEnd();
    }
}
