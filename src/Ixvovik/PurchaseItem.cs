/*
 * Holds one shop-item row: display text and icon, store and shop grouping with a sort order, a
 * price in one currency plus a group price string and a discount, purchase limits, a start and an
 * end, an unlock rule, and six reward slots of item id, count and revision id. InitWithAttributes
 * reads every column by name. AfterInit then rebuilds price_all, a per-currency price lookup, from
 * price_type and price. The raw fields stay set beside it.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One shop item: what it gives (item1..6), its price and its limits.</summary>
    public class PurchaseItem : SqlDataBase
    {
        public int id;
        public string name;
        public int store_type;
        public int shop_type;
        public int order;
        public string icon;
        public string desc;
        public string effectdesc;
        public int price_type;
        public int price;
        /// <summary>
        /// Kept as the raw column text; nothing in this class parses it.
        /// </summary>
        public string group_price;
        public float discount;
        public int limit;
        public int start;
        public int end;
        public int unlock_type;
        public int unlock_num;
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

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            name = Convert.ToString(data["name"]);
            store_type = Convert.ToInt32(data["store_type"]);
            shop_type = Convert.ToInt32(data["shop_type"]);
            order = Convert.ToInt32(data["order"]);
            icon = Convert.ToString(data["icon"]);
            desc = Convert.ToString(data["desc"]);
            effectdesc = Convert.ToString(data["effectdesc"]);
            price_type = Convert.ToInt32(data["price_type"]);
            price = Convert.ToInt32(data["price"]);
            group_price = Convert.ToString(data["group_price"]);
            // Read as a float, unlike price, which is an int.
            discount = Convert.ToSingle(data["discount"]);
            limit = Convert.ToInt32(data["limit"]);
            start = Convert.ToInt32(data["start"]);
            end = Convert.ToInt32(data["end"]);
            unlock_type = Convert.ToInt32(data["unlock_type"]);
            unlock_num = Convert.ToInt32(data["unlock_num"]);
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
            // Has to run after price_type and price are assigned above, since AfterInit reads
            // both.
            AfterInit();
            return this;
        }

        /// <summary>The price per currency: price_type with price.</summary>
        public Dictionary<PriceType, int> price_all = new Dictionary<PriceType, int>();

        /// <summary>
        /// Clearing first means a second InitWithAttributes on the same object replaces the entry
        /// instead of leaving the old currency's price beside the new one. For example, price_type
        /// 2 with price 300 leaves price_all holding one key, (PriceType)2, with value 300.
        /// </summary>
        void AfterInit()
        {
            price_all.Clear();
            // The cast does not check that price_type names a defined PriceType, so any number
            // becomes a key.
            price_all[(PriceType)price_type] = price;
        }
    }
}
