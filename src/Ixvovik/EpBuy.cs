using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>The price in diamonds of the n-th energy purchase of a day.</summary>
    public class EpBuy : SqlDataBase
    {
        public int id;
        public int ep;
        public int diamond;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            ep = Convert.ToInt32(data["ep"]);
            diamond = Convert.ToInt32(data["diamond"]);
            return this;
        }
    }
}
