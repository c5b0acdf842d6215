/*
 * Holds one row of the level table as typed fields; InitWithAttributes copies each column by its
 * exact name from a query row and returns the same object, so a caller can chain the call.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>The player's base attributes at a level.</summary>
    public class ActorLevel : SqlDataBase
    {
        public int id;
        public int lv;
        public int hp;
        public float def;
        public float atk;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            lv = Convert.ToInt32(data["lv"]);
            hp = Convert.ToInt32(data["hp"]);
            def = Convert.ToSingle(data["def"]);
            atk = Convert.ToSingle(data["atk"]);
            return this;
        }
    }
}
