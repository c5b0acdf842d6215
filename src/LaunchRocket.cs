/*
 * Fires the rocket skill at the bunker the target player is using. OnStart needs a target with an
 * AIPlayer component that is not switching bunkers, an agent that can launch, and an agent attack
 * bunker. It sets the skill's pre-duration and takes the cast's returned length as _duration.
 * OnUpdate fails if nothing was launched and runs until _duration has passed. It then fails on the
 * event condition and otherwise succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;
using UnityEngine;

[TaskCategory("HFire")]
[TaskDescription("释放火箭筒,会检测释放条件")]
public class LaunchRocket : HCanInterruptAction
{
	[Tooltip("该节点将会持续的时间，如果不能成功发射则立即返回")]
	public float _duration = 2.0f;
    public float _preDuration = 2.0f;

	private GameObject _target;
	private AIPlayer _player;
	private bool _isLaunchRocket;
	private float _startTime;

	public override void OnStart()
	{
		base.OnStart();
		_isLaunchRocket = false;

		if (_aiAgent.Target == null)
			return;

		_target = _aiAgent.Target.gameObject;
		_player = _target.GetComponent<AIPlayer>();

		if(_player == null)
			return;

		if(_player.IsInSwitchBunker() || !_aiAgent.CanLaunchRocket())
			return;

		// Any early return leaves _isLaunchRocket false, so OnUpdate fails on its first tick.
		if (_aiAgent._curAtkBunker == null)
			return;
        _aiAgent._weaponManager.ResetSkillParam(SKILL.SKILL_TYPE.ROCKET, _preDuration);
        // The skill is aimed at the player's current bunker object rather than the player, and its
        // returned length overwrites _duration on each launch.
        _duration = _aiAgent._weaponManager.UseSkillByType(SKILL.SKILL_TYPE.ROCKET, _player._moveInfo.curBunker.gameObject);
		_startTime = Time.time;
		_isLaunchRocket = true;
	}

	public override TaskStatus OnUpdate()
	{	
		if(!_isLaunchRocket)
			return TaskStatus.Failure;

		if(Time.time - _startTime < _duration)
			return TaskStatus.Running;

		if(CheckEventCondition())
			return TaskStatus.Failure;

		return TaskStatus.Success;
	}

	public override void OnEnd ()
	{
		base.OnEnd ();
		_isLaunchRocket = false;
	}
}
