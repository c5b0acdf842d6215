/*
 * Sends the agent fleeing to the nearest child of its flee-points root. OnStart chooses that point
 * and starts the move in the Flee state. OnUpdate checks only life and distance: within 1 unit of
 * the point it sets Idle, calls OnRetreatSuccess and returns Success.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;


[TaskDescription("寻找并跑向撤退点")]
[TaskCategory("HFire")]
public class SeekRetreatPoints : HAction
{
    [Tooltip("是否随机选择撤退点,默认选择配置的第一个点")]
    public bool isRandomPoint;

    public Transform retreatPointsRoot;

    private Transform targetPoint;

	public override void OnStart()
	{
        if (!_aiAgent.AcOwner.IsAlived)
        {
            return;
        }
        
        retreatPointsRoot = _aiAgent.GetFleePoints().transform;

        if (retreatPointsRoot.childCount == 0)
        {
            Debug.LogError("逃跑点没有配置！！！");
            return;
        }

        float leastDis = float.MaxValue;
        Transform nearestPoint = null;
        for (int i = 0; i < retreatPointsRoot.childCount; i++)
        {
            Transform point = retreatPointsRoot.GetChild(i);
            float dis = Vector3.Distance(_aiAgent.cachedTr.position, point.position);
            // The comparison is strict, so when distances are equal the earlier child is kept.
            if (dis < leastDis)
            {
                leastDis = dis;
                nearestPoint = point;
            }
        }

        if (nearestPoint == null)
        {
            Debug.Log("point not found!!!");
        }

        targetPoint = nearestPoint;

        _aiAgent.StateMech.SetNextState(AI_STATE.Flee, false);
        _aiAgent._botMoveAgent.MoveTo(targetPoint.position);
    }

	public override TaskStatus OnUpdate()
	{
        // This check must stay ahead of the distance test, because OnStart returns before
        // assigning targetPoint when the owner is dead.
        if (!_aiAgent.AcOwner.IsAlived)
        {
            return TaskStatus.Failure;
        }

        // This uses full 3D distance, so any height difference counts toward the 1-unit radius.
        if ((transform.position - targetPoint.position).magnitude <= 1.0f && _aiAgent.AcOwner.IsAlived)
        {
            _aiAgent.StateMech.SetNextState(AI_STATE.Idle, false);
            //撤退成功
            _aiAgent.OnRetreatSuccess();

            return TaskStatus.Success;
        }

       return TaskStatus.Running;
	}
}
