/*
 * Represents one row of the achievement table read from SQL data. InitWithAttributes fills every
 * field from a column-keyed dictionary and returns the same object. Copy builds a field-by-field
 * duplicate. Rewards sit in three fixed slots, each holding an item id, a rev id and a count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Ixvovik{
	/// <summary>
	/// 成就表
	/// </summary>
	public class Achivement:SqlDataBase{
	    public int id;
        public int type;
		public string title;
		public string desc;
		public string icon;
        public int param1;
        public int param2;
        public int level;
        public int unlock_id;
        public int unlock_lv;
        public int item1_id;
        public int item1_rev_id;
        public int item1_num;
        public int item2_id;
        public int item2_rev_id;
        public int item2_num;
        public int item3_id;
        public int item3_rev_id;
        public int item3_num;

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <returns></returns>
        public static Achivement Copy(Achivement other)
        {
            // Produces a new object holding the same nineteen values. It throws
            // NullReferenceException when other is null, and later edits to the copy's fields
            // leave the original unchanged.
            return new Achivement() { id = other.id, type = other.type, title = other.title, desc = other.desc, icon = other.icon, param1 = other.param1, param2 = other.param2, level = other.level, unlock_id = other.unlock_id, unlock_lv = other.unlock_lv, item1_id = other.item1_id, item1_rev_id = other.item1_rev_id, item1_num = other.item1_num, item2_id = other.item2_id, item2_rev_id = other.item2_rev_id, item2_num = other.item2_num, item3_id = other.item3_id, item3_rev_id = other.item3_rev_id, item3_num = other.item3_num };
        }
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data){
            // A missing column throws KeyNotFoundException. A null value converts to 0 for the int
            // fields, and string values such as "12" are parsed.
            this.id = Convert.ToInt32(data[@"id"]);
            this.type = Convert.ToInt32(data[@"type"]);
			this.title = Convert.ToString(data[@"title"]);
			this.desc = Convert.ToString(data[@"desc"]);
			this.icon = Convert.ToString(data[@"icon"]);
            this.param1 = Convert.ToInt32(data[@"param1"]);
            this.param2 = Convert.ToInt32(data[@"param2"]);
            this.level = Convert.ToInt32(data[@"level"]);
            this.unlock_id = Convert.ToInt32(data[@"unlock_id"]);
            this.unlock_lv = Convert.ToInt32(data[@"unlock_lv"]);
            this.item1_id = Convert.ToInt32(data[@"item1_id"]);
            this.item1_rev_id = Convert.ToInt32(data[@"item1_rev_id"]);
            this.item1_num = Convert.ToInt32(data[@"item1_num"]);
            this.item2_id = Convert.ToInt32(data[@"item2_id"]);
            this.item2_rev_id = Convert.ToInt32(data[@"item2_rev_id"]);
            this.item2_num = Convert.ToInt32(data[@"item2_num"]);
            this.item3_id = Convert.ToInt32(data[@"item3_id"]);
            this.item3_rev_id = Convert.ToInt32(data[@"item3_rev_id"]);
            this.item3_num = Convert.ToInt32(data[@"item3_num"]);
            // Returns this so the filled object can be used directly as the SqlDataBase result.
            return this;
        }	}
}
