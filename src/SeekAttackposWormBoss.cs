/*
 * Behavior task that picks an attack position for the worm boss from its spawn point's first
 * attack position set. OnUpdate releases the previous reservation and asks SelectAttackPos for a
 * new point. When one comes back, OnUpdate stores it, reserves it and targets the local player.
 * SelectAttackPos draws a random position that differs from the current one and returns null when
 * that position is already marked for use.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;
/// <summary>
/// 从出生点配置的攻击点中随机选取一个有效的攻击位置
/// </summary>
public class SeekAttackposWormBoss : HAction
{
    protected AIBoss_Worm bossAI;

    public override void OnAwake()
    {
        base.OnAwake();
        bossAI = _aiAgent as AIBoss_Worm;
    }

    public override TaskStatus OnUpdate()
    {
        if(ActorManager.Instance.LocalPlayer == null)
        {
            return TaskStatus.Failure;
        }

        bossAI.OnCancleWillOccupyBunker();
        if (bossAI != null && ActorManager.Instance.LocalPlayer._aiAgent.CurrentBunker != null)
        {
            var bossAck = SelectAttackPos();
            if (bossAck != null)
            {
                bossAI.CurrBossAttackPoint = bossAck;
                bossAI.OnWillOccupyBunker(bossAck);
                bossAI.SetTarget(ActorManager.Instance.LocalPlayer);
                return TaskStatus.Success;
            }
        }
        return TaskStatus.Failure;
    }

    /// <summary>
    /// 选取不重合的下个攻击点
    /// </summary>
    AIAttackPosition SelectAttackPos()
    {
        AIAttackPosition currAttkPos = bossAI.CurrBossAttackPoint;   //缓存当前攻击点
        AIAttackPosition selectPos = null;

        if(selectPos == null && bossAI.spawnPos.attackPositionSets.Length > 0 
            && bossAI.spawnPos.attackPositionSets[0].attackPositions.Length > 0)
        {
            GameObject[] posGoList = bossAI.spawnPos.attackPositionSets[0].attackPositions; //获取所有攻击坐标点 

            int selectPosIndex = Random.Range(0, posGoList.Length); //随机获取一个坐标点

            //不重叠逻辑，只有currAttackPos不为空,且两个坐标数据相等，才继续取index;只要有一个条件不成立就跳出循环
            if (currAttkPos != null)
            {
                // Example with three positions and the current one at index 1: a draw of 1 is
                // repeated until it gives 0 or 2. With a single position the draw is kept even if
                // it matches.
                while (posGoList.Length > 1 && posGoList[selectPosIndex].GetComponent<AIAttackPosition>().GetPosition() == currAttkPos.GetPosition())
                {
                    selectPosIndex = Random.Range(0, posGoList.Length);
                }
            }
            else
            {
                selectPosIndex = Random.Range(0, posGoList.Length);
            }

            // A position already marked for use is not replaced by another draw; null is returned
            // and OnUpdate fails for this tick.
            if (!posGoList[selectPosIndex].GetComponent<AIAttackPosition>().WillBeUsed)
            {
                selectPos = posGoList[selectPosIndex].GetComponent<AIAttackPosition>();
            }
        }

        return selectPos;
    }
}
