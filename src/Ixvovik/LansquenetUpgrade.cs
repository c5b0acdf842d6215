/*
 * Holds one record of int values: an id, exp and total_exp, gold costs and totals, and diamond.
 * InitWithAttributes fills it from a column-name map, converting each value with Convert.ToInt32,
 * and Copy returns a field-by-field duplicate.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
	public class LansquenetUpgrade : SqlDataBase
    {
		public int id = 0;
		public int exp = 0;
		public int total_exp = 0;
		public int cost_gold = 0;
		public int total_gold = 0;
		public int gold = 0;
		public int diamond = 0;

        public LansquenetUpgrade()
        {
        }

        public static LansquenetUpgrade Copy(LansquenetUpgrade other)
        {
            return new LansquenetUpgrade()
            {
                id = other.id,
                exp = other.exp,
                total_exp = other.total_exp,
                cost_gold = other.cost_gold,
                total_gold = other.total_gold,
                gold = other.gold,
                diamond = other.diamond
            };
        }

		/// <summary>
		/// A missing column throws KeyNotFoundException, and a null value becomes 0.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			this.id = Convert.ToInt32(data["id"]);
			this.exp = Convert.ToInt32(data["exp"]);
			this.total_exp = Convert.ToInt32(data["total_exp"]);
			this.cost_gold = Convert.ToInt32(data["cost_gold"]);
			this.total_gold = Convert.ToInt32(data["total_gold"]);
			this.gold = Convert.ToInt32(data["gold"]);
			this.diamond = Convert.ToInt32(data["diamond"]);
			return this;
		}
    }
}
