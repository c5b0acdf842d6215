/*
 * Holds one monthly sign-in day row: month and day, a single reward item and its count, a vip
 * value and x, each read by InitWithAttributes from the column of the same name.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>The award of one day of the monthly sign-in.</summary>
    public class SignAward : SqlDataBase
    {
        public int id;
        public int month;
        public int days;
        public int item_id;
        public int item_num;
        public int vip;
        public int x;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            month = Convert.ToInt32(data["month"]);
            days = Convert.ToInt32(data["days"]);
            item_id = Convert.ToInt32(data["item_id"]);
            item_num = Convert.ToInt32(data["item_num"]);
            vip = Convert.ToInt32(data["vip"]);
            x = Convert.ToInt32(data["x"]);
            return this;
        }
    }
}
