/*
 * Holds one item definition row: identity and names, type and subtype, a quality colour, weight,
 * price and condition, icon names for normal and special display, and a revision id.
 * InitWithAttributes reads each column by name and returns the same object.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One item definition (weapons, props, materials, currencies...).</summary>
    public class Props : SqlDataBase
    {
        public int id;
        public string name;
        public int type;
        public int sub_type;
        /// <summary>
        /// An int quality value of the kind ResUtil.GetColorByPropColor maps to a display colour.
        /// </summary>
        public int color;
        public int weight;
        public int price;
        public int condition;
        /// <summary>
        /// The sprite name that ResUtil looks up under its Prop, PropBig or WeaponBig folders when
        /// given this row.
        /// </summary>
        public string icon;
        public string icon_special;
        public string tname;
        public string stname;
        public string desc;
        public int rev_id;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            name = Convert.ToString(data["name"]);
            type = Convert.ToInt32(data["type"]);
            sub_type = Convert.ToInt32(data["sub_type"]);
            color = Convert.ToInt32(data["color"]);
            weight = Convert.ToInt32(data["weight"]);
            price = Convert.ToInt32(data["price"]);
            condition = Convert.ToInt32(data["condition"]);
            icon = Convert.ToString(data["icon"]);
            icon_special = Convert.ToString(data["icon_special"]);
            tname = Convert.ToString(data["tname"]);
            stname = Convert.ToString(data["stname"]);
            desc = Convert.ToString(data["desc"]);
            rev_id = Convert.ToInt32(data["rev_id"]);
            return this;
        }
    }
}
