/*
 * While the protected _isMoving flag is false, OnUpdate fails at once; when it is true, OnUpdate
 * calls the base update and stays Running.
 */
using UnityEngine;

using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class MoveToBunker : HCanInterruptAction
{
	protected bool _isMoving = false;

	public override void OnStart()
	{

	}
	
	public override TaskStatus OnUpdate()
	{
		if(!_isMoving)
		{
			return TaskStatus.Failure;
		}
		
		base.OnUpdate();
		
		return TaskStatus.Running;
	}
	
	public override void OnEnd()
	{
		base.OnEnd();
	}
	
}
