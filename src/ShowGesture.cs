/*
 * Moves the agent's state machine into a gesture state chosen by _gestureType, waits that
 * gesture's length, then succeeds; ending the task always returns the agent to Idle.
 */
using UnityEngine;
using Ixvovik;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("非常骚的手势")]
[TaskCategory("HFire")]
public class ShowGesture : HAction {

	private float _startTime = 0.0f;
	private float _duration = 3.0f;

    /// <summary>
    /// Returns the wait in seconds: 1.7 for Look, 1.0 for Roger, and 1.0 without any state change
    /// for other types.
    /// </summary>
    public float OnAnimStart() {
        if (_aiAgent._gestureType == GestureType.Look) {
            _aiAgent.StateMech.SetNextState(AI_STATE.Gesture);
            return 1.7f;
        } else if(_aiAgent._gestureType == GestureType.Roger) {
            _aiAgent.StateMech.SetNextState(AI_STATE.Roger);
            return 1.0f;
        } else {
        	return 1.0f;
        }
    }

    public void OnAnimEnd() {        
        _aiAgent.StateMech.SetNextState(AI_STATE.Idle);
    }

    public override void OnEnd() {
        OnAnimEnd();
    }

    public override void OnStart() {
        _startTime = Time.time;
        _duration = OnAnimStart();
    }

    public override TaskStatus OnUpdate() {

        if (Time.time - _startTime >= _duration) {
            return TaskStatus.Success;
        } else {
            return TaskStatus.Running;
        }
    }
}
