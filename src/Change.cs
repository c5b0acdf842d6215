/*
 * Transforms the boss: for an AIBoss_Eye agent it plays the die effect and cross-fades to the
 * Change animation, then returns Success after duration seconds (2 by default). OnEnd deactivates
 * the agent's game object for every agent type, not only the eye boss.
 */
using UnityEngine;

/// <summary>
/// Boss变身
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("Boss变身")]
[BehaviorDesigner.Runtime.Tasks.TaskCategory("HFire")]
public class Change : HAction
{
    public float duration = 2;
    private float _startStageTime;
    
    public override void OnStart()
    {
        _startStageTime = UnityEngine.Time.time;

        if (_aiAgent is AIBoss_Eye)
        {
            (_aiAgent as AIBoss_Eye).PlayDieEffect();

            _aiAgent.AniAgent.CrossFade("Base.Change.Default", 0.1f);
        }
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        if (UnityEngine.Time.time - _startStageTime < duration)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
        }

        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }

    public override void OnEnd()
    {
        base.OnEnd();
        
        _aiAgent.gameObject.SetActive(false);
    }
}
