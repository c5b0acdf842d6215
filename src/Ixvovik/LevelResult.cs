/*
 * Holds one row tied to a level through level_id. It carries a type code, two integer parameters,
 * score, exp and gold amounts, ctype, task_phase and two text fields. InitWithAttributes fills the
 * fields in place from a column-name dictionary, and Copy gives a separate instance with the same
 * values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Ixvovik
{
	public class LevelResult: SqlDataBase {
		public int id;
		public int level_id;
		public string desc;
		public int type;
		/// <summary>
		/// param1 and param2 are plain integers; this class attaches no meaning to them.
		/// </summary>
		public int param1;
		public int param2;
		public int score;
		public int exp;
		public int gold;
		public int ctype;
		public int task_phase;
		public string desc_prompt;
		
		public LevelResult() {
		}

		public static LevelResult Copy(LevelResult other)
		{
			return new LevelResult{
				id = other.id,
				level_id = other.level_id,
				desc = other.desc,
				type = other.type,
				param1 = other.param1,
				param2 = other.param2,
				score = other.score,
				exp = other.exp,
				gold = other.gold,
				ctype = other.ctype,
				task_phase = other.task_phase,
				desc_prompt = other.desc_prompt,
			};
		}
		
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data) {
			id = Convert.ToInt32(data["id"]);
			level_id = Convert.ToInt32(data["level_id"]);
			desc = Convert.ToString(data["desc"]);
			type = Convert.ToInt32(data["type"]);
			param1 = Convert.ToInt32(data["param1"]);
			param2 = Convert.ToInt32(data["param2"]);
			score = Convert.ToInt32(data["score"]);
			exp = Convert.ToInt32(data["exp"]);
			gold = Convert.ToInt32(data["gold"]);
			ctype = Convert.ToInt32(data["ctype"]);
			task_phase = Convert.ToInt32(data["task_phase"]);
			
			// desc_prompt is read last. The order only affects which fields are already
			// overwritten when a later key lookup throws.
			desc_prompt = Convert.ToString(data["desc_prompt"]);

			return this;
		}
	}
}
