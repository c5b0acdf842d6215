/*
 * Action that throws a car at the current target through the COUNTERSNIPE skill. OnStart requires
 * a target whose AIAgent exists and an agent for which CanThrowCar holds. It then takes the
 * skill's returned duration and marks the throw as started. OnUpdate fails if no throw started,
 * otherwise runs until that duration has elapsed and succeeds. OnEnd clears the flag.
 */
using UnityEngine;
using Ixvovik;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("扔车,会检测释放条件")]
[TaskCategory("HFire")]
public class ThrowCar : HCanInterruptAction
{
    private float _startTime;

    public float _duration = 0.8f;
    private Ixvovik.AIAgent _aiPlayer;

    private bool _isThrowingCar;
    private Pawn _target;

    public override void OnStart()
    {
        _isThrowingCar = false;
        _target = _aiAgent.Target;
        if (_target == null)
        {
            return;
        }

        // The skill is aimed at the game object of the target's own AI agent rather than at the
        // pawn.
        _aiPlayer = _target.AIAgent;
        if (_aiPlayer == null
            || !_aiAgent.CanThrowCar())
        {
            Log.D("can't throw grenade due to some reason");
            return;
        }
        // The skill's return value replaces the inspector _duration for this run and stays in the
        // field afterwards.
        _duration = _aiAgent._weaponManager.UseSkillByType(SARMAMENT_TYPE.COUNTERSNIPE, _aiPlayer.gameObject);
        _isThrowingCar = true;
        _startTime = Time.time;
    }

    public override TaskStatus OnUpdate()
    {
        if (!_isThrowingCar)
        {
            return TaskStatus.Failure;
        }
        // No event check, so once the throw starts it always runs to its duration.
        if (Time.time - _startTime >= _duration)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        _isThrowingCar = false;
    }
}
