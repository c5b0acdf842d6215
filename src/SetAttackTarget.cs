/*
 * Chooses an attack target once at start, using a digit-coded priority from the bot config. It
 * then waits fSeekEnemyTime seconds before returning Success if a target was set, or Failure if
 * none was found.
 */
using Ixvovik;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class SetAttackTarget : HAction
{
    private float _startTime;
    private bool isFindTarget;
    private Pawn _target;
    public int attackPriority = 21;
    public float delay = 3.0f;
    private float _distance = 100.0f;

    public override void OnStart()
	{
        delay = _aiAgent._botAIConfig.fSeekEnemyTime;
        _startTime = Time.time;
        isFindTarget = false;
        attackPriority = _aiAgent._botAIConfig.fAttackPriority;
		// Each decimal digit is tried from left to right, and the first non-null pawn wins: a
		// priority of 21 tries the nearest FriendlyForces first, then the local player.
		string strPriority = attackPriority.ToString();
		int i = 0, max = strPriority.Length;
		for (; i < max; i++)
		{
			char type = strPriority[i];
			_target = GetTargetByType(type);
			if (_target != null)
			{
				_aiAgent.SetTarget(_target);   
                isFindTarget = true;
                break;
            }
		}
	}

	private Pawn GetTargetByType(char type)
	{
        switch (type)
        {
            case '1':
                return Ixvovik.ActorManager.Instance.LocalPlayer;
            case '2':
                return _aiAgent.GetNearnestPawnByType(SPawnType.FriendlyForces);
            case '3':
                return _aiAgent.GetNearnestPawnByType(SPawnType.People);
            case '4':
                return _aiAgent.GetNearnestPawnByType(SPawnType.Hostage);
            case '5':
                return _aiAgent.GetNearnestPawnByType(SPawnType.Informer);
            case '6':
                return _aiAgent.GetNearnestPawnByType(SPawnType.Car_FriendlyForces);
            // Any other digit, such as 0 or 7 to 9, logs an error and returns null, so the loop
            // moves on to the next digit.
            default:
                Ixvovik.Log.E("-------------->>>请配置攻击优先级!!!");
                return null;
        }
	}

    public override void OnEnd()
    {
    }

	public override TaskStatus OnUpdate()
	{
		// The search does not repeat during the wait; delay only postpones the result.
		if (Time.time - _startTime < delay)
		{
			return TaskStatus.Running;
		}
        if (isFindTarget)
        {
            return TaskStatus.Success;
        }
		
        return TaskStatus.Failure;
	}
}
