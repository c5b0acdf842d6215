/*
 * Behavior task that moves the agent to an attack position held in a blackboard variable. OnStart
 * stops any current movement and then moves only if the agent can both reserve the position and
 * start a move to it. OnUpdate succeeds on NavMesh arrival. OnEnd stops the agent, returns it to
 * Idle, clears invincibility and turns the agent to the position's facing.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;
using BehaviorDesigner.Runtime;
using Ixvovik;
using UnityEngine.AI;
/// <summary>
/// 根据ShareObject的设置目标移动点,佣兵用来移动到指定的位置
/// </summary>
[TaskCategory("HFire")]
[TaskDescription("根据ShareObject设置目标移动点,佣兵用来移动到指定的位置")]
public class MoveToAttackPos : HAction
{
    [Tooltip("黑板变量 目的攻击位置")]
    public SharedGameObject attackPos;

    protected bool isMoving;
    protected WayPoint targetWayPoint;
    protected AIAttackPosition pos;


    public override void OnStart()
    {
        isMoving = false;

        // Stopping first means a failed start leaves the agent standing instead of still following
        // an earlier path.
        _aiAgent._botMoveAgent.StopMove();

        if (attackPos.Value != null)
        {
            //以目标位置作为AI需要移动的位置
            pos = attackPos.Value.GetComponent<AIAttackPosition>();

            //AI需要尝试移动到pos上去，可能占用失败（僵尸无掩体需求，不会发生）
            if (_aiAgent.OnWillOccupyBunker(pos) && _aiAgent.OnMoveStart(pos))
            {
                targetWayPoint = pos;

                _aiAgent._botMoveAgent.MoveTo(pos.GetPosition());

                // 跑步动作是否完成
                isMoving = true;

                _aiAgent.StateMech.SetNextState(AI_STATE.Move, false);
            }
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (!isMoving)
        {
            return TaskStatus.Failure;
        }

        if (_aiAgent._botMoveAgent.IsNavAgentMoveEnd())
        {
            // Arrival is reported for the agent's current move bunker, not for pos directly.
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

        if (_aiAgent.AcOwner.IsInvincible)
        {
            _aiAgent.AcOwner.SetInvincible(false, 100);
        }
        // This runs only when an attack position was resolved, and the agent then faces the way
        // that position's transform points.
        if (pos != null)
            _aiAgent.cachedTr.rotation = pos.transform.rotation;
    }
}
