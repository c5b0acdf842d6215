/*
 * Holds one purchase-product row: type, group and promotion values, a store product id, the
 * diamonds and gold it grants, and prices in two currencies, with price choosing between them by
 * the current language.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One in-app purchase product.</summary>
    public class Recharge : SqlDataBase
    {
        public int id;
        public int type;
        public int group;
        public int promotion;
        public string google_play;
        public int diamond;
        public int gold;
        /// <summary>
        /// Read as a float, so a price such as 0.99 keeps its fraction.
        /// </summary>
        public float price_cn;
        public float price_us;
        // The price in the currency MoneyIcon() shows: yuan for simplified Chinese, else dollars.
        public float price { get { return Localization.Instance._curl == CurlanguageS.ch_s ? price_cn : price_us; } }

        /// <summary>
        /// Reads only the stored columns. The price property is computed on every access, so a
        /// language change is picked up without reloading the row.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            type = Convert.ToInt32(data["type"]);
            group = Convert.ToInt32(data["group"]);
            promotion = Convert.ToInt32(data["promotion"]);
            google_play = Convert.ToString(data["google_play"]);
            diamond = Convert.ToInt32(data["diamond"]);
            gold = Convert.ToInt32(data["gold"]);
            price_cn = Convert.ToSingle(data["price_cn"]);
            price_us = Convert.ToSingle(data["price_us"]);
            return this;
        }
    }
}
