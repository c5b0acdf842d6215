/*
 * Fills one weapon part row from a column-name-to-value dictionary, converting each value to the
 * field's int, float or string type with Convert. InitWithAttributes returns the same instance, so
 * the caller gets back the filled object as its SqlDataBase.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One upgrade level of a weapon part.</summary>
    public class WeaponPartInfo : SqlDataBase
    {
        public int id;
        public int weapon_id;
        public int type;
        public int Level;
        public string icon;
        public int cost_type;
        public int cost_gold;
        public int cost_gem;
        public int time;
        public int fire_growth;
        public float gun_length;
        public float gunbarrel_length;
        public float gun_weight;
        public float gunbarrel_caliber;
        public float effective_range;
        public float muzzle_velocity;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            // Every key read below must be present, or the dictionary indexer throws
            // KeyNotFoundException. A value Convert cannot turn into the field's type throws
            // instead of defaulting.
            id = Convert.ToInt32(data["id"]);
            weapon_id = Convert.ToInt32(data["weapon_id"]);
            type = Convert.ToInt32(data["type"]);
            // The lowercase column "level" fills the capitalised Level field.
            Level = Convert.ToInt32(data["level"]);
            icon = Convert.ToString(data["icon"]);
            cost_type = Convert.ToInt32(data["cost_type"]);
            cost_gold = Convert.ToInt32(data["cost_gold"]);
            cost_gem = Convert.ToInt32(data["cost_gem"]);
            time = Convert.ToInt32(data["time"]);
            fire_growth = Convert.ToInt32(data["fire_growth"]);
            // For string values, Convert.ToSingle parses with the current culture.
            gun_length = Convert.ToSingle(data["gun_length"]);
            gunbarrel_length = Convert.ToSingle(data["gunbarrel_length"]);
            gun_weight = Convert.ToSingle(data["gun_weight"]);
            gunbarrel_caliber = Convert.ToSingle(data["gunbarrel_caliber"]);
            effective_range = Convert.ToSingle(data["effective_range"]);
            muzzle_velocity = Convert.ToSingle(data["muzzle_velocity"]);
            // Returning this lets a loader fill and collect the row in one call.
            return this;
        }
    }
}
