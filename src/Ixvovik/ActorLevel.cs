using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>The player's base attributes at a level.</summary>
    public class ActorLevel : SqlDataBase
    {
        public int id;
        public int level;
        public float hp;
        public float def;
        public float atk;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            level = Convert.ToInt32(data["level"]);
            hp = Convert.ToSingle(data["hp"]);
            def = Convert.ToSingle(data["def"]);
            atk = Convert.ToSingle(data["atk"]);
            return this;
        }
    }
}
