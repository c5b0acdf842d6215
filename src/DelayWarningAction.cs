/*
 * Waits for the bot config's fGuardDelay in seconds, read in each OnStart, then succeeds; it never
 * fails.
 */
using UnityEngine;

using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class DelayWarningAction : HAction
{
    float duration, startTime;
	
	public override void OnStart()
	{
		startTime = Time.time;
		duration = _aiAgent._botAIConfig.fGuardDelay;		
    }
	
	public override TaskStatus OnUpdate()
	{
		if(Time.time - startTime >= duration)
			return TaskStatus.Success;
			
		return TaskStatus.Running;
	}
}
