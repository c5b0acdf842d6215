/*
 * Boss variant of the enemy search: OnStart sets the local player as target with SetTarget and
 * keeps the agent cast to BossAgent. As in the bot version, a random draw against the configured
 * atkLansChance picks the branch, and each branch that assigns the player marks a target as found
 * and stamps the start time. OnUpdate differs in order: on every call it first checks
 * CheckBossEventCondition and then CheckEventCondition, failing on either. Only when neither fires
 * does it wait out duraion and then succeed if a target was marked.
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
    public class SeekEnemy_Boss : HCanInterruptAction_Boss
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
        private BossAgent _boss;
        public override void OnStart()
        {
            base.OnStart();
            _boss = _aiAgent as BossAgent;
            // hitChance is overwritten from the owner's config on every start, so the inspector
            // field has no effect at runtime.
            hitChance = _aiAgent.AcOwner.ConfigData.atkLansChance;
            // For example, with hitChance 0.4 a draw of 0.9 targets the player directly, and a
            // draw of 0.1 goes through the AIPlayer check.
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
            // Both interruption checks run before the timer, so a boss event or a general event
            // can end this task with Failure even inside the duraion wait.
            if (CheckBossEventCondition())
            {
                return TaskStatus.Failure;
            }
            if (CheckEventCondition())
            {
                return TaskStatus.Failure;
            }
            if (Time.time - _startTime < duraion)
            {
                return TaskStatus.Running;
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
    }
}
