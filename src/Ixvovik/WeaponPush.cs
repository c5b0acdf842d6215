/*
 * A row of the WeaponPush table. It sets when a weapon offer pops up: the chapter, whether the
 * chapter ended in victory, forcing with an interval, a hero level and a probability. It also
 * lists up to two weapons, each with its discount. InitWithAttributes reads fixed column pairs,
 * weapon_1/discount_1 and weapon_2/discount_2, into the weapons dictionary, keyed by weapon id.
 * Copy rebuilds that dictionary, so the clone does not share it with the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ixvovik
{
    public class WeaponPush : SqlDataBase
    {
        // 推送表名
        public const string TableName = "WeaponPush";
        // 1-胜利后弹出 0-单击退出时弹出
        public enum E_PushType
        {
            Victory = 1,
            Fail = 0,
        }
        public int id;                  // 自增主键
        public int chapter;             // 关卡章节
        public bool victory;            // 关卡章节结束类型
        public bool force;              // 是否强制弹出
        public int interval;            // 强制弹出时间
        public int level;               // 英雄等级
        public float probability;       // 弹出几率
        public Dictionary<int, float> weapons;  // 弹出武器及折扣
        public static WeaponPush Copy(WeaponPush other)
        {
            WeaponPush result = new WeaponPush();
            result.id = other.id;
            result.chapter = other.chapter;
            result.victory = other.victory;
            result.force = other.force;
            result.interval = other.interval;
            result.level = other.level;
            result.probability = other.probability;
            result.weapons = new Dictionary<int, float>();

            // Each pair is copied into the new dictionary, so adding or removing weapons on the
            // copy leaves the source untouched.
            for (int i = 0; i < other.weapons.Count; i++)
            {
                var pair = other.weapons.ElementAt(i);
                result.weapons.Add(pair.Key, pair.Value);
            }
            return result;
        }

        #region SqlDataBase

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            chapter = Convert.ToInt32(data["chapter"]);
            // Only a stored value of exactly 1 (Victory) gives true. A 0, 2 or any other value
            // gives false.
            victory = Convert.ToInt32(data["victory"]) == 1 ? true : false;
            force = Convert.ToInt32(data["force"]) == 1 ? true : false;
            interval = Convert.ToInt32(data["interval"]);
            level = Convert.ToInt32(data["level"]);
            probability = Convert.ToSingle(data["probability"]);
            weapons = new Dictionary<int, float>();
            // A weapon id of 0 marks an empty slot and is skipped. The discount is read before
            // that check, so its column must exist even for an empty slot.
            int wid = Convert.ToInt32(data["weapon_1"]);
            float discount = Convert.ToSingle(data["discount_1"]);
            if (wid != 0)
            {
                weapons.Add(wid, discount);
            }
            // If weapon_2 is the same non-zero id as weapon_1, Add throws ArgumentException for
            // the duplicate key.
            wid = Convert.ToInt32(data["weapon_2"]);
            discount = Convert.ToSingle(data["discount_2"]);
            if (wid != 0)
            {
                weapons.Add(wid, discount);
            }

            return this;
        }

        #endregion
    }
}
