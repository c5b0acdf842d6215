/*
 * Behavior task that turns the agent on the horizontal plane toward its current move bunker before
 * moving. OnStart computes the goal rotation once from the bunker's WayPoint and switches to the
 * RotatAniamtion state. OnUpdate steps toward that rotation and succeeds within rotationEpsilon
 * degrees.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;
/// <summary>
/// AI移动前转向目标点，通常在SeekBunker和MoveTo前使用
/// </summary>
[TaskCategory("HFire")]
[TaskDescription("AI移动前转向使，通常跟SeekBunker和MoveTo前使用")]
public class RotateAnimation : HAction
{
    [Tooltip("转向目标")]
    protected WayPoint wayPoint;

    [Tooltip("")]
    public float rotationEpsilon = 0.3f;

    [Tooltip("转向速度")]
    public float maxLookAtRotationDelta = 20f;


    private Quaternion rotation;
    private bool isRotating;

    public override void OnStart()
    {
        base.OnStart();
        isRotating = false;

        // Requires _curMovBunker to be set and to carry a WayPoint.
        wayPoint = _aiAgent._curMovBunker.GetComponent<WayPoint>();

        Vector3 dir  = wayPoint.GetPosition() - transform.position;
        // Dropping the height difference limits the turn to yaw.
        dir.y = 0;
        rotation = Quaternion.LookRotation(dir);
    

        isRotating = true;

        _aiAgent.StateMech.SetNextState(AI_STATE.RotatAniamtion, false);
    }

    public override TaskStatus OnUpdate()
    {
        float deviaAngle = Quaternion.Angle(transform.rotation, rotation);
        if (deviaAngle < rotationEpsilon)
        {
            return TaskStatus.Success;
        }

        // Turns at most maxLookAtRotationDelta degrees per update, not scaled by frame time.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, maxLookAtRotationDelta);

        return TaskStatus.Running;
    }
}
