/*
 * Action that throws a grenade at the bunker of a player-controlled target. OnStart needs a
 * target. When that target's agent is an AIPlayer, it checks that the player is not switching
 * bunkers, that the agent can throw a grenade and that the agent has an attack bunker. It then
 * fires the GRENADE skill at the player's current bunker and takes the skill's duration. OnUpdate
 * fails if no throw started, succeeds once the duration has elapsed, and fails on an event before
 * that. OnEnd clears the flag.
 */
using UnityEngine;
using UnityEngine.Events;
using Ixvovik;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("扔手雷,会检测释放条件")]
[TaskCategory("HFire")]
public class ThrowGrenade : HCanInterruptAction
{
    private float _startTime;

    public float _duration = 0.8f;
    private AIPlayer _aiPlayer;

    private bool _isThrowingGrenade;
    private Pawn _target;

    public override void OnStart()
    {
        _isThrowingGrenade = false;
        _target = _aiAgent.Target;
        if (_target == null)
        {
            return;
        }

        // For a non-null target whose agent is not an AIPlayer, this block is skipped. The flag is
        // still set, so the task runs out the last stored _duration and succeeds.
        if (_target.AIAgent is AIPlayer)
        {
            _aiPlayer = _target.AIAgent as AIPlayer;
            if (_aiPlayer == null
                || _aiPlayer.IsInSwitchBunker()
                || !_aiAgent.CanThrowGenade()
                || _aiAgent._curAtkBunker == null)
            {
                Log.D("can't throw grenade due to some reason");
                return;
            }
            // The grenade is aimed at the player's current bunker object, not at the player pawn.
            GameObject target = _aiPlayer._moveInfo.curBunker.gameObject;
            _duration = _aiAgent._weaponManager.UseSkillByType(SARMAMENT_TYPE.GRENADE, target);
        }
        _isThrowingGrenade = true;
        _startTime = Time.time;
    }

    public override TaskStatus OnUpdate()
    {
        if (!_isThrowingGrenade)
        {
            return TaskStatus.Failure;
        }
        // Success is checked before events, so an event arriving after the duration does not turn
        // the result into Failure.
        if (Time.time - _startTime >= _duration)
        {
            return TaskStatus.Success;
        }

        if (CheckEventCondition())
        {
            return TaskStatus.Failure;
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        _isThrowingGrenade = false;
    }
}
