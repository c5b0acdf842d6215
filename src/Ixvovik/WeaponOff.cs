/*
 * A row holding an id and a list of discount factors that are parsed from one pipe-separated text
 * column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixvovik
{
    public class WeaponOff : SqlDataBase
    {
        public int id;              // 自增主键
        public float[] off;         // 折扣

        public static WeaponOff Copy(WeaponOff other)
        {
            var wo = new WeaponOff();
            wo.id = other.id;
            // Copy gives the clone its own array, so editing one instance's discounts does not
            // change the other's. It needs other.off to be set.
            wo.off = new float[other.off.Length];
            for (int i = 0; i < wo.off.Length; ++i)
            {
                wo.off[i] = other.off[i];
            }
            return wo;
        }

        #region SqlDataBase

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            // For example, "0.9|0.8" splits into two parts and becomes [0.9f, 0.8f]. An empty
            // column gives one empty part, which Convert.ToSingle rejects with a FormatException.
            string[] values = Convert.ToString(data["off"]).Split('|');
            off = new float[values.Length];
            for (int i = 0; i < off.Length; ++i)
            {
                // The invariant culture means '.' is always read as the decimal point, whatever
                // the device's locale.
                off[i] = Convert.ToSingle(values[i], System.Globalization.CultureInfo.InvariantCulture);
            }
            return this;
        }

        #endregion        
    }
}
