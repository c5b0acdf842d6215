/*
 * Holds the award row for one day of the newbie sign-in: an id and six reward slots, each split
 * across three parallel columns of item id, count and revision id. InitWithAttributes reads all
 * nineteen columns by name and returns the same object.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>The award of one day of the 7-day sign-in.</summary>
    public class NewbieSignAward : SqlDataBase
    {
        public int id;
        /// <summary>
        /// Slot n pairs itemN_id with itemN_num and itemN_rev_id. Nothing here ties them into one
        /// object, so adding or removing a slot means editing all three groups and the matching
        /// reads below.
        /// </summary>
        public int item1_id;
        public int item2_id;
        public int item3_id;
        public int item4_id;
        public int item5_id;
        public int item6_id;
        public int item1_num;
        public int item2_num;
        public int item3_num;
        public int item4_num;
        public int item5_num;
        public int item6_num;
        public int item1_rev_id;
        public int item2_rev_id;
        public int item3_rev_id;
        public int item4_rev_id;
        public int item5_rev_id;
        public int item6_rev_id;

        /// <summary>
        /// Convert rounds a stored real number in an int column to the nearest integer, with halves
        /// going to even, so 2.5 reads as 2 and 3.5 as 4. A missing column throws.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            item1_id = Convert.ToInt32(data["item1_id"]);
            item2_id = Convert.ToInt32(data["item2_id"]);
            item3_id = Convert.ToInt32(data["item3_id"]);
            item4_id = Convert.ToInt32(data["item4_id"]);
            item5_id = Convert.ToInt32(data["item5_id"]);
            item6_id = Convert.ToInt32(data["item6_id"]);
            item1_num = Convert.ToInt32(data["item1_num"]);
            item2_num = Convert.ToInt32(data["item2_num"]);
            item3_num = Convert.ToInt32(data["item3_num"]);
            item4_num = Convert.ToInt32(data["item4_num"]);
            item5_num = Convert.ToInt32(data["item5_num"]);
            item6_num = Convert.ToInt32(data["item6_num"]);
            item1_rev_id = Convert.ToInt32(data["item1_rev_id"]);
            item2_rev_id = Convert.ToInt32(data["item2_rev_id"]);
            item3_rev_id = Convert.ToInt32(data["item3_rev_id"]);
            item4_rev_id = Convert.ToInt32(data["item4_rev_id"]);
            item5_rev_id = Convert.ToInt32(data["item5_rev_id"]);
            item6_rev_id = Convert.ToInt32(data["item6_rev_id"]);
            return this;
        }
    }
}
