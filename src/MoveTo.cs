/*
 * Behavior task that sends the agent along the NavMesh to its current move bunker. OnStart checks
 * that a bunker is set, that OnMoveStart accepts it and that the owner is alive; it then sets the
 * Move speed and state and starts the path. OnUpdate reports arrival through OnMoveEnd and
 * succeeds, and if any start check failed it returns Failure.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// AI会试图移动到当前设置的目标点上去，通常跟SeekBunker同时使用
/// </summary>
[TaskCategory("HFire")]
[TaskDescription("AI会试图移动到当前设置的目标点上去，通常跟SeekBunker同时使用")]
public class MoveTo : HAction
{
    protected bool isMoving;
    protected WayPoint wayPoint;

    public override void OnStart()
    {
        isMoving = false;

        //以目标位置作为AI需要移动的位置
        if (_aiAgent._curMovBunker == null || !_aiAgent.OnMoveStart(_aiAgent._curMovBunker))
            return;

        if (!_aiAgent.AcOwner.IsAlived)
            return;

        // Assumes the bunker carries a WayPoint component, whose position becomes the destination.
        wayPoint = _aiAgent._curMovBunker.GetComponent<WayPoint>();

        // 跑步动作是否完成
        isMoving = true;

        _aiAgent._botMoveAgent.SetMoveSpeed(_aiAgent.AcOwner.ConfigData.speed2);

        _aiAgent.StateMech.SetNextState(AI_STATE.Move, false);

        _aiAgent._botMoveAgent.MoveTo(wayPoint.GetPosition());
    }

    public override TaskStatus OnUpdate()
    {
        if (!isMoving)
        {
            return TaskStatus.Failure;
        }

        if (_aiAgent._botMoveAgent.IsNavAgentMoveEnd())
        {
            _aiAgent.OnMoveEnd(_aiAgent._curMovBunker);

            return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        isMoving = false;
        // Logs only when the living agent's position index is the last one in the first attack
        // position set of its spawn point.
        if (_aiAgent.AcOwner.IsAlived && _aiAgent.CurrentPositionIndex == _aiAgent.spawnPos.attackPositionSets[0].attackPositions.Length - 1)
        {
            Debug.Log("成功掩护友军！！！任务完成！！！");
        }
    }

}
