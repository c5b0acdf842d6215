/*
 * Behavior task that, on each update, asks the local player's current bunker for a chase attack
 * point for this melee agent. When one is found it becomes the agent's current melee attack point,
 * the local player becomes the target and the task succeeds; otherwise it fails. No reservation
 * call is made.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 适用于载具的SeekAttackposMelee
/// </summary>
public class SeekAttackposVehicle : HAction
{
    protected MeleeAgent _meleeAI;

    public override void OnAwake()
    {
        base.OnAwake();
        _meleeAI = _aiAgent as MeleeAgent;
    }

    public override TaskStatus OnUpdate()
    {
        if (_meleeAI != null && Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent.CurrentBunker != null)
        {
            var meleeAck = Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent.CurrentBunker.GetChaseAttackPoint(_meleeAI.gameObject, null, 9999);
            if (meleeAck != null)
            {
                _meleeAI.CurrMeleeAttackPoint = meleeAck;
                _meleeAI.SetTarget(Ixvovik.ActorManager.Instance.LocalPlayer);
                return TaskStatus.Success;
            }
        }

        return TaskStatus.Failure;
    }
}
