/*
 * Holds one record with an id, star_lv, lan_id and a set of int and float stat values, including
 * growth_factor and skill_avoid. InitWithAttributes loads it from a column-name map, and Copy
 * duplicates it field by field. Each field appears in both methods, so a new field has to be added
 * to both.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    public class LansquenetStarLv : SqlDataBase
    {
        public int id = 0;
        public int star_lv = 0;
        public int lan_id = 0;
        public int hp = 0;
        public int def = 0;
        public float crit = 0;
        public float reload_speed = 0f;
        public float hit_ratio = 0f;
        public int hurt_avoid = 0;
        public float atk_interval = 0f;
        public float move_speed = 0f;
        public float growth_factor = 0f;
        public float skill_avoid = 0f;

        public LansquenetStarLv()
        {
        }

        /// <summary>
        /// Returns a new instance with every field copied. A null other throws
        /// NullReferenceException.
        /// </summary>
        public static LansquenetStarLv Copy(LansquenetStarLv other)
        {
            return new LansquenetStarLv()
            {
                id = other.id,
                star_lv = other.star_lv,
                lan_id = other.lan_id,
                hp = other.hp,
                def = other.def,
                crit = other.crit,
                reload_speed = other.reload_speed,
                hit_ratio = other.hit_ratio,
                hurt_avoid = other.hurt_avoid,
                atk_interval = other.atk_interval,
                move_speed = other.move_speed,
                growth_factor = other.growth_factor,
                skill_avoid = other.skill_avoid
            };
        }


        /// <summary>
        /// Every key must exist, or KeyNotFoundException stops the load partway. Int fields round a
        /// double value to even, and float fields narrow it.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            this.id = Convert.ToInt32(data["id"]);
            this.star_lv = Convert.ToInt32(data["star_lv"]);
            this.lan_id = Convert.ToInt32(data["lan_id"]);
            this.hp = Convert.ToInt32(data["hp"]);
            this.def = Convert.ToInt32(data["def"]);
            this.crit = Convert.ToSingle(data["crit"]);
            this.reload_speed = Convert.ToSingle(data["reload_speed"]);
            this.hit_ratio = Convert.ToSingle(data["hit_ratio"]);
            this.hurt_avoid = Convert.ToInt32(data["hurt_avoid"]);
            this.atk_interval = Convert.ToSingle(data["atk_interval"]);
            this.move_speed = Convert.ToSingle(data["move_speed"]);
            this.growth_factor = Convert.ToSingle(data["growth_factor"]);
            this.skill_avoid = Convert.ToSingle(data["skill_avoid"]);
            return this;
        }
    }
}
