/*
 * Plays a before- or after-attack shot animation matching the hide pose of the agent's attack
 * bunker. It then stays Running for that animation's length.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


public class PlayAnimationBySelectedType : HAction
{
    public AnimationType _type;
    private float _delay;
    private float _startTime;

	public override void OnStart()
	{
        if (_type != AnimationType.None)
        {
            if (_aiAgent._curAtkBunker != null)
            {
                EHiddenPoseType poseType = _aiAgent._curAtkBunker.hidePoseType;
                // The state name and the length key are both built from the enum names; for
                // Before_Attack with pose Crouch_L they are "Base.Shot.Crouch_L_Before" and
                // "Before_Attack_Crouch_L".
                string aniStr = string.Format(_type == AnimationType.Before_Attack ? "Base.Shot.{0}_Before" : "Base.Shot.{0}_After", poseType.ToString());
                _delay = _aiAgent.AniAgent.GetPlayTimeLength(string.Format("{0}_{1}", _type.ToString(),poseType.ToString()));
                _aiAgent.AniAgent.CrossFade(aniStr, 0.1f);
            }
        }
        _startTime = Time.time;
	}

	public override TaskStatus OnUpdate()
	{
        // With type None or no bunker, _delay keeps its previous value (0 on the first run), so
        // the task succeeds as soon as any time has passed.
        return Time.time - _startTime > _delay? TaskStatus.Success : TaskStatus.Running;
    }

}
