/*
 * Holds one main-task table row: an id, a type with two parameters, icon and description text, and
 * three reward slots, each an item id, a count and a revision id. InitWithAttributes copies each
 * column by its name from the row dictionary into the matching field and returns the same object.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One main task and its rewards.</summary>
    public class MainTask : SqlDataBase
    {
        public int id;
        public int type;
        public int param1;
        public int param2;
        public string icon;
        public string desc;
        public int item1_id;
        public int item2_id;
        public int item3_id;
        public int item1_num;
        public int item2_num;
        public int item3_num;
        public int item1_rev_id;
        public int item2_rev_id;
        public int item3_rev_id;

        /// <summary>
        /// Every column key must be present, since the dictionary indexer throws on a missing key.
        /// A null value becomes 0 or an empty string, and text that does not parse as a number
        /// makes Convert throw.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            type = Convert.ToInt32(data["type"]);
            param1 = Convert.ToInt32(data["param1"]);
            param2 = Convert.ToInt32(data["param2"]);
            icon = Convert.ToString(data["icon"]);
            desc = Convert.ToString(data["desc"]);
            item1_id = Convert.ToInt32(data["item1_id"]);
            item2_id = Convert.ToInt32(data["item2_id"]);
            item3_id = Convert.ToInt32(data["item3_id"]);
            item1_num = Convert.ToInt32(data["item1_num"]);
            item2_num = Convert.ToInt32(data["item2_num"]);
            item3_num = Convert.ToInt32(data["item3_num"]);
            item1_rev_id = Convert.ToInt32(data["item1_rev_id"]);
            item2_rev_id = Convert.ToInt32(data["item2_rev_id"]);
            item3_rev_id = Convert.ToInt32(data["item3_rev_id"]);
            return this;
        }
    }
}
