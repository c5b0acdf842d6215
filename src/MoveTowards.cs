/*
 * Behavior task that slides the agent's transform straight to its current move bunker, without
 * pathfinding. OnStart reads the bunker's WayPoint position and the owner's configured speed.
 * OnUpdate moves toward that point each frame and, once close enough, reports OnMoveEnd and
 * succeeds.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;
using BehaviorDesigner.Runtime;

/// <summary>
/// 根据ShareObject的设置目标移动点,佣兵用来移动到指定的位置
/// </summary>
[TaskCategory("HFire")]
[TaskDescription("根据ShareObject设置目标移动点,佣兵用来移动到指定的位置")]
public class MoveTowards : HAction
{
    [Tooltip("黑板变量 目的攻击位置")]
    public float arriveDistance = 0.1f;

    protected Vector3 targetPos;

    protected WayPoint wayPointTarget;

    private bool isMoving;

    protected float speed = 2f;


    public override void OnStart()
    {
        isMoving = false;

        if (_aiAgent._curMovBunker == null)
            return;

        wayPointTarget = _aiAgent._curMovBunker.GetComponent<WayPoint>();
        if (wayPointTarget != null)
        {
            targetPos = wayPointTarget.GetPosition();
        }

        speed = _aiAgent.AcOwner.ConfigData.speed;

        isMoving = true;
    }

    public override TaskStatus OnUpdate()
    {
        if (!isMoving)
            return TaskStatus.Failure;

        // arriveDistance is compared with the squared distance, so the default 0.1 means arriving
        // within about 0.32 units.
        if (Vector3.SqrMagnitude(transform.position - targetPos) < arriveDistance)
        {
            _aiAgent.OnMoveEnd(_aiAgent._curMovBunker);
            return TaskStatus.Success;
        }

        // The step scales with frame time: with speed 2 and a 0.02 s frame it is 0.04 units, and
        // MoveTowards never overshoots the target.
        transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        isMoving = false;
    }
}
