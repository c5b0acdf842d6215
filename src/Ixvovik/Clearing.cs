/*
 * Represents one row of the tower-defense rule table: an id and three float factors K1–K3. Rows
 * are filled from a column-keyed dictionary and can be duplicated with Copy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Ixvovik{
	/// <summary>
	/// 塔防副本独立规则表
	/// </summary>
	public class Clearing:SqlDataBase{
		public int id;
		public float K1;
		public float K2;
		public float K3;

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <returns></returns>
        public static Clearing Copy(Clearing other)
        {
            return new Clearing() { id = other.id, K1 = other.K1, K2 = other.K2, K3 = other.K3 };
        }
        /// <summary>
        /// Each column must be present, or the indexer throws KeyNotFoundException.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data){
            this.id = Convert.ToInt32(data[@"id"]);
            this.K1 = Convert.ToSingle(data[@"K1"]);
            this.K2 = Convert.ToSingle(data[@"K2"]);
            this.K3 = Convert.ToSingle(data[@"K3"]);
            return this;
        }	}
}
