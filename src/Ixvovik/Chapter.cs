/*
 * Holds one chapter row: an id, a name, and seven integer caps read from the atm_gem_max and
 * atm_gold_max columns and their numbered variants. InitWithAttributes overwrites the fields from
 * a column-name dictionary and returns the same instance. Copy returns a new instance with every
 * field duplicated.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Ixvovik
{
	public class Chapter: SqlDataBase {
		public int id;
		public string name;
		public int atm_gem_max;
		public int atm_gold_max;
		/// <summary>
		/// Each of the five numbered caps is read from a column with exactly its name, so all five
		/// columns must exist in the row or loading throws KeyNotFoundException.
		/// </summary>
		public int atm_gem_max1, atm_gem_max2, atm_gem_max3, atm_gem_max4, atm_gem_max5;
		
		public Chapter() {
		}

		public static Chapter Copy(Chapter other)
		{
			return new Chapter{
				id = other.id,
				name = other.name,
				atm_gem_max = other.atm_gem_max,
				atm_gold_max = other.atm_gold_max,
				atm_gem_max1 = other.atm_gem_max1,
				atm_gem_max2 = other.atm_gem_max2,
				atm_gem_max3 = other.atm_gem_max3,
				atm_gem_max4 = other.atm_gem_max4,
				atm_gem_max5 = other.atm_gem_max5,
			};
		}
		
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data) {
			id = Convert.ToInt32(data["id"]);
			name = Convert.ToString(data["name"]);
			atm_gem_max = Convert.ToInt32(data["atm_gem_max"]);
			atm_gold_max = Convert.ToInt32(data["atm_gold_max"]);
			atm_gem_max1 = Convert.ToInt32(data["atm_gem_max1"]);
			atm_gem_max2 = Convert.ToInt32(data["atm_gem_max2"]);
			atm_gem_max3 = Convert.ToInt32(data["atm_gem_max3"]);
			atm_gem_max4 = Convert.ToInt32(data["atm_gem_max4"]);
			atm_gem_max5 = Convert.ToInt32(data["atm_gem_max5"]);	
			return this;
		}
	}
}
