/*
 * Multiplies the current move speed once by the config's fRunSpeedUp, for example 3 × 1.5 = 4.5,
 * and returns Success after time seconds. Nothing in this task restores the old speed.
 */
using Ixvovik;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;


public class SpeedUp : HAction
{
	public float speedUp;
	private float _startTime;
    public float time = 0.1f;
	public override void OnStart()
	{
        speedUp = _aiAgent._botAIConfig.fRunSpeedUp;
		_startTime = Time.time;
        _aiAgent._botMoveAgent.SetMoveSpeed(_aiAgent._botMoveAgent.CurrentMoveSpeed * speedUp);
	}

	public override TaskStatus OnUpdate()
	{
		if (Time.time - _startTime >= time)
		{
			return TaskStatus.Success;
        }
        return TaskStatus.Running;
	}
}
