/*
 * Turns the agent to face a Politicians pawn when the bot config enables always-look. It returns
 * Success at once if that option is off or the warning trigger is set. Otherwise it stays Running:
 * on one tick it picks the first Politicians pawn in Pawn.AlivedPawns, and on later ticks it
 * rotates toward that pawn.
 */
using Ixvovik;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

	public class LookAtTarget : HCanInterruptAction
	{
	    public Pawn Target;
        public SPawnType TargetType;
        public bool isLookAtTarget;
	    private Quaternion rotation;
        public float rotationEpsilon = 0.1f;
        public float maxLookAtRotationDelta = 2;

    	public override void OnStart()
        {    
            // Only the value 1 turns looking on.
            isLookAtTarget = _aiAgent._botAIConfig.fAlwaysLookTarget == 1;
            if (!isLookAtTarget)
            {
                return;
            }
        }

    	public override TaskStatus OnUpdate()
    	{
            if (_aiAgent.WarningTriger||!isLookAtTarget)
            {
                return TaskStatus.Success;
            }
            if (Target == null)
            {
                foreach (Pawn p in Pawn.AlivedPawns)
                {
                    if (p.Type == SPawnType.Politicians)
                    {
                        Target = p;
                        break;
                    }
                }
            }
            else
            {
                Vector3 direction = Target.cachedTr.position - transform.position;
                // The height is dropped, so only yaw changes.
                direction.y = 0;
                rotation = Quaternion.LookRotation(direction);
                if (Quaternion.Angle(transform.rotation, rotation) > rotationEpsilon)
                {
                    // RotateTowards caps the turn per tick, not per second. At 60 updates a
                    // second, a maxLookAtRotationDelta of 2 allows up to 120 degrees a second, and
                    // differences of 0.1 degree or less are left alone.
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, maxLookAtRotationDelta);
                }
            }   

    		return TaskStatus.Running;
    	}
}
