/*
 * Fills a record from a column-name map: id, exp and attenuator convert to int, reward_factor to
 * float and icon to string, and the object is returned.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
	public class FightStyle : SqlDataBase
    {
		public int id = 0;
		public int exp = 0;
		public int attenuator = 0;
		public float reward_factor = 0f;
		public string icon;


		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			this.id = Convert.ToInt32(data["id"]);
			this.exp = Convert.ToInt32(data["exp"]);
			this.attenuator = Convert.ToInt32(data["attenuator"]);
			this.reward_factor = Convert.ToSingle(data["reward_factor"]);
			this.icon = Convert.ToString(data["icon"]);
			return this;
		}
	}
}
