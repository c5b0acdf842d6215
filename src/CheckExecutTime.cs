/*
 * Records the start time and the config's fExecutTime, then keeps running until that many seconds
 * have passed and succeeds.
 */
using UnityEngine;
using Ixvovik;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class CheckExecutTime : HConditional {

    float _startTime;
    float _time;
    public override void OnStart() {
        _startTime = Time.time;
        _time = _aiAgent._botAIConfig.fExecutTime;
    }

    public override TaskStatus OnUpdate() {
        if(Time.time - _startTime >= _time) {
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }
}
