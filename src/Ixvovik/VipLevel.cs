using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>The energy purchases a day at a VIP level.</summary>
    public class VipLevel : SqlDataBase
    {
        public int id;
        public int ep_count;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            ep_count = Convert.ToInt32(data["ep_count"]);
            return this;
        }
    }
}
