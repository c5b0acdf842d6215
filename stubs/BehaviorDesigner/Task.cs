// Stand-in for BehaviorDesigner.Runtime.Tasks (Behavior Designer plug-in, not available here): task bases, status, attributes, Movement pack.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        protected GameObject gameObject;
        protected Transform transform;
        internal bool awoken, running;

        public Behavior Owner { get; private set; }

        internal void Bind(Behavior owner)
        {
            Owner = owner;
            gameObject = owner.gameObject;
            transform = owner.transform;
        }

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public virtual void OnEnd() { }
        public virtual void OnPause(bool paused) { }
        public virtual void OnDrawGizmos() { }

        protected T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        protected Coroutine StartCoroutine(IEnumerator routine) => Owner.StartCoroutine(routine);
    }

    public abstract class Action : Task { }

    public abstract class Conditional : Task { }

    public class TaskCategoryAttribute : Attribute { public TaskCategoryAttribute(string category) { } }
    public class TaskDescriptionAttribute : Attribute { public TaskDescriptionAttribute(string description) { } }
    public class TaskIconAttribute : Attribute { public TaskIconAttribute(string iconPath) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    public class Wander : Action
    {
        public SharedFloat wanderDistance = 20f;
        NavMeshAgent agent;

        public override TaskStatus OnUpdate()
        {
            if (agent == null) agent = GetComponent<NavMeshAgent>();
            if (agent != null && !agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
            {
                float d = wanderDistance.Value;
                agent.SetDestination(transform.position + new Vector3(UnityEngine.Random.Range(-d, d), 0f, UnityEngine.Random.Range(-d, d)));
            }
            return TaskStatus.Running;
        }
    }

    public static class MovementUtility
    {
        /// <summary>
        /// Draws nothing in this stub, unlike the Movement Pack, which draws the field-of-view cone
        /// in the Scene view.
        /// </summary>
        public static void DrawLineOfSight(Transform transform, Vector3 positionOffset, float fieldOfViewAngle, float angleOffset, float viewDistance, bool usePhysics2D) { }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityAnimator { internal static class Placeholder { } }
namespace BehaviorDesigner.Runtime.Tasks.Unity.Timeline { internal static class Placeholder { } }
