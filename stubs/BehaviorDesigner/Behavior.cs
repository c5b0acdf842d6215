// Stand-in for BehaviorDesigner.Runtime (Behavior Designer plug-in, not available here): shared variables and a tree running its tasks in sequence.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable { }

    public abstract class SharedVariable<T> : SharedVariable
    {
        public T Value { get; set; }
        public override string ToString() => Value == null ? "null" : Value.ToString();
    }

    public class SharedFloat : SharedVariable<float> { public static implicit operator SharedFloat(float value) => new SharedFloat { Value = value }; }
    /// <summary>
    /// Only SharedFloat converts implicitly from its value here. In the plug-in, SharedInt,
    /// SharedVector3, SharedGameObject and SharedTransform also convert implicitly from their value
    /// types.
    /// </summary>
    public class SharedInt : SharedVariable<int> { }
    public class SharedVector3 : SharedVariable<Vector3> { }
    public class SharedGameObject : SharedVariable<GameObject> { }
    public class SharedTransform : SharedVariable<Transform> { }

    public abstract class Behavior : MonoBehaviour
    {
        readonly List<Task> tasks = new List<Task>();
        int index;
        bool paused, begun;

        public bool StartWhenEnabled { get; set; } = true;
        public bool PauseWhenDisabled { get; set; }
        public bool RestartWhenComplete { get; set; }
        public TaskStatus ExecutionStatus { get; private set; }

        public void AddTask(Task task)
        {
            tasks.Add(task);
            if (ExecutionStatus == TaskStatus.Running) Awaken(task);
        }

        public void EnableBehavior()
        {
            if (paused)
            {
                paused = false;
                if (index < tasks.Count && tasks[index].running) tasks[index].OnPause(false);
                return;
            }
            if (ExecutionStatus == TaskStatus.Running) return;
            ExecutionStatus = TaskStatus.Running;
            index = 0;
            foreach (var t in tasks.ToArray()) Awaken(t);
        }

        public void DisableBehavior(bool pause = false)
        {
            if (ExecutionStatus != TaskStatus.Running) return;
            var current = index < tasks.Count && tasks[index].running ? tasks[index] : null;
            if (pause)
            {
                if (!paused) { paused = true; current?.OnPause(true); }
                return;
            }
            paused = false;
            ExecutionStatus = TaskStatus.Inactive;
            if (current != null) { current.running = false; current.OnEnd(); }
        }

        void Awaken(Task task)
        {
            task.Bind(this);
            for (var type = task.GetType(); type != null; type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(SharedVariable).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.GetValue(task) == null)
                        f.SetValue(task, Activator.CreateInstance(f.FieldType));
            if (!task.awoken) { task.awoken = true; task.OnAwake(); }
        }

        void Start()
        {
            begun = true;
            if (StartWhenEnabled) EnableBehavior();
        }

        void OnEnable()
        {
            if (begun && StartWhenEnabled) EnableBehavior();
        }

        void OnDisable() => DisableBehavior(PauseWhenDisabled);

        /// <summary>
        /// This stub runs a flat list as one sequence: each task starts, updates until it stops
        /// returning Running, then ends, and any non-success ends the behavior. The plug-in instead
        /// runs a tree of tasks from a root.
        /// </summary>
        void Update()
        {
            for (int steps = 0; steps <= tasks.Count && ExecutionStatus == TaskStatus.Running && !paused && index < tasks.Count; steps++)
            {
                var task = tasks[index];
                if (!task.running) { task.running = true; task.OnStart(); }
                var status = task.OnUpdate();
                if (status == TaskStatus.Running || paused || ExecutionStatus != TaskStatus.Running || tasks.Count <= index || tasks[index] != task) return;
                task.running = false;
                task.OnEnd();
                if (status == TaskStatus.Success && ++index < tasks.Count) continue;
                ExecutionStatus = status == TaskStatus.Success ? TaskStatus.Success : TaskStatus.Failure;
                if (RestartWhenComplete) { ExecutionStatus = TaskStatus.Running; index = 0; }
                return;
            }
        }
    }

    public class BehaviorTree : Behavior { }
}
