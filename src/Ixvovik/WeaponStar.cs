/*
 * Fills one weapon star row from a column-name-to-value dictionary with Convert. A missing key
 * throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One weapon star level.</summary>
    public class WeaponStar : SqlDataBase
    {
        public int id;
        public int star_exp;
        public float promote_exp;
        public int weapon_lv_max;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            star_exp = Convert.ToInt32(data["star_exp"]);
            // promote_exp is the one float column here.
            promote_exp = Convert.ToSingle(data["promote_exp"]);
            weapon_lv_max = Convert.ToInt32(data["weapon_lv_max"]);
            return this;
        }
    }
}
