/*
 * Waits for the bot config's fAimingDelay in seconds and then succeeds; the delay is read in each
 * OnStart. A zero or negative delay succeeds on the first tick.
 */
using UnityEngine;

using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class DelayAiming : HAction
{
    float startTime;
    float duration = 3.0f;
	
	public override void OnStart()
	{
		startTime = Time.time;
		duration = _aiAgent._botAIConfig.fAimingDelay;
	}

    public override TaskStatus OnUpdate()
    {
	    if(Time.time - startTime >= duration)
		    return TaskStatus.Success;
        return TaskStatus.Running;
    }
	
}
