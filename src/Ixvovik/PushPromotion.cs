/*
 * A row of the PushPromotion table. Its type column holds an E_PushType value (1 for a package, 2
 * for a weapon) stored as a plain int, and promotion is loaded beside it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixvovik
{
    public class PushPromotion : SqlDataBase
    {
        // 推送表名
        public const string TableName = "PushPromotion";
        // 1-礼包 2-武器
        public enum E_PushType
        {
            Package = 1,
            Weapon = 2,
        }

        public int id;
        public int type;
        public int promotion;

        public static PushPromotion Copy(PushPromotion other)
        {
            return new PushPromotion()
            {
                id = other.id,
                type = other.type,
                promotion = other.promotion
            };
        }

        #region SqlDataBase

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            // Every key must exist in the row. The type is not checked against E_PushType, so any
            // integer is accepted.
            id = Convert.ToInt32(data["id"]);
            type = Convert.ToInt32(data["type"]);
            promotion = Convert.ToInt32(data["promotion"]);
            return this;
        }

        #endregion        
    }
}
