/*
 * DAO fills a new row by passing one result row, keyed by column name, to InitWithAttributes,
 * which returns the same filled instance.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>The gold the n-th gold purchase gives for its diamonds.</summary>
    public class GoldBuy : SqlDataBase
    {
        public int id;
        public int gold;
        public int diamond;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            // A missing column makes the dictionary indexer throw KeyNotFoundException, while a
            // null value converts to 0.
            id = Convert.ToInt32(data["id"]);
            gold = Convert.ToInt32(data["gold"]);
            diamond = Convert.ToInt32(data["diamond"]);
            return this;
        }
    }
}
