/*
 * Behavior task that turns the agent to a fixed orientation. The goal comes from a shared
 * transform's forward direction or, when no transform is set, from shared Euler angles. It is
 * computed once in OnStart, and OnUpdate steps toward it and succeeds within rotationEpsilon
 * degrees.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
/// <summary>
/// 根据设置的共享变量，旋转到某个朝向
/// </summary>
[TaskCategory("HFire")]
[TaskDescription("根据设置的共享变量，旋转到某个朝向")]
public class RotateTowards : HAction
{
    public float rotationEpsilon = 0.5f;

    /// <summary>
    /// Degrees per update; it must be set above zero on the node, since a zero step never changes
    /// the rotation.
    /// </summary>
    public float maxLookAtRotationDelta;

    public SharedTransform targetTransform;

    public SharedVector3 targetRotation;

    private Quaternion rotation;

    public override void OnStart()
    {
        if ((targetTransform == null || targetTransform.Value == null) && targetRotation == null)
            return;

        if (targetTransform == null || targetTransform.Value == null)
        {
            rotation = Quaternion.Euler(targetRotation.Value);
        }
        else
        {
            // Only the forward direction is used, so the goal keeps world up and drops any roll of
            // the target.
            rotation = Quaternion.LookRotation(targetTransform.Value.forward);
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (Quaternion.Angle(transform.rotation, rotation) < rotationEpsilon)
        {
            return TaskStatus.Success;
        }

        transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, maxLookAtRotationDelta);

        return TaskStatus.Running;
    }
}
