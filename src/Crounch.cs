/*
 * Keeps the agent crouched at its current attack bunker for a time. Unless forceUseDuration is
 * set, OnStart picks the time at random from the config's crouch range, and it enters Hiding when
 * the bunker has a hide pose. OnUpdate succeeds at once if the bunker's pose is None. Otherwise it
 * runs for at least 1 s of summed frame time, then succeeds once duration has passed since
 * OnStart, or fails when the event condition fires.
 */
using UnityEngine;

using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;
using Ixvovik;

[TaskCategory("HFire")]
[TaskDescription("AI进入下蹲状态 持续时间=1秒 + Random.Range(fCrouchTimeMin , fCrouchTimeMax)")]
public class Crounch : HCanInterruptAction
{
    [Tooltip("下蹲时间")] public float duration = 3f;
    [Tooltip("是否强制使用面板上的duration")] public bool forceUseDuration = false;

    float startTime;
    float waitPoseTotalTime = 0;
    
    public override void OnStart()
    {
        base.OnStart();

        if (!forceUseDuration)
        {
            // Float Random.Range between min and max. If the config is missing or min is above
            // max, an error is logged and duration keeps its previous value.
            if (_aiAgent._botAIConfig != null && _aiAgent._botAIConfig.fCrouchTimeMin <= _aiAgent._botAIConfig.fCrouchTimeMax)
            {
                duration = Random.Range(_aiAgent._botAIConfig.fCrouchTimeMin, _aiAgent._botAIConfig.fCrouchTimeMax);
            }
            else
            {
                Log.E("ai config's time error");
            }
        }

        waitPoseTotalTime = 0f;

        startTime = Time.time;
        if (_aiAgent._curAtkBunker != null && _aiAgent._curAtkBunker.hidePoseType != EHiddenPoseType.None)
        {
            _aiAgent.StateMech.SetNextState(AI_STATE.Hiding);
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (_aiAgent._curAtkBunker != null && _aiAgent._curAtkBunker.hidePoseType == EHiddenPoseType.None)
        {
            return TaskStatus.Success;
        }

        base.OnUpdate();

        // This sum is separate from startTime, so with duration 0.5 the task still runs about 1 s
        // before it can succeed, while with duration 3 it ends 3 s after OnStart.
        waitPoseTotalTime += Time.deltaTime;
        if (waitPoseTotalTime <= 1f)
        {
            return TaskStatus.Running;
        }

        if (Time.time - startTime >= duration)
            return TaskStatus.Success;

        if (CheckEventCondition())
        {
            return TaskStatus.Failure;
        }

        return TaskStatus.Running;
    }
    public override void OnEnd()
    {
        base.OnEnd();		
    }
}
