/*
 * Vehicle variant of the attack-position move that follows a destination which may itself move.
 * OnStart skips the reservation and the OnMoveStart check and starts moving straight away.
 * OnUpdate re-issues the destination only every half second and not while crossing an off-mesh
 * link, then checks for arrival. OnEnd replaces the base version without calling it and always
 * reports the move end for the current bunker.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Ixvovik;
using UnityEngine.AI;
/// <summary>
/// 适用于载具的MoveToAttackPos
/// </summary>
public class MoveToAttackPos_vehicle : MoveToAttackPos
{
    protected NavMeshAgent _navAgent;
    protected float _startTime;
    private float _refreshAttackPointInterval = 0.5f;   //随时刷新目标位置的时间间隔

    public override void OnAwake()
    {
        base.OnAwake();
        _navAgent = _aiAgent._botMoveAgent.NavAgent;
    }

    public override void OnStart()
    {
        isMoving = false;

        _aiAgent._botMoveAgent.StopMove();

        if (attackPos.Value != null)
        {
            //以目标位置作为AI需要移动的位置
            pos = attackPos.Value.GetComponent<AIAttackPosition>();
            targetWayPoint = pos;
            isMoving = true;
            _startTime = Time.time;

            _aiAgent.StateMech.SetNextState(AI_STATE.Move, false);
            _aiAgent._botMoveAgent.MoveTo(pos.GetPosition());
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (!isMoving)
        {
            return TaskStatus.Failure;
        }

        // Throttle example: if the timer started at t = 10.0, an update at 10.2 just returns
        // Running, and the first update at 10.5 or later resets the timer and re-paths.
        if (Time.time - _startTime < _refreshAttackPointInterval)
            return TaskStatus.Running;

        _startTime = Time.time;

        // While on an off-mesh link, no new path is issued and the arrival check waits for the
        // next interval.
        if (_navAgent.isOnOffMeshLink)
        {
            return TaskStatus.Running;
        }

        _aiAgent._botMoveAgent.MoveTo(pos.GetPosition());

        if (_aiAgent._botMoveAgent.IsNavAgentMoveEnd())
        {
            _aiAgent.OnMoveEnd(_aiAgent._curMovBunker);

            return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        _aiAgent._botMoveAgent.StopMove();
        isMoving = false;
        _aiAgent.StateMech.SetNextState(AI_STATE.Idle, false);
        _aiAgent.OnMoveEnd(_aiAgent._curMovBunker);
    }
}
