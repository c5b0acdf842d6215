using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>The exp needed to reach level id from the level below, and its diamond reward.</summary>
    public class ActorUpgrade : SqlDataBase
    {
        public int id;
        public int exp;
        public int reward;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            exp = Convert.ToInt32(data["exp"]);
            reward = Convert.ToInt32(data["reward"]);
            return this;
        }
    }
}
