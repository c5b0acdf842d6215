/*
 * Holds one row of four integer columns, id, type, weaponid and power. InitWithAttributes loads
 * them in place from a column-name dictionary, and Copy duplicates them field by field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixvovik
{
    public class BotWeapon: SqlDataBase {
		public int id;
		public int type;
		public int weaponid;
		public int power;
		
		public BotWeapon() {
		}

		public static BotWeapon Copy(BotWeapon other)
		{
			return new BotWeapon{
				id = other.id,
				type = other.type,
				weaponid = other.weaponid,
				power = other.power,
			};
		}
		
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data) {
			id = Convert.ToInt32(data["id"]);
			type = Convert.ToInt32(data["type"]);
			weaponid = Convert.ToInt32(data["weaponid"]);
			power = Convert.ToInt32(data["power"]);
			
			return this;
		}
	}
}
