/*
 * Holds one record of numeric and text fields, many of them paired as a base value and a _growth
 * value. InitWithAttributes fills every field from a map whose keys match the field names, and
 * Copy builds a separate instance with the same values. The two methods list the fields
 * separately, so a field added to the class must be added to both; otherwise copies and loaded
 * rows leave it at its default.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
	public class LansquenetInfo : SqlDataBase
    {
        public int id = 0;
		public string name;
		public int status = 0;
		public int lans_type = 0;
		public int weapon_type = 0;
		public int star_mix = 0;
		public int star_max = 0;
		public int atk = 0;
		public float atk_factor = 0f;
		public int hp = 0;
		public int hp_growth = 0;
		public int def = 0;
		public int def_growth = 0;
		public float crit = 0f;
		public float crit_growth = 0f;
		public float reload_speed = 0f;
		public float reload_speed_growth = 0f;
		public float hit_ratio = 0f;
		public float hit_ratio_growth = 0f;
		public int dodge = 0;
		public int dodge_growth = 0;
		public float atk_interval = 0f;
		public float atk_interval_growth = 0f;
		public float move_speed = 0f;
		public float move_speed_growth = 0f;
		public int main_weapon = 0;
		public int secondary_weapon = 0;
		public int default_fp = 0;
		public string skill_name;
		public string skill_desc;
		public float aim_time = 0f;
		public float aim_time_growth = 0f;
		public float stop_fire = 0f;
		public float stop_fire_growth = 0f;
		public int bullet_min = 0;
		public int bullet_growth = 0;
		public int hurt_max = 0;
		public int hurt_max_growth = 0;
		public float avoid_skill = 0f;
        public float avoid_skill_growth = 0f;

        public LansquenetInfo() { }

        /// <summary>
        /// Copies every field into a new instance through an object initializer. The strings are
        /// shared references, which does no harm because strings are immutable. A null other throws
        /// NullReferenceException on the first field read.
        /// </summary>
        public static LansquenetInfo Copy(LansquenetInfo other)
        {
            return new LansquenetInfo()
            {
                id = other.id,
                name = other.name,
                status = other.status,
                lans_type = other.lans_type,
                weapon_type = other.weapon_type,
                star_mix = other.star_mix,
                star_max = other.star_max,
                atk = other.atk,
                atk_factor = other.atk_factor,
                hp = other.hp,
                hp_growth = other.hp_growth,
                def = other.def,
                def_growth = other.def_growth,
                crit = other.crit,
                crit_growth = other.crit_growth,
                reload_speed = other.reload_speed,
                reload_speed_growth = other.reload_speed_growth,
                hit_ratio = other.hit_ratio,
                hit_ratio_growth = other.hit_ratio_growth,
                dodge = other.dodge,
                dodge_growth = other.dodge_growth,
                atk_interval = other.atk_interval,
                atk_interval_growth = other.atk_interval_growth,
                move_speed = other.move_speed,
                move_speed_growth = other.move_speed_growth,
                main_weapon = other.main_weapon,
                secondary_weapon = other.secondary_weapon,
                default_fp = other.default_fp,
                skill_name = other.skill_name,
                skill_desc = other.skill_desc,
                aim_time = other.aim_time,
                aim_time_growth = other.aim_time_growth,
                stop_fire = other.stop_fire,
                stop_fire_growth = other.stop_fire_growth,
                bullet_min = other.bullet_min,
                bullet_growth = other.bullet_growth,
                hurt_max = other.hurt_max,
                hurt_max_growth = other.hurt_max_growth,
                avoid_skill = other.avoid_skill,
                avoid_skill_growth = other.avoid_skill_growth
            };
        }

		/// <summary>
		/// Reads each field from data using the field's own name as the key. A missing key throws
		/// KeyNotFoundException at that line, and fields assigned before it keep their new values.
		/// A null value becomes 0 for numbers and an empty string for text, as Convert does for
		/// null.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			// Convert.ToInt32 accepts a boxed int, a double or a numeric string. A double is
			// rounded to even, so 2.5 gives 2 and 3.5 gives 4, and a non-numeric string throws
			// FormatException.
			this.id = Convert.ToInt32(data["id"]);
			this.name = Convert.ToString(data["name"]);
			this.status = Convert.ToInt32(data["status"]);
			this.lans_type = Convert.ToInt32(data["lans_type"]);
			this.weapon_type = Convert.ToInt32(data["weapon_type"]);
			this.star_mix = Convert.ToInt32(data["star_mix"]);
			this.star_max = Convert.ToInt32(data["star_max"]);
			this.atk = Convert.ToInt32(data["atk"]);
			// Convert.ToSingle narrows a double to float, so 0.1 read as a double is stored as the
			// nearest float.
			this.atk_factor = Convert.ToSingle(data["atk_factor"]);
			this.hp = Convert.ToInt32(data["hp"]);
			this.hp_growth = Convert.ToInt32(data["hp_growth"]);
			this.def = Convert.ToInt32(data["def"]);
			this.def_growth = Convert.ToInt32(data["def_growth"]);
			this.crit = Convert.ToSingle(data["crit"]);
			this.crit_growth = Convert.ToSingle(data["crit_growth"]);
			this.reload_speed = Convert.ToSingle(data["reload_speed"]);
			this.reload_speed_growth = Convert.ToSingle(data["reload_speed_growth"]);
			this.hit_ratio = Convert.ToSingle(data["hit_ratio"]);
			this.hit_ratio_growth = Convert.ToSingle(data["hit_ratio_growth"]);
			this.dodge = Convert.ToInt32(data["dodge"]);
			this.dodge_growth = Convert.ToInt32(data["dodge_growth"]);
			this.atk_interval = Convert.ToSingle(data["atk_interval"]);
			this.atk_interval_growth = Convert.ToSingle(data["atk_interval_growth"]);
			this.move_speed = Convert.ToSingle(data["move_speed"]);
			this.move_speed_growth = Convert.ToSingle(data["move_speed_growth"]);
			this.main_weapon = Convert.ToInt32(data["main_weapon"]);
			this.secondary_weapon = Convert.ToInt32(data["secondary_weapon"]);
			this.default_fp = Convert.ToInt32(data["default_fp"]);
			this.skill_name = Convert.ToString(data["skill_name"]);
			this.skill_desc = Convert.ToString(data["skill_desc"]);
			this.aim_time = Convert.ToSingle(data["aim_time"]);
			this.aim_time_growth = Convert.ToSingle(data["aim_time_growth"]);
			this.stop_fire = Convert.ToSingle(data["stop_fire"]);
			this.stop_fire_growth = Convert.ToSingle(data["stop_fire_growth"]);
			this.bullet_min = Convert.ToInt32(data["bullet_min"]);
			this.bullet_growth = Convert.ToInt32(data["bullet_growth"]);
			this.hurt_max = Convert.ToInt32(data["hurt_max"]);
			this.hurt_max_growth = Convert.ToInt32(data["hurt_max_growth"]);
			this.avoid_skill = Convert.ToSingle(data["avoid_skill"]);
			this.avoid_skill_growth = Convert.ToSingle(data["avoid_skill_growth"]);
			// Returning this lets a caller create and fill a record in one expression, such as new
			// LansquenetInfo().InitWithAttributes(row), cast back from SqlDataBase.
			return this;
		}
	}
}
