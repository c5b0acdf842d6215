/*
 * Wanders with the base Wander task until an OnAttackStart event arrives. OnStart sets the Walk
 * state and registers the listener. The callback only sets a flag, and the next OnUpdate
 * unregisters the listener and returns Success.
 */
using Ixvovik;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

	public class MWander : BehaviorDesigner.Runtime.Tasks.Movement.Wander
	{
        private bool _startFight = false;
        public override void OnStart()
        {
            _startFight = false;
            gameObject.GetComponent<ActionController>()._aiAgent.StateMech.SetNextState(AI_STATE.Walk, false);

            EventDispatcher.RegEvent(EventKeys.OnAttackStart.ToString(), OnAttackStartEvent);
        }

        private object[] OnAttackStartEvent(bool hasCallBack, object[] options)
        {
            _startFight = true;
            return null;
        }

        public override TaskStatus OnUpdate()
        {
            if (_startFight)
            {
                // The listener is removed only here, on the tick that sees the event.
                EventDispatcher.UnRegEvent(EventKeys.OnAttackStart.ToString(), OnAttackStartEvent);
                return TaskStatus.Success;
            }
            return base.OnUpdate();
        }
}
