/*
 * Holds one tip row, its id, a type code and the tip text, copied by InitWithAttributes from the
 * query row's columns of the same names.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One tip shown while loading.</summary>
    public class LoadTip : SqlDataBase
    {
        public int id;
        public int type;
        public string desc;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            type = Convert.ToInt32(data["type"]);
            desc = Convert.ToString(data["desc"]);
            return this;
        }
    }
}
