/*
 * Represents one entry of a loot package: which package it belongs to, its type and mode, the item
 * and rev ids, a min/max amount and a chance. InitWithAttributes fills it from a column-keyed
 * dictionary, and Copy duplicates it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Ixvovik{
	/// <summary>
	/// 掉落包
	/// </summary>
	public class LootItem:SqlDataBase{
        public int id;
        public int pkg_id;
        public int type;
        public int mode;
        public int item_id;
        public int item_rev_id;
        public int min;
        public int max;
        public int chance;

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <returns></returns>
        public static LootItem Copy(LootItem other)
        {
            // Lists mode last but still copies all nine fields.
            return new LootItem() { id = other.id, pkg_id = other.pkg_id, type = other.type, item_id = other.item_id, item_rev_id = other.item_rev_id, min = other.min, max = other.max, chance = other.chance, mode = other.mode };
        }
        /// <summary>
        /// Values are stored as read; nothing here checks that min is at most max or that chance
        /// stays in any range.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data){
            this.id = Convert.ToInt32(data[@"id"]);
            this.pkg_id = Convert.ToInt32(data[@"pkg_id"]);
            this.type = Convert.ToInt32(data[@"type"]);
            this.item_id = Convert.ToInt32(data[@"item_id"]);
            this.item_rev_id = Convert.ToInt32(data[@"item_rev_id"]);
            this.min = Convert.ToInt32(data[@"min"]);
            this.max = Convert.ToInt32(data[@"max"]);
            this.chance = Convert.ToInt32(data[@"chance"]);
            this.mode = Convert.ToInt32(data[@"mode"]);
            return this;
        }	}
}
