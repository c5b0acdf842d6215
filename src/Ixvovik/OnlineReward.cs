/*
 * A row of the online reward table: an online duration, a gold and gem payout, and a cd value.
 * InitWithAttributes fills the fields from a column-name dictionary and returns the same instance.
 * Copy builds a separate instance field by field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixvovik
{
    public class OnlineReward : SqlDataBase
    {
        public int id;                  // 自增主键
        public int onlinetime;          // 单次在线时间
        public int gold;                // 钱
        public int gem;                 // 宝石
        public int cd;                  // 下次领取时间

        public static OnlineReward Copy(OnlineReward other)
        {
            return new OnlineReward()
            {
                id = other.id,
                onlinetime = other.onlinetime,
                gold = other.gold,
                gem = other.gem,
                cd = other.cd
            };
        }

        #region SqlDataBase

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            // Every column must be present, because a missing key throws KeyNotFoundException
            // before any later field is set.
            id = Convert.ToInt32(data["id"]);
            onlinetime = Convert.ToInt32(data["onlinetime"]);
            gold = Convert.ToInt32(data["gold"]);
            gem = Convert.ToInt32(data["gem"]);
            cd = Convert.ToInt32(data["cd"]);
            return this;
        }

        #endregion
    }
}
