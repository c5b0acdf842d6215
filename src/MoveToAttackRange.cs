/*
 * Walks toward the target's position, sampled once at start, and stops Distance units short by
 * setting the nav stopping distance, which is not restored afterward. On arrival it passes the
 * current bunker to OnMoveEnd and returns Success.
 */
using Ixvovik;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;


public class MoveToAttackRange : HAction
{
    [Tooltip("攻击距离")]
	public float Distance = 3.0f;
	public override void OnStart()
	{
        _aiAgent.StateMech.SetNextState(AI_STATE.Move, false);
        _aiAgent._botMoveAgent.NavmeshStoppingDistance = Distance;
        _aiAgent._botMoveAgent.MoveTo(_aiAgent.Target.transform.position);
    }

	public override TaskStatus OnUpdate()
	{
        if (_aiAgent._botMoveAgent.IsNavAgentMoveEnd())
        {
            _aiAgent.OnMoveEnd(_aiAgent._curMovBunker);
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
	}
}
