/*
 * Behaviour Designer action that makes an enemy bot target the local player through SetTarget and
 * then holds the task for a set time. OnStart replaces hitChance with the owner's configured
 * atkLansChance and draws a random value against it. In each branch that assigns the player, it
 * also marks a target as found and stamps the start time. OnUpdate returns Running for duraion
 * seconds from that stamp. It then fails on CheckEventCondition, and otherwise succeeds if a
 * target was marked.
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
    public class SeekEnemy_Bot : HCanInterruptAction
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
            // Config value wins over whatever was set on the node.
            hitChance = _aiAgent.AcOwner.ConfigData.atkLansChance;
            // Uniform in [0, 1]. With hitChance 0.25, draws above 0.25 pick the player directly,
            // and draws at or below it go through the AIPlayer branch.
            float value = UnityEngine.Random.Range(0f, 1f);
            if (shootPlayerOnly)
            {
                _aiAgent.SetTarget(ActorManager.Instance.LocalPlayer);
                _isFindTarget = true;
                _startTime = Time.time;
            }
            else
            {
                if (value > hitChance)
                {
                    _aiAgent.SetTarget(ActorManager.Instance.LocalPlayer);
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
                            _aiAgent.SetTarget(ActorManager.Instance.LocalPlayer);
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

            // The timer is checked before events, so with the default 3 seconds an event is only
            // noticed after the wait has elapsed.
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
