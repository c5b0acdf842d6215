/*
 * Represents one row of the interstitial ad table: trigger type and parameter, cooldown, view
 * limit, rewards, a chance, and per-platform ad codes. InitWithAttributes fills the row from a
 * column-keyed dictionary, and Copy duplicates every field.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Ixvovik{
	/// <summary>
	/// 插屏广告
	/// </summary>
	public class Advertising:SqlDataBase{

        public int id;
        /// <summary>
        /// 触发类型
        /// </summary>
        public int type;
        /// <summary>
        /// 触发参数
        /// </summary>
		public float trigger;
        /// <summary>
        /// 广告cd
        /// </summary>
		public float cd;
        /// <summary>
        /// 收看广告最大次数
        /// </summary>
		public int viewnum;
        /// <summary>
        /// 宝石数量
        /// </summary>
		public int gem;
        /// <summary>
        /// 金币数量
        /// </summary>
		public int gold;
        /// <summary>
        /// 概率
        /// </summary>
		public float random;
        /// <summary>
        /// 体力
        /// </summary>
        public int power;

        /// <summary>
        /// 广告码
        /// </summary>
        public string admob_Andriod;

        /// <summary>
        /// iOS counterpart of the Android ad code, read from the "admob_IOS" column.
        /// </summary>
        public string admob_IOS;

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <returns></returns>
        public static Advertising Copy(Advertising other)
        {
            // Copies all eleven fields into a new object; other must not be null.
            return new Advertising() { id = other.id, type = other.type, trigger = other.trigger, cd = other.cd, viewnum = other.viewnum, gem = other.gem, gold = other.gold, random = other.random,power=other.power ,admob_Andriod=other.admob_Andriod,admob_IOS=other.admob_IOS};
        }
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data){
            this.id = Convert.ToInt32(data[@"id"]);
            this.type = Convert.ToInt32(data["type"]);
            // Convert.ToSingle parses string values with the current culture's number format, so
            // "0.5" reads correctly only where '.' is the decimal separator.
            this.trigger = Convert.ToSingle(data["trigger"]);
            this.cd = Convert.ToSingle(data["cd"]);
            this.viewnum= Convert.ToInt32(data["viewnum"]);
            this.gem = Convert.ToInt32(data["gem"]);
            this.gold = Convert.ToInt32(data["gold"]);
            this.random = Convert.ToSingle(data["random"]);
            this.power = Convert.ToInt32(data["power"]);
            // The column names must match the field spellings exactly, including "admob_Andriod".
            this.admob_Andriod = Convert.ToString(data[@"admob_Andriod"]);
            this.admob_IOS = Convert.ToString(data[@"admob_IOS"]);
            return this;
        }	}
}
