/*
 * Behavior task that turns the agent on the horizontal plane to face its current Target. OnStart
 * fixes the goal rotation once from the Target's position, so a Target that moves afterwards is
 * not followed. OnUpdate then steps toward that rotation each tick and succeeds once within
 * rotationEpsilon degrees.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;

namespace Ixvovik
{
    /// <summary>
    /// 转向玩家，以节点上配置的速度maxLookAtRotationDelta 弧度
    /// </summary>
    [TaskCategory("HFire")]
    [TaskDescription("转向玩家，以节点上配置的速度maxLookAtRotationDelta 弧度")]
    public class RotateToTarget : HAction
    {
        [Tooltip("强制转向玩家")]
        public bool forceLocalPlayer;

        [Tooltip("转向的最小角度偏差")]
        public float rotationEpsilon = 0.1f;

        [Tooltip("转向速度")]
        public float maxLookAtRotationDelta = 20f;


        private Quaternion rotation;
        private bool isRotating;

        public override void OnStart()
        {
            base.OnStart();
            isRotating = false;

            if (_aiAgent.Target != null)
            {
                Vector3 dir = _aiAgent.Target.cachedTr.position - transform.position;
                // Dropping the height difference keeps the turn to yaw only, so a Target above or
                // below the agent does not tilt it.
                dir.y = 0;
                rotation = Quaternion.LookRotation(dir);

                isRotating = true;
            }

            if (_aiAgent.IsExecutioner)
            {
                _aiAgent.TriggerResetAni = false;
            }
        }

        public override TaskStatus OnUpdate()
        {
            // Without a Target at start there is no goal rotation, so the task fails at once.
            if (!isRotating)
            {
                return TaskStatus.Failure;
            }

            base.OnUpdate();

            if (Quaternion.Angle(transform.rotation, rotation) < rotationEpsilon)
            {
                return TaskStatus.Success;
            }

            // Steps at most maxLookAtRotationDelta degrees per update, regardless of frame time; a
            // 90-degree turn with the default 20 reaches the goal on the fifth rotating update,
            // and the next update succeeds.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, maxLookAtRotationDelta);

            return TaskStatus.Running;
        }
    }
}
