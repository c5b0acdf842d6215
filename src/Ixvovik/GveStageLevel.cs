/*
 * Represents one row of the stage-level table: scene name, owning stage, map coordinates, a boss
 * flag and ten award slots. InitWithAttributes reads each column by name, and Copy duplicates
 * every field into a new object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Ixvovik{
	/// <summary>
	/// 副本表
	/// </summary>
	public class GveStageLevel:SqlDataBase{
		public int id;
		public string scene;
		public int stage_id;
		public float mapx;
		public float mapy;
        /// <summary>
        /// 是否有boss关
        /// </summary>
		public int boss;
		/// <summary>
		/// The award slots are separate fields, so adding or removing one means editing the
		/// declaration, Copy and InitWithAttributes together.
		/// </summary>
		public int award1;
		public int award2;
		public int award3;
		public int award4;
		public int award5;
		public int award6;
		public int award7;
		public int award8;
		public int award9;
		public int award10;

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <returns></returns>
        public static GveStageLevel Copy(GveStageLevel other)
        {
            // Copies all sixteen fields; a null argument throws NullReferenceException.
            return new GveStageLevel() { id = other.id, scene = other.scene, stage_id = other.stage_id, mapx = other.mapx, mapy = other.mapy, boss = other.boss, award1 = other.award1, award2 = other.award2, award3 = other.award3, award4 = other.award4, award5 = other.award5, award6 = other.award6, award7 = other.award7, award8 = other.award8, award9 = other.award9, award10 = other.award10 };
        }
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data){
            this.id = Convert.ToInt32(data[@"id"]);
            this.scene = Convert.ToString(data[@"scene"]);
            this.stage_id = Convert.ToInt32(data[@"stage_id"]);
            // mapx and mapy are read as floats; a null value becomes 0.
            this.mapx = Convert.ToSingle(data[@"mapx"]);
            this.mapy = Convert.ToSingle(data[@"mapy"]);
            this.boss = Convert.ToInt32(data[@"boss"]);
            this.award1 = Convert.ToInt32(data[@"award1"]);
            this.award2 = Convert.ToInt32(data[@"award2"]);
            this.award3 = Convert.ToInt32(data[@"award3"]);
            this.award4 = Convert.ToInt32(data[@"award4"]);
            this.award5 = Convert.ToInt32(data[@"award5"]);
            this.award6 = Convert.ToInt32(data[@"award6"]);
            this.award7 = Convert.ToInt32(data[@"award7"]);
            this.award8 = Convert.ToInt32(data[@"award8"]);
            this.award9 = Convert.ToInt32(data[@"award9"]);
            this.award10 = Convert.ToInt32(data[@"award10"]);
            return this;
        }	}
}
