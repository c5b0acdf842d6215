/*
 * Holds one weapon-grade row: an id, a float ratio and an int decrease_Maxstar value, read by
 * InitWithAttributes from the row's columns.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One weapon grade.</summary>
    public class WeaponAppraise : SqlDataBase
    {
        public int id;
        public float appraise_ratio;
        public int decrease_Maxstar;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            appraise_ratio = Convert.ToSingle(data["appraise_ratio"]);
            decrease_Maxstar = Convert.ToInt32(data["decrease_Maxstar"]);
            return this;
        }
    }
}
