/*
 * Behaviour Designer action that points the bot's AI agent at the local player through
 * SetTargetOnlySetPawn when it starts, then holds the task for a set time. OnStart reads the
 * attack chance from the owner's config and draws a random value. In each branch that assigns the
 * player, it also marks a target as found and stamps the start time. OnUpdate reports Running
 * until duraion seconds have passed since that stamp. After that it fails if CheckEventCondition
 * reports an event, and otherwise succeeds when a target was marked.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;

namespace Ixvovik
{
    [TaskDescription("敌方机器人搜寻目标逻辑，可以只攻击玩家，也可以按照Tag搜寻目标")]
    [TaskCategoryAttribute("HFire")]
    public class SeekEnemyOnlySetPawn_Bot : HCanInterruptAction
    {
        [Tooltip("寻找敌人所用时间")]
        public float duraion = 3;

        [Tooltip("是否只攻击玩家")]
        public bool shootPlayerOnly = true;

        [Tooltip("如果不只攻击玩家，配置搜寻敌人的Tag列表，如果为空，默认攻击玩家或者佣兵")]
        public string[] targetTags;
        [Tooltip("攻击佣兵的几率")]
        public float hitChance; //AI攻击佣兵的几率

        private bool _isFindTarget;
        private float _startTime;
        public override void OnStart()
        {
            base.OnStart();
            // The inspector value is replaced on every start by the owner's configured
            // atkLansChance, so only the config decides the branch below.
            hitChance = _aiAgent.AcOwner.ConfigData.atkLansChance;

            // Uniform draw in [0, 1]. With hitChance 0.3, a draw of 0.7 takes the player branch at
            // once, while a draw of 0.2 goes through the AIPlayer check first.
            float value = UnityEngine.Random.Range(0f, 1f);
            if (shootPlayerOnly)
            {
                _aiAgent.SetTargetOnlySetPawn(ActorManager.Instance.LocalPlayer);
                _isFindTarget = true;
                _startTime = Time.time;
            }
            else
            {
                if (value > hitChance)
                {
                    _aiAgent.SetTargetOnlySetPawn(ActorManager.Instance.LocalPlayer);
                    _isFindTarget = true;
                    _startTime = Time.time;
                }
                else
                {
                    AIPlayer playerAC = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer;
                    if (playerAC != null)
                    {
                        List<int> findRet = new List<int>();
                        if (findRet.Count == 0)
                        {
                            _aiAgent.SetTargetOnlySetPawn(ActorManager.Instance.LocalPlayer);
                            _isFindTarget = true;
                            _startTime = Time.time;
                        }
                    }
                }
            }

        }
        public override TaskStatus OnUpdate()
        {
            base.OnUpdate();

            // The event check sits after the timer, so during the first duraion seconds (3 by
            // default) an event cannot end this task.
            if (Time.time - _startTime < duraion)
            {
                return TaskStatus.Running;
            }
            if (CheckEventCondition())
            {
                return TaskStatus.Failure;
            }
            if (_isFindTarget)
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }
    }
}
