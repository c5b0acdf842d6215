/*
 * Boss action that, on start, uses skill type 15 through the weapon manager against the target
 * agent's game object, then runs until the returned duration has passed and succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

[TaskDescription("Boss技能:重踩践踏")]
[TaskCategory("HFire")]
public class Stomp : HAction
{
    private AIAgent _aiPlayer;
    public float _duration = 0.8f;
    private float startTime = 1f;

    public override void OnStart()
    {
        startTime = Time.time;        
        // A target must exist at start, since its agent is read immediately.
        _aiPlayer = _aiAgent.Target.AIAgent;
        _duration = _aiAgent._weaponManager.UseSkillByType(15, _aiPlayer.gameObject);
    }

    public override TaskStatus OnUpdate()
    {

        if (Time.time - startTime >= _duration)
        {
            return TaskStatus.Success;
        }        
       
        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
    }    
}
