/*
 * Moves the agent to its current bunker using escalating movement styles. OnStart begins the nav
 * move if the bunker is accepted. Each OnUpdate returns Success on arrival; otherwise it advances
 * curMoveType from Default to StealthyMove to RollMove as two of the agent's event timers trigger,
 * and in RollMove it starts and ends roll animations on a timer. OnStart does not reset
 * curMoveType or isRolling, so a new run continues in the style the last run reached.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;


[TaskDescription("Move实现为带特殊动作的移动，当在移动过程中玩家有瞄准该目标时，变化移动动画，如果攻击该目标，则变为滚动移动")]
[TaskCategory("HFire")]
public class Move : HAction
{
    public enum EMoveType
    {
        Default,
        StealthyMove,
        RollMove
    }

    protected bool isMoving;
    protected WayPoint targetPoint;

    protected EMoveType curMoveType;
    protected bool isRolling;
    protected float startTime;

    protected float startRollAnimTime;

    [Tooltip("滚动动画时间")]
    public float rollAnimTime = 0.6f;
    [Tooltip("最小滚动时间间隔")]
    public float rollInterval = 1.5f;
    [Tooltip("滚动几率")]
    public float rollProbability = 1.0f;
    [Tooltip("最小滚动距离")]
    public float rollMinDist;

    public override void OnStart()
    {
        // The move starts only when a bunker is set and OnMoveStart accepts it.
        if (_aiAgent._curMovBunker == null || !_aiAgent.OnMoveStart(_aiAgent._curMovBunker))
        {
            return;
        }

        targetPoint = _aiAgent._curMovBunker;
        _aiAgent._botMoveAgent.MoveTo(targetPoint.GetPosition());

        _aiAgent.StateMech.SetNextState(AI_STATE.Move, false);
        isMoving = true;
        // startTime first marks the start of the move and is later reset at each roll, so
        // rollInterval counts from whichever happened last.
        startTime = Time.time;       
    }

    public override TaskStatus OnUpdate()
    {
        if (!isMoving)
        {
            return TaskStatus.Failure;
        }

        // Arrival is tested before the style logic, so no roll starts on the arrival tick.
        if (_aiAgent._botMoveAgent.IsNavAgentMoveEnd())
        {
            return TaskStatus.Success;
        }

        switch (curMoveType)
        {
            case EMoveType.Default:
                HEventTimer stealthyMoveTimer = _aiAgent._evtTimers[3];
                if (stealthyMoveTimer.isWillTrigger())
                {
                    curMoveType = EMoveType.StealthyMove;
                    _aiAgent.StateMech.SetNextState(AI_STATE.SteathyMove, false);
                }
                break;
            case EMoveType.StealthyMove:
                HEventTimer rollMoveTimer = _aiAgent._evtTimers[1];
                if (rollMoveTimer.isWillTrigger())
                {
                    curMoveType = EMoveType.RollMove;
                    // Switching to RollMove keeps the SteathyMove state; the RollMove state is set
                    // only when a roll actually starts.
                    _aiAgent.StateMech.SetNextState(AI_STATE.SteathyMove, false);
                }
                break;
            case EMoveType.RollMove:
                if (isRolling && Time.time - startRollAnimTime > rollAnimTime)
                {
                    RollAnimEnd();
                }
                // All three conditions must hold: more than rollInterval since startTime, a random
                // roll below rollProbability, and a distance to the bunker above rollMinDist. The
                // distance is compared squared to avoid a square root, so a rollMinDist of 2 needs
                // a squared distance above 4.
                if (Time.time - startTime > rollInterval &&
                    Random.Range(0.0f, 1.0f) < rollProbability &&
                    Vector3.SqrMagnitude((targetPoint.GetPosition() - transform.position)) > rollMinDist * rollMinDist)
                {
                    startTime = Time.time;
                    RollAnimStart();
                }
                break;
            default:
                break;
        }

        return TaskStatus.Running;
    }

    private void RollAnimStart()
    {
        // Prevents restarting a roll that is already in progress.
        if (isRolling)
        {
            return;
        }
        _aiAgent.StateMech.SetNextState(AI_STATE.RollMove, false);
        isRolling = true;
        startRollAnimTime = Time.time;
    }

    private void RollAnimEnd()
    {
        if (!isRolling)
        {
            return;
        }
        _aiAgent.StateMech.SetNextState(AI_STATE.Move, false);
        isRolling = false;
    }

    public override void OnEnd()
    {
        // Only the state is reset here; the nav agent is not stopped.
        _aiAgent.StateMech.SetNextState(AI_STATE.Idle, false);
    }
}
