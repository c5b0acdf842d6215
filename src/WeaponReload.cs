/*
 * Action that reloads the AI's weapon on start and waits for the reload time that Reload returns.
 * The task fails on an event during the reload and succeeds when the time is up.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("AI换弹，时间取决去武器换弹时长")]
[TaskCategory("HFire")]
public class WeaponReload : HCanInterruptAction
{
    private float _duration;
    private float _startTime;
    private bool _isReloading;

    public override void OnStart()
    {
        base.OnStart();

        _isReloading = false;
        _duration = _aiAgent.Reload();
        // A non-positive reload time leaves the flag false, and OnUpdate then succeeds at once.
        if (_duration <= 0)
        {
            return;
        }
        _startTime = Time.time;
        _isReloading = true;
    }

    public override TaskStatus OnUpdate()
    {
        if (!_isReloading)
        {
            return TaskStatus.Success;
        }
        base.OnUpdate();
        // Events are only checked while reloading. Once the time has passed, the task succeeds
        // regardless.
        if (Time.time - _startTime < _duration)
        {
            if (CheckEventCondition())
            {
                return TaskStatus.Failure;
            }
            return TaskStatus.Running;
        }

        return TaskStatus.Success;
    }
}
