/*
 * Behavior task that picks a melee target and an attack point for a melee agent. OnStart reads the
 * chance from config and draws once: above the chance the local player becomes the target,
 * otherwise a living pawn of unit type 9 is preferred. OnUpdate releases any earlier reservation
 * and takes a free melee attack point from the local player's current bunker. It swaps in that
 * pawn's own attack point when the draw chose the pawn, then reserves the point and succeeds, or
 * fails when no point is found.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;
using Ixvovik;
/// <summary>
/// 通过寻找TargetPlayer的掩体来找到一个有效的攻击位置
/// </summary>
public class SeekAttackposMelee : HAction
{
    protected MeleeAgent _meleeAI;

    [Tooltip("如果不只攻击玩家，配置搜寻敌人的Tag列表，如果为空，默认攻击玩家或者佣兵")]
    public string[] targetTags;

    [Tooltip("寻找敌人所用时间")]
    public float duraion = 3.0f;

    [Tooltip("攻击佣兵的几率")]
    public float hitChance;

    private bool _isFindTarget;
    private float _startTime;
    private float _chance;

    public override void OnAwake()
    {
        base.OnAwake();
        _meleeAI = _aiAgent as MeleeAgent;
    }

    public override void OnStart()
    {
        base.OnStart();
        // The node's hitChance is replaced by the configured value on every start.
        hitChance = _aiAgent.AcOwner.ConfigData.atkLansChance;
        _chance = Random.Range(0f, 1f);
        // Example with a chance of 0.3: a draw of 0.7 targets the local player, while a draw of
        // 0.2 goes to the pawn search.
        if (_chance > hitChance)
        {
            _aiAgent.SetTarget(ActorManager.Instance.LocalPlayer);
            _isFindTarget = true;
            _startTime = Time.time;
        }
        else
        {
            var mercenary = Pawn.AlivedPawns;
            AIPlayer aiTarget = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer;
            if (aiTarget != null)
            {
                if (mercenary.Count != 0)
                {
                    // Every match overwrites the target, so the last living type 9 pawn in the
                    // list wins. If pawns exist but none match, no target is set here, and none is
                    // set when the local player's agent is not an AIPlayer.
                    for (int i = 0; i < mercenary.Count; ++i)
                    {
                        if (mercenary[i].IsAlived && mercenary[i]._aiAgent.AcOwner.ConfigData.iUnitype == 9)
                        {  //战斗机
                            _aiAgent.SetTarget(mercenary[i].AIAgent.AcOwner);
                            _isFindTarget = true;
                            _startTime = Time.time;
                        }
                    }
                }
                else
                {
                    _aiAgent.SetTarget(ActorManager.Instance.LocalPlayer);
                    _isFindTarget = true;
                    _startTime = Time.time;
                }
            }
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (ActorManager.Instance.LocalPlayer == null)
        {
            return TaskStatus.Failure;
        }

        _meleeAI.OnCancleWillOccupyBunker();
        if (_meleeAI != null && ActorManager.Instance.LocalPlayer._aiAgent.CurrentBunker != null)
        {
            var meleeAck = ActorManager.Instance.LocalPlayer._aiAgent.CurrentBunker.GetUnoccupiedMeleeAttackPoint(_meleeAI.gameObject, null, 9999);

            // The draw made in OnStart, so the attack point belongs to the target chosen there.
            if (_chance <= hitChance)
            {
                // 无人机攻击需要重置攻击点
                var mercenary = Pawn.AlivedPawns;
                if (mercenary.Count != 0)
                {
                    for (int i = 0; i < mercenary.Count; ++i)
                    {
                        if (mercenary[i].IsAlived && mercenary[i]._aiAgent.AcOwner.ConfigData.iUnitype == 9)
                        {  //战斗机
                            // As in OnStart, the last matching pawn's child attack point is kept.
                            meleeAck = mercenary[i].GetComponentInChildren<MeleeAttackPoint>();
                        }
                    }
                }
            }

            if (meleeAck != null)
            {
                _meleeAI.CurrMeleeAttackPoint = meleeAck;
                // Reserving the chosen point pairs with the release at the top of the next search.
                _aiAgent.OnWillOccupyBunker(meleeAck);
                return TaskStatus.Success;
            }
        }

        return TaskStatus.Failure;
    }
}
