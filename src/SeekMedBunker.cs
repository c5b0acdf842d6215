/*
 * Timed action gated by a found flag that OnStart and OnEnd both clear. OnUpdate fails at once
 * while the flag is unset. Otherwise it succeeds when duration seconds have passed since
 * startTime, keeps running while CheckEventCondition reports nothing, and fails when it does.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class SeekMedBunker : HCanInterruptAction
{
    public float duration = 0.4f;

    private bool _isFindBunker;
    private float startTime;
    public override void OnAwake()
    {
        base.OnAwake();
    }
    public override void OnStart()
    {
        base.OnStart();
        _isFindBunker = false;
    }
    public override TaskStatus OnUpdate()
    {
        if (!_isFindBunker)
            return TaskStatus.Failure;

        base.OnUpdate();
        // The time check comes before the event check, so once the duration is reached, a pending
        // event no longer causes failure.
        if ((Time.time - startTime) >= duration)
            return TaskStatus.Success;

        if (!CheckEventCondition())
            return TaskStatus.Running;

       return TaskStatus.Failure;
    }

    public override void OnEnd()
    {
        base.OnEnd();
        _isFindBunker = false;
    }
}
