/*
 * Holds a three-column row, an integer id and value and a float range. InitWithAttributes loads it
 * in place from a column-name dictionary, and Copy duplicates it into a new instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Ixvovik
{
	public class PulseVary: SqlDataBase {
		
		public int id;
		public int value;
		public float range;

		public PulseVary() {
		}

		public static PulseVary Copy(PulseVary other)
		{
			return new PulseVary{
				id = other.id,
				value = other.value,
				range = other.range,
			};
		}
		
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data) {
			id = Convert.ToInt32(data["id"]);
			value = Convert.ToInt32(data["value"]);
			range = Convert.ToSingle(data["range"]);
			return this;
		}
	}
}
