/*
 * Holds one equipment upgrade row, its type and level with their gold and diamond costs, filled
 * from a query row by InitWithAttributes.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>The cost of one equipment slot level.</summary>
    public class EquipmentUpgrade : SqlDataBase
    {
        public int id;
        public int type;
        public int level;
        public int cost_gold;
        public int cost_diamond;

        /// <summary>
        /// Columns are read by exact name; a missing one throws and a null cell becomes 0.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            type = Convert.ToInt32(data["type"]);
            level = Convert.ToInt32(data["level"]);
            cost_gold = Convert.ToInt32(data["cost_gold"]);
            cost_diamond = Convert.ToInt32(data["cost_diamond"]);
            return this;
        }
    }
}
