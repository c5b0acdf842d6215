/*
 * Holds one bounty-level row: an id and three float values for difficulty, clearing and level
 * cooldown, read by InitWithAttributes from columns of the same names.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One level of the bounty mode.</summary>
    public class RewardLevel : SqlDataBase
    {
        public int id;
        public float difficulty;
        public float clearing;
        public float levelcd;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            difficulty = Convert.ToSingle(data["difficulty"]);
            clearing = Convert.ToSingle(data["clearing"]);
            levelcd = Convert.ToSingle(data["levelcd"]);
            return this;
        }
    }
}
